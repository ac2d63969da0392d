/*
 * Draws one installed program as a list row and lets the user toggle it open, view its details or
 * run its uninstaller. All drawing happens in the Paint handler, using the ProgramObject's fields,
 * and IsExpanded and AlertMode choose the layout. A collapsed row is 40 pixels tall and shows the
 * name, the star rating and a removal-percentage bar. An expanded row is 100 pixels tall and adds
 * up to three detail lines and two buttons, which are created on the first expand, placed by
 * InitParameters on each resize and released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CalnoVik.Base;
using CalnoVik.Utilities;

namespace CalnoVik
{
    public class ctlFeature_Programs_Program : UserControl
    {
        /// <summary>
        /// Set only by ExpandProgram and CollapseProgram; the Paint handler reads it to choose the
        /// title font, the percentage label and the detail lines.
        /// </summary>
        internal bool IsExpanded;
        /// <summary>
        /// Source of every value the row paints and of the uninstall command; it is set in the
        /// constructor and cleared in Dispose.
        /// </summary>
        private ProgramObject oProgramObject;

        private ctlButton cmdUninstall;
        private ctlButton cmdDetails;

        /// <summary>
        /// Created the first time an uninstall is confirmed outside alert mode, then reused; Clear
        /// is called before each new sequence so that only one collapse animation runs at a time.
        /// </summary>
        private AnimationManager animationManager1;

        /// <summary>
        /// When true, no bottom separator is drawn, the expanded title uses a larger bold font and
        /// clicks no longer toggle the row. Uninstall also hides and then closes the parent form
        /// instead of animating the row away.
        /// </summary>
        public bool AlertMode;

        private System.ComponentModel.IContainer components;

        #region Application

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oProgramObject">The ProgramObject to load into the control</param>
        public ctlFeature_Programs_Program(ProgramObject oProgramObject)
        {
            try
            {
                InitializeComponent();

                // Every frame is drawn by hand in Paint, so double buffering keeps the repaints
                // that follow expand, collapse and the height animation from flickering.
                this.DoubleBuffered = true;
                // The collapsed title is drawn with this.Font, so this sets the collapsed name
                // font.
                this.Font = Program.oResourceManager.Font_Default_Plus1;

                this.oProgramObject = oProgramObject;

                // Reads the icon once here and discards it, so whatever its getter does runs
                // during construction rather than inside the first paint.
                _ = this.oProgramObject.ProgramIcon;
                
                this.Paint += Event_this_Paint;
            }
            catch (Exception ex)
            {
                // Construction errors are logged rather than thrown, so the row can still be
                // created with a partly initialised state.
                Program.LogError(Program.GetCultureName(), System.Reflection.MethodBase.GetCurrentMethod().Name, Program.AppCulture.GetString("Exception"), ex);
            }
        }

        /// <summary>
        /// ctlFeature_Programs_Program's Dispose Method
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    //Dispose general resources
                    if (components != null)
                    {
                        components.Dispose();
                    }

                    // Unhooking Paint and dropping the program object here keeps later events from
                    // reaching a row that is being torn down.
                    oProgramObject = null;
                    this.Paint -= Event_this_Paint;
                    
                    //Manage Controls
                    if (cmdDetails != null && !cmdDetails.IsDisposed)
                    {
                        // Each button is unhooked before it is disposed and then set to null, so a
                        // later ExpandProgram would see null and rebuild both buttons.
                        cmdDetails.Click -= Event_cmdDetails_Click;
                        cmdDetails.Dispose();
                        cmdDetails = null;
                    }
                    if (cmdUninstall != null && !cmdUninstall.IsDisposed)
                    {
                        cmdUninstall.Click -= Event_cmdUninstall_Click;
                        cmdUninstall.Dispose();
                        cmdUninstall = null;
                    }

                    //Manage AnimationManagers
                    if (animationManager1 != null)
                    {
                        animationManager1.Dispose();
                        animationManager1 = null;
                    }
                }
                catch { }
            }

            // Runs even if the cleanup above threw, because that catch swallows all errors.
            base.Dispose(disposing);
        }

        #endregion

        #region Events

        /// <summary>
        /// Events to handle rendering for programObjects
        /// </summary>
        private void Event_this_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Grid-fitted ClearType is set before any text is drawn so that the title, the
                // percentage and the detail lines all render the same way.
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                if (!AlertMode)
                {
                    // In normal mode a light one-pixel line along the bottom edge separates this
                    // row from the next.
                    using (Pen oPen = new Pen(Color.FromArgb(221, 221, 221), 1.0f))
                    {
                        e.Graphics.DrawLine(oPen, 0, this.Height - 1, this.Width + 30, this.Height - 1);
                    }
                }
                
                // The icon draw has its own catch, so a bad icon image skips only the 24x24 icon
                // at (10, 8) and the rest of the row still paints.
                try
                {
                    if (oProgramObject.ProgramIcon != null)
                    {
                        e.Graphics.DrawImage(oProgramObject.ProgramIcon, 10, 8, 24, 24);
                    }
                }
                catch { }

                bool blnPublisherAppended = false;
                
                using (StringFormat oString = new StringFormat())
                {
                    string strText = oProgramObject.DisplayName;
                    // "Publisher:" and "Inc" are stripped before a case-insensitive containment
                    // test. For example, DisplayName "Editor" with Publisher "Acme" becomes
                    // "Editor (Acme)", while "Acme Editor" stays unchanged. An empty publisher
                    // always counts as contained, so nothing is appended.
                    string strPublisher = oProgramObject.Publisher.Replace("Publisher:", "").Replace("Inc", "");

                    if (!strText.ToLower().Contains(strPublisher.ToLower()))
                    {
                        strText = strText + " (" + strPublisher + ")";
                        // Records that the publisher already appears in the title, so the expanded
                        // view can leave out its Publisher line for smaller programs.
                        blnPublisherAppended = true;
                    }

                    oString.Alignment = StringAlignment.Near;
                    oString.LineAlignment = StringAlignment.Center;
                    oString.FormatFlags = StringFormatFlags.NoWrap;
                    oString.Trimming = StringTrimming.EllipsisCharacter;
                    
                    // The title box runs from x 42 to Width minus 198. At width 570 that is 330
                    // pixels wide, ending at 372, just before the first star at 380; NoWrap plus
                    // ellipsis trimming keep long names on one line inside it.
                    int intPadding = 240;

                    using (SolidBrush oBrush = new SolidBrush(IsExpanded ? Color.FromArgb(60, 60, 60) : Color.FromArgb(60, 60, 60)))
                    {
                        Rectangle rect = new Rectangle(42, 0, this.Width - intPadding, 40);
                        // Expanded rows use a bold title, Plus4 in alert mode and Plus1 otherwise;
                        // collapsed rows use the control's own font.
                        e.Graphics.DrawString(strText.Trim(), IsExpanded ? AlertMode ? Program.oResourceManager.Font_Default_Plus4_Bold : Program.oResourceManager.Font_Default_Plus1_Bold : this.Font, oBrush, rect, oString);
                    }
                }

                // Five stars 14 pixels apart start at Width minus 190, and star n is lit when
                // DataRating is at least n. The first star is the one exception: with a rating of
                // exactly 1 and DataShouldRemove set, it stays unlit, so all five appear off.
                e.Graphics.DrawImage(oProgramObject.DataRating >= 1 ? oProgramObject.DataRating == 1 && oProgramObject.DataShouldRemove ? Program.oResourceManager.Bitmap_star_off : Program.oResourceManager.Bitmap_star_on : Program.oResourceManager.Bitmap_star_off, this.Width - 190, 12);
                e.Graphics.DrawImage(oProgramObject.DataRating >= 2 ? Program.oResourceManager.Bitmap_star_on : Program.oResourceManager.Bitmap_star_off, this.Width - 176, 12);
                e.Graphics.DrawImage(oProgramObject.DataRating >= 3 ? Program.oResourceManager.Bitmap_star_on : Program.oResourceManager.Bitmap_star_off, this.Width - 162, 12);
                e.Graphics.DrawImage(oProgramObject.DataRating >= 4 ? Program.oResourceManager.Bitmap_star_on : Program.oResourceManager.Bitmap_star_off, this.Width - 148, 12);
                e.Graphics.DrawImage(oProgramObject.DataRating >= 5 ? Program.oResourceManager.Bitmap_star_on : Program.oResourceManager.Bitmap_star_off, this.Width - 134, 12);

                using (SolidBrush oBrush = new SolidBrush(Color.FromArgb(234, 234, 234)))
                {
                    // Grey track 100 pixels wide, from Width minus 110, that the removal
                    // percentage fills one pixel per percent.
                    e.Graphics.FillRectangle(oBrush, new Rectangle(this.Width - 110, 11, 100, 18));
                }

                Color oColor = Color.FromArgb(138, 197, 62);

                // The fill is green up to 50, orange from 51 to 80 and red above 80. For example,
                // 65 gives an orange fill 65 pixels wide.
                if (oProgramObject.DataPercentRemove > 80)
                {
                    oColor = Color.FromArgb(229, 20, 0);
                }
                else if (oProgramObject.DataPercentRemove > 50)
                {
                    oColor = Color.FromArgb(255, 174, 32);
                }

                using (SolidBrush oBrush = new SolidBrush(oColor))
                {
                    e.Graphics.FillRectangle(oBrush, new Rectangle(this.Width - 110, 11, oProgramObject.DataPercentRemove, 18));
                }

                using (Pen oPen = new Pen(Color.FromArgb(255, 255, 255), 1.0f))
                {
                    // White tick at the end of the fill, running from the bar's top down to y 36,
                    // so it also marks the spot above the percentage label in expanded rows.
                    e.Graphics.DrawLine(oPen, this.Width - 110 + oProgramObject.DataPercentRemove, 11, this.Width - 110 + oProgramObject.DataPercentRemove, 36);
                }

                if (this.IsExpanded)
                {
                    // Values under 1 read "<1", so a percentage of 0 is shown as "<1%" under the
                    // bar rather than "0%".
                    string strPercentage = oProgramObject.DataPercentRemove < 1 ? "<1" : oProgramObject.DataPercentRemove.ToString() + "";

                    using (StringFormat oString = new StringFormat())
                    {
                        oString.Alignment = StringAlignment.Near;
                        oString.LineAlignment = StringAlignment.Center;
                        oString.FormatFlags = StringFormatFlags.NoWrap;

                        using (SolidBrush oBrush = new SolidBrush(Color.FromArgb(180, 180, 180)))
                        {
                            e.Graphics.DrawString(strPercentage + "%", Program.oResourceManager.Font_Default_Minus1, oBrush, new Rectangle(this.Width - 112, 33, 100, 14), oString);
                        }
                    }
                }

                // Expanded mode
                if (this.IsExpanded)
                {
                    using (Font oFont = Program.oResourceManager.Font_Default)
                    {
                        using (SolidBrush oTitleBrush = new SolidBrush(Color.FromArgb(120, 120, 120)))
                        {
                            using (SolidBrush oTextBrush = new SolidBrush(Color.FromArgb(60, 60, 60)))
                            {
                                int intPadding = 240;

                                List<string> Items = new List<string>();

                                // Publisher
                                if ((!blnPublisherAppended && oProgramObject.Publisher.Length > 0) || (blnPublisherAppended && oProgramObject.Publisher.Length > 0 && oProgramObject.EstimatedSize < 20000))
                                {
                                    Items.Add(Program.AppCulture.GetString("Publisher") + ": " + oProgramObject.Publisher);
                                }

                                //Display Version
                                if (oProgramObject.DisplayVersion.Length > 0)
                                {
                                    Items.Add(Program.AppCulture.GetString("Version") + ": " + oProgramObject.DisplayVersion);
                                }

                                //Install Date
                                if (oProgramObject.InstallDate > DateTime.MinValue)
                                {
                                    Items.Add(Program.AppCulture.GetString("InstallDate") + ": " + oProgramObject.InstallDate.ToString(Program.AppCulture.GetString("DateFormat")));
                                }

                                //Estimated Size
                                if (oProgramObject.EstimatedSize > 20000)
                                {
                                    Items.Add(Program.AppCulture.GetString("Size") + ": " + StringUtils.FormatBytes(oProgramObject.EstimatedSize * 1024));
                                }

                                int p = 0;

                                foreach (string strItem in Items)
                                {
                                    // At most three detail lines fit in the 100-pixel expanded
                                    // row, at y 36, 54 and 72. When all four items qualify, which
                                    // happens when the publisher was not appended and the size is
                                    // above 20000, the Size line is dropped.
                                    if (p > 2)
                                    {
                                        break;
                                    }

                                    Rectangle rect;

                                    if (p == 1)
                                    {
                                        rect = new Rectangle(42, 36 + 18, this.Width - intPadding, 18);
                                    }
                                    else if (p == 2)
                                    {
                                        rect = new Rectangle(42, 36 + 36, this.Width - intPadding, 18);
                                    }
                                    else
                                    {
                                        rect = new Rectangle(42, 36, this.Width - intPadding, 18);
                                    }

                                    // Each item is split into a title and a value at the positions
                                    // of the two culture delimiter strings. If either string is
                                    // not found, Substring throws, and the outer empty catch
                                    // silently ends the rest of the paint.
                                    string strTitle = Items[p].Substring(0, Items[p].IndexOf(Program.AppCulture.GetString("Delimter")));
                                    string strText = Items[p].Substring(Items[p].IndexOf(Program.AppCulture.GetString("Delimter2")) + 1, Items[p].Length - (Items[p].IndexOf(Program.AppCulture.GetString("Delimter2")) + 1));

                                    // The title's measured width moves the value to the right, so
                                    // that the grey title and the darker value read as one line.
                                    Size size = TextRenderer.MeasureText(strTitle, oFont);

                                    e.Graphics.DrawString(strTitle, oFont, oTitleBrush, rect);
                                    e.Graphics.DrawString(strText, oFont, oTextBrush, new Rectangle(rect.X + size.Width, rect.Y, rect.Width - size.Width, rect.Height));

                                    p++;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event to handle control when pressed/clicked
        /// </summary>
        private void Event_this_MouseDown(object sender, MouseEventArgs e)
        {
            // Alert rows never toggle, so their expanded layout stays fixed.
            if (AlertMode)
            {
                return;
            }

            if (this.IsExpanded)
            {
                CollapseProgram();
            }
            else
            {
                ExpandProgram();
            }
        }

        /// <summary>
        /// Event to handle View Details button
        /// </summary>
        private void Event_cmdDetails_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Each part taken from the program object is URL-escaped before it is joined
                    // into the address that is opened. A failure is logged and not shown to the
                    // user.
                    ProcessesUtils.StartProcess("http://calnovik.com/" + Uri.EscapeDataString(oProgramObject.GetProductKey()) + "-" + Program.GetCultureName() + ".aspx" + Uri.EscapeDataString(oProgramObject.DisplayName) + "" + Uri.EscapeDataString(oProgramObject.Publisher) + (AlertMode ? "" : ""), true);
                }
                catch (Exception ex)
                {
                    Program.LogError(Program.GetCultureName(), System.Reflection.MethodBase.GetCurrentMethod().Name, Program.AppCulture.GetString("Exception"), ex);
                }
            }
            catch (Exception ex)
            {
                Program.LogError(Program.GetCultureName(), System.Reflection.MethodBase.GetCurrentMethod().Name, Program.AppCulture.GetString("Exception"), ex);
            }
        }

        /// <summary>
        /// Event to handle Uninstall button
        /// </summary>
        private void Event_cmdUninstall_Click(object sender, EventArgs e)
        {
            try
            {
                // For one exact display name and publisher pair, only an instructions message is
                // shown, and no confirmation or uninstaller follows.
                if (oProgramObject.DisplayName == "BlackBerry Desktop Software" && oProgramObject.Publisher == "Research In Motion")
                {
                    MessageBox.Show(this.ParentForm, @"Since 7.1, all BlackBerry Desktop Software is handled through a program called BlackBerry Link. You can perform the following howtogeek.com has provided instructions for performing a complete uninstall of the requested software:" + @"

1. Click START, and type Control Panel. Click ENTER. 
2. In Control Panel click: Uninstall a Program (Programs and Features). 
3. Locate: BlackBerry Link, click on it and then click: Uninstall on the menu above the list of Programs. 
4. You’ll receive a prompt confirming the uninstall.
5. Click: OK 
6. You will receive a dialog box saying: BlackBerry Link was successfully uninstalled.
7. The BlackBerry Desktop Applications may still be listed in the Program List. Just repeat steps 1 through 5 for each of the Blackberry Desktop Applications and uninstall.", Program.AppCulture.GetString("Information"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // With YesNoCancel and Button3 as the default, pressing Enter cancels; only an
                    // explicit Yes goes on to remove the program.
                    if(MessageBox.Show(this.ParentForm, "Are you sure you want to uninstall " + oProgramObject.DisplayName + "?", Program.AppCulture.GetString("Confirm"),  MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3) == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (AlertMode)
                        {
                            // In alert mode the whole alert form is hidden while the uninstaller
                            // runs, and it is closed at the end of this handler.
                            this.ParentForm.Hide();
                        }
                        else
                        {
                            try
                            {
                                if (animationManager1 == null)
                                {
                                    animationManager1 = new AnimationManager();
                                }

                                animationManager1.Clear();
                                // The sequence waits 20 ms, shrinks Height to 0 over 200 ms and
                                // then sets Visible to false, so the row slides out of the list
                                // before it disappears.
                                animationManager1.Add(new AnimationSequence(new Animation[]
                                { 
                                    new DelayAnimation(new TimeSpan(0, 0, 0, 0, 20)),
                                    new PropertyAnimation("Height", this, 0, new TimeSpan(0, 0, 0, 0, 200), new IntegerAnimator()),
                                    new PropertyAnimation("Visible", this, false)
                                }));
                            }
                            catch
                            {
                                // If the animation cannot be set up, the row is hidden at once so
                                // that the list still looks updated.
                                this.Hide();
                            }
                        }

                        //Fix Certain 16 Bit Uninstall calls with flags
                        if (oProgramObject.UninstallFilePath.ToLower().Contains("ims16.exe"))
                        {
                            // For example, "/x /NORESTART" first becomes "/x /NORESTART /silent".
                            // The replace step then removes "/NORESTART" in any case and
                            // "/NOREBOOT" only in upper case, giving "/x  /silent".
                            if (!oProgramObject.UninstallArguments.ToLower().Contains("/silent"))
                            {
                                oProgramObject.UninstallArguments = oProgramObject.UninstallArguments + " /silent";
                            }

                            if (oProgramObject.UninstallArguments.ToLower().Contains("/norestart"))
                            {
                                oProgramObject.UninstallArguments = Regex.Replace(oProgramObject.UninstallArguments.Replace("/NOREBOOT", ""), "/norestart", "", RegexOptions.IgnoreCase);
                            }
                        }

                        // Launch uninstaller
                        try
                        {
                            // The program object's own uninstall path and arguments are launched
                            // in a normal window. They include the changes made just above, which
                            // were written back to the program object.
                            ProcessesUtils.RunProcess(oProgramObject.UninstallFilePath, oProgramObject.UninstallArguments, ProcessWindowStyle.Normal);
                        }
                        catch (Exception ex)
                        {
                            Program.LogError(Program.GetCultureName(), System.Reflection.MethodBase.GetCurrentMethod().Name, Program.AppCulture.GetString("Exception"), ex);
                            MessageBox.Show(this.ParentForm, "The uninstaller cannot currently be launched. The most likely cause is because it requires administrator permissions. Please launch YourUninstaller, locate the uninstaller for '" + oProgramObject.DisplayName + "' and press the 'Remove' button.", Program.AppCulture.GetString("Alert"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // If the uninstaller fails to launch, the row's removal animation is
                            // stopped and the row that was hidden or animated away is shown again,
                            // expanded as it was before the click. In alert mode the parent form
                            // comes back too. Nothing was removed, so nothing is reported and the
                            // alert form is not closed.
                            animationManager1?.Clear();
                            ExpandProgram();
                            this.Show();
                            if (AlertMode)
                            {
                                this.ParentForm.Show();
                            }
                            return;
                        }

                        // Check for the internet
                        if (NetUtils.IsConnectedToNetwork())
                        {
                            // Format and send the remove product submit request
                            NetUtils.AsyncGetHTTP(new Uri("http://calnovik.com/CalnoVik_ajax.aspx?cmd=RemoveProduct&productkey=" + Uri.EscapeDataString(oProgramObject.GetProductKey()) + "&culture=" + Program.GetCultureName()));
                        }

                        // Close the alert form after everything...
                        if (AlertMode)
                        {
                            // Closing the alert form happens only after the launch succeeded,
                            // because the failure path above returns first.
                            this.ParentForm.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Program.LogError(Program.GetCultureName(), System.Reflection.MethodBase.GetCurrentMethod().Name, Program.AppCulture.GetString("Exception"), ex);
            }
        }

        /// <summary>
        /// Event to handle 'this' resize
        /// </summary>
        private void Event_this_Resize(object sender, EventArgs e)
        {
            // Keeps the right-anchored buttons aligned with the stars and bar, which are drawn
            // relative to Width.
            InitParameters();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Expands the ctlFeature_Programs_Program control
        /// </summary>
        internal void ExpandProgram()
        {
            try
            {
                // The buttons are built once, on the first expand. If either one is missing, both
                // are created again.
                if (cmdUninstall == null || cmdDetails == null)
                {
                    this.cmdDetails = new ctlButton();
                    this.cmdUninstall = new ctlButton();

                    this.SuspendLayout();
                    
                    // 
                    // cmdDetails
                    // 
                    this.cmdDetails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
                    this.cmdDetails.BackColor = System.Drawing.Color.White;
                    this.cmdDetails.BorderColor = System.Drawing.Color.FromArgb(221, 221, 221);
                    this.cmdDetails.BorderColorHot = System.Drawing.Color.FromArgb(187, 187, 187);
                    this.cmdDetails.ButtonState = CustomButtonState.Normal;
                    this.cmdDetails.ForeColor = Color.FromArgb(60, 60, 60);
                    // These design-time locations are replaced at once by InitParameters below,
                    // which places the buttons relative to the actual width.
                    this.cmdDetails.Location = new System.Drawing.Point(345, 57);
                    this.cmdDetails.Name = "cmdDetails";
                    this.cmdDetails.Size = new System.Drawing.Size(100, 30);
                    this.cmdDetails.TabIndex = 1;
                    this.cmdDetails.Text = Program.AppCulture.GetString("ctlFeature_Programs_Program_cmdDetails");
                    this.cmdDetails.UseVisualStyleBackColor = false;
                    this.cmdDetails.Click += Event_cmdDetails_Click;
                    // 
                    // cmdUninstall
                    // 
                    this.cmdUninstall.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
                    this.cmdUninstall.BackColor = System.Drawing.Color.White;
                    this.cmdUninstall.BorderColor = System.Drawing.Color.FromArgb(221, 221, 221);
                    this.cmdUninstall.BorderColorHot = System.Drawing.Color.FromArgb(187, 187, 187);
                    this.cmdUninstall.ButtonState = CustomButtonState.Normal;
                    this.cmdUninstall.ForeColor = Color.FromArgb(60, 60, 60);
                    this.cmdUninstall.Location = new System.Drawing.Point(454, 57);
                    this.cmdUninstall.Name = "cmdUninstall";
                    this.cmdUninstall.Size = new System.Drawing.Size(100, 30);
                    this.cmdUninstall.TabIndex = 0;
                    this.cmdUninstall.Text = Program.AppCulture.GetString("ctlFeature_Programs_Program_cmdUninstall");
                    this.cmdUninstall.UseVisualStyleBackColor = false;
                    this.cmdUninstall.Click += Event_cmdUninstall_Click;

                    this.Controls.Add(this.cmdDetails);
                    this.Controls.Add(this.cmdUninstall);

                    InitParameters();

                    // ResumeLayout(false) skips a forced layout pass, because the buttons are
                    // already placed and the height change below triggers layout anyway.
                    this.ResumeLayout(false);
                }

                // IsExpanded is set before Invalidate so that the repaint uses the expanded
                // layout.
                this.IsExpanded = true;

                this.Height = 100 + 0;
                // Expanded rows in the list get a faint grey background that sets them apart from
                // the white collapsed rows; alert rows stay white.
                this.BackColor = AlertMode ? Color.White : Color.FromArgb(251, 251, 251);

                this.Invalidate();

                if (!AlertMode)
                {
                    ((ctlFeature_Programs)Program.ofrmMain.LoadedFeatureControl).CollapseOtherPrograms(oProgramObject.GetProductKey());
                }
            }
            catch (Exception ex)
            {
                Program.LogError(Program.GetCultureName(), System.Reflection.MethodBase.GetCurrentMethod().Name, Program.AppCulture.GetString("Exception"), ex);
            }
        }

        /// <summary>
        /// Contracts the ctlFeature_Programs_Program control
        /// </summary>
        internal void CollapseProgram()
        {
            try
            {
                this.IsExpanded = false;

                // The buttons stay in Controls, but at y 57 they lie below the 40-pixel height and
                // are clipped out of view.
                this.Height = 0 + 40;
                this.BackColor = Color.FromArgb(255, 255, 255);

                this.Invalidate();
            }
            catch (Exception ex)
            {
                Program.LogError(Program.GetCultureName(), System.Reflection.MethodBase.GetCurrentMethod().Name, Program.AppCulture.GetString("Exception"), ex);
            }
        }

        /// <summary>
        /// Initialize the control parameters
        /// </summary>
        private void InitParameters()
        {
            try
            {
                if (this.cmdUninstall != null)
                {
                    // At width 570, Uninstall sits at x 460 and Details at x 350, right-aligned
                    // under the bar with a 10-pixel gap between them.
                    this.cmdUninstall.Location = new Point(this.Width - 110, 57);
                }

                if (this.cmdDetails != null)
                {
                    this.cmdDetails.Location = new Point(this.Width - 220, 57);
                }
            }
            catch { }
        }

        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// AutoScaleMode None keeps the fixed pixel coordinates used in Paint from being scaled.
        /// The default size is 570 by 100, and the mouse and resize handlers are attached here,
        /// once, for the life of the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // ctlFeature_Program
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Margin = new Padding(0);
            this.Name = "ctlFeature_Program";
            this.Size = new Size(570, 0 + 100);

            this.MouseDown += Event_this_MouseDown;
            this.Resize += Event_this_Resize;

            this.ResumeLayout(false);
        }

        #endregion
    }
}
