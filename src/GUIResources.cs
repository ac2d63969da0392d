using System.Drawing;

namespace CalnoVik.GUI
{
    /// <summary>
    /// The fonts and images the controls draw with (Program.oResourceManager). Font_Default is a
    /// new font on every read, because its caller disposes it; the rest are made once and shared.
    /// </summary>
    internal sealed class GUIResources
    {
        private const string FontName = "Segoe UI";

        public readonly Font Font_Default_Plus1 = new Font(FontName, 10f);
        public readonly Font Font_Default_Plus1_Bold = new Font(FontName, 10f, FontStyle.Bold);
        public readonly Font Font_Default_Plus4_Bold = new Font(FontName, 13f, FontStyle.Bold);
        public readonly Font Font_Default_Minus1 = new Font(FontName, 8f);
        public readonly Bitmap Bitmap_star_on = Properties.Resources.start_on;
        public readonly Bitmap Bitmap_star_off = Properties.Resources.star_off;

        public Font Font_Default
        {
            get { return new Font(FontName, 9f); }
        }
    }
}
