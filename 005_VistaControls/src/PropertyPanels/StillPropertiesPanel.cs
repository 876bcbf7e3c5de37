/*
 * Shows a still's name and an image preview, and lets the user rename the still file. When the
 * info object changes, OnInfoBaseChanged loads the thumbnail's file name into the text box and the
 * preview. Leaving the text box, or pressing Return in it, sends a rename request through smc. On
 * success it rewrites the thumbnail path and reloads the panel. While the panel itself is filling
 * the controls, the Editing flag stays set, so the rename handler ignores that programmatic text
 * change.
 */
using Vista.Diagnostics;
using Janus.Windows.ExplorerBar;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vista.Controls.PropertyPanels.CommonControls;

namespace Vista.Controls.PropertyPanels
{
    public class StillPropertiesPanel : PropertyPanelBase
        {
        private ControlBaseClasses.ZenrolioUiExplorerBar explorerBar1;
        private ExplorerBarContainerControl explorerBarContainerControl1;
        private ControlBaseClasses.ZenrolioRadTextBox txtStillName;
        /// <summary>
        /// Extension of the loaded file, including its dot, kept so a renamed path can reuse it.
        /// </summary>
        private string _stillFileExtension = null;
        private ExplorerBarContainerControl explorerBarContainerControl2;
        private StillImagePreviewControl stillImagePreview;
        private System.ComponentModel.Container components = null;
        private ControlBaseClasses.ZenrolioRadLabel lblName;

