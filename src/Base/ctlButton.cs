using System.Drawing;
using System.Windows.Forms;

namespace CalnoVik.Base
{
    public enum CustomButtonState
    {
        Normal,
        Hot
    }

    /// <summary>A flat button with a 1-pixel border: BorderColor, or BorderColorHot under the mouse.</summary>
    public class ctlButton : Button
    {
        public Color BorderColor = Color.Gray;
        public Color BorderColorHot = Color.Black;
        public CustomButtonState ButtonState = CustomButtonState.Normal;

        public ctlButton()
        {
            this.FlatStyle = FlatStyle.Flat;
            // BorderSize 0 hides the flat style's own border, so only the rectangle drawn in
            // OnPaint shows.
            this.FlatAppearance.BorderSize = 0;
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            ButtonState = CustomButtonState.Hot;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            ButtonState = CustomButtonState.Normal;
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen oPen = new Pen(ButtonState == CustomButtonState.Hot ? BorderColorHot : BorderColor, 1.0f))
            {
                // A 1-pixel pen draws one pixel past the given width and height, so the full size
                // would put the right and bottom edges outside the control.
                e.Graphics.DrawRectangle(oPen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }
}
