using System.Drawing;
using System.Windows.Forms;

namespace CalnoVik
{
    /// <summary>The main window: it shows the installed-programs list.</summary>
    public class frmMain : Form
    {
        /// <summary>The feature control the window shows, the installed-programs list.</summary>
        public UserControl LoadedFeatureControl;

        public frmMain()
        {
            this.Text = Program.APPTITLE;
            this.ClientSize = new Size(600, 480);
            this.LoadedFeatureControl = new ctlFeature_Programs();
            this.LoadedFeatureControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.LoadedFeatureControl);
        }
    }
}