        public StillPropertiesPanel()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Disposes the designer component container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem1 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.txtStillName = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.lblName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBar1 = new Vista.Controls.ControlBaseClasses.ZenrolioUiExplorerBar();
            this.explorerBarContainerControl2 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.stillImagePreview = new Vista.Controls.PropertyPanels.CommonControls.StillImagePreviewControl();
            this.explorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtStillName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).BeginInit();
            this.explorerBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.BackColor = System.Drawing.Color.White;
            this.explorerBarContainerControl1.Controls.Add(this.stillImagePreview);
            this.explorerBarContainerControl1.Controls.Add(this.txtStillName);
            this.explorerBarContainerControl1.Controls.Add(this.lblName);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(7, 39);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(226, 243);
            this.explorerBarContainerControl1.TabIndex = 1;
            // 
            // txtStillName
            // 
            this.txtStillName.AcceptsReturn = true;
            this.txtStillName.AcceptsTab = true;
            this.txtStillName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtStillName.AutoSize = false;
            this.txtStillName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtStillName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtStillName.Location = new System.Drawing.Point(46, 18);
            this.txtStillName.Name = "txtStillName";
            // 
            // 
            // 
            this.txtStillName.RootElement.UseDefaultDisabledPaint = false;
            this.txtStillName.Size = new System.Drawing.Size(177, 23);
            this.txtStillName.TabIndex = 15;
            this.txtStillName.Text = "Name";
            this.txtStillName.ThemeName = "CustomDarkTheme";
            this.txtStillName.Leave += new System.EventHandler(this.TxtStillNameLeave);
            this.txtStillName.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtStillName_PreviewKeyDown);
            // 
            // lblName
            // 
            this.lblName.AutoSize = false;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblName.Location = new System.Drawing.Point(3, 19);
            this.lblName.Name = "lblName";
            // 
            // 
            // 
            this.lblName.RootElement.UseDefaultDisabledPaint = false;
            this.lblName.Size = new System.Drawing.Size(43, 22);
            this.lblName.TabIndex = 17;
            this.lblName.Text = "Name:";
            this.lblName.ThemeName = "CustomDarkTheme";
            // 
            // explorerBar1
            // 
            this.explorerBar1.BackgroundFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.explorerBar1.BackgroundFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar1.BorderStyle = Janus.Windows.ExplorerBar.BorderStyle.None;
            this.explorerBar1.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar1.Controls.Add(this.explorerBarContainerControl2);
            this.explorerBar1.Dock = DockStyle.Fill;
            this.explorerBar1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            explorerBarGroup1.Container = true;
            explorerBarGroup1.ContainerControl = this.explorerBarContainerControl1;
            explorerBarGroup1.ContainerHeight = 244;
            explorerBarGroup1.Expandable = false;
            explorerBarItem1.Key = "Item1";
            explorerBarItem1.Text = "New Item";
            explorerBarGroup1.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[] {
            explorerBarItem1});
            explorerBarGroup1.Key = "Still";
            explorerBarGroup1.Text = "Still Properties";
            explorerBarGroup1.TextAlignment = Janus.Windows.ExplorerBar.Alignment.Default;
            this.explorerBar1.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            explorerBarGroup1});
            this.explorerBar1.GroupsStateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.explorerBar1.GroupsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar1.ItemsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar1.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar1.Location = new System.Drawing.Point(0, 0);
            this.explorerBar1.Name = "explorerBar1";
            this.explorerBar1.Size = new System.Drawing.Size(240, 601);
            this.explorerBar1.TabIndex = 0;
            this.explorerBar1.Text = "explorerBar1";
            this.explorerBar1.ThemedAreas = Janus.Windows.ExplorerBar.ThemedArea.None;
            // 
            // explorerBarContainerControl2
            // 
            this.explorerBarContainerControl2.Location = new System.Drawing.Point(0, 0);
            this.explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            this.explorerBarContainerControl2.Size = new System.Drawing.Size(0, 0);
            this.explorerBarContainerControl2.TabIndex = 3;
            // 
            // stillImagePreview
            // 
            this.stillImagePreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top)
            | System.Windows.Forms.AnchorStyles.Right)); 
            this.stillImagePreview.Location = new System.Drawing.Point(3, 64);
            this.stillImagePreview.Name = "stillImagePreview";
            this.stillImagePreview.Size = new System.Drawing.Size(220, 159);
            this.stillImagePreview.TabIndex = 18;
            // 
            // StillPropertiesPanel
            // 
            this.Controls.Add(this.explorerBar1);
            this.Name = "StillPropertiesPanel";
            this.Size = new System.Drawing.Size(240, 601);
            this.explorerBarContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtStillName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).EndInit();
            this.explorerBar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Because this is async void, exceptions can't reach the caller, so they are caught and
        /// logged as warnings. Nothing loads until both an info object and smc are present.
        /// </summary>
        protected override async void OnInfoBaseChanged()
        {
            if (infoObject == null || smc == null)
                return;

            try
            {
                await PushToControls(infoObject.Thumbnail);
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, $"Exception updating Still Properties Panel: {ex.Message}");
            }
        }

        /// <summary>
        /// The finally block clears Editing even if the image load throws.
        /// </summary>
        private async Task PushToControls(string fileName)
        {
            try
            {
                Editing = true;
                _stillFileExtension = Path.GetExtension(fileName);
                txtStillName.Text = Path.GetFileNameWithoutExtension(fileName);
                await stillImagePreview.LoadImageAsync(smc, fileName);
            }
            finally
            {
                Editing = false;
            }
        }

        /// <summary>
        /// Returns early while the panel is filling controls or when there is no thumbnail path to
        /// rename.
        /// </summary>
        private void TxtStillNameLeave(object sender, EventArgs e)
        {
            if (infoObject == null || Editing || string.IsNullOrWhiteSpace(infoObject.Thumbnail))
                return;

            var name = Path.GetFileNameWithoutExtension(infoObject.Thumbnail);

            // Example: for thumbnail "C:\stills\Logo.png", an entry of "logo " trims to a
            // case-insensitive match. The box is reset to "Logo" and refocused, so no rename is
            // sent.
            if (txtStillName.Text.Trim().Length == 0 || txtStillName.Text.Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                txtStillName.Text = name;
                txtStillName.SelectAll();
                txtStillName.Focus();
            }
            else
            {
                // Example: the entry "Banner" with thumbnail "C:\stills\Logo.png" gives
                // "Banner.png". That name is checked for existence first.
                var stillName = txtStillName.Text.Trim() + Path.GetExtension(infoObject.Thumbnail);
                if (smc.CheckIfStillNameExists(smc.CurrentAccessType, stillName))
                {
                    DefaultMessageBox.Show(this, "A still image file with the new name already exists.  " +
                        "Please change the desired file name and try again", "Unable to change name",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtStillName.SelectAll();
                    txtStillName.Focus();
                }
                else
                {
                    // The rename passes the bare old file name "Logo.png" and the new name. A
                    // false result only shows a warning.
                    if (!smc.EditStill(smc.CurrentAccessType, Path.GetFileName(infoObject.Thumbnail), stillName))
                    {
                        DefaultMessageBox.Show(this, "Failed to modify still image name.  " +
                            "Check alert viewer for details.", "Failed to update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        if (infoObject != null && infoObject.Thumbnail != null)
                        {
                            // Rebuilds the path, for example "C:\stills\Banner.png", then calls
                            // OnInfoBaseChanged so the text box and preview reload from the new
                            // path.
                            infoObject.Thumbnail = Path.Combine(
                            Path.GetDirectoryName(infoObject.Thumbnail), txtStillName.Text.Trim() + _stillFileExtension);
                            OnInfoBaseChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The text box accepts Return, so this routes a plain Return, without modifier keys, into
        /// the same rename logic with null event args.
        /// </summary>
        private void txtStillName_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Return)
                TxtStillNameLeave(sender, null);
        }
    }
}
