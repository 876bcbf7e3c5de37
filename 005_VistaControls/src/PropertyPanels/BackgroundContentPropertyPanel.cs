/*
 * A property panel that edits one background content item, either a source with per-input crop and
 * placement or a still with a name and preview image. When the info object changes,
 * OnDataObjectChanged fetches all background contents and drawing data from smc, picks the item by
 * ID and calls PushToControls to fill the controls. User edits reach SetFromControls, which copies
 * control values back into the item and saves it through smc. The shared Editing flag is held true
 * while controls are being filled, so the change events those writes raise do not save partly
 * loaded values.
 */
using Telerik.WinControls.UI;
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoRix;
using Vista.Net;
using Vista.Controls.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.Diagnostics;
using Vista.Drawing;
using System.Threading.Tasks;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    public class BackgroundContentPropertyPanel : PropertyPanelBase
    {
        /// <summary>
        /// Full set of background contents from the last load; the resize warning searches it for
        /// stills that share the source's pixel space.
        /// </summary>
        SortedCollection<BackgroundContent> allBackgroundContents;

        private ZenrolioUiExplorerBar explorerBar;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl2;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl3;
        private ZenrolioRadLabel lblSourcePixelSpaceID;
        private ZenrolioRadLabel zenrolioRadLabel1;
        private CommonControls.ContentNameEditor txtSourceName;
        private ZenrolioRadLabel lblInput;
        private Panel pnlCrop;
        private ZenrolioSpinEditorValueWrapper udCropTop;
        private ZenrolioSpinEditorValueWrapper udCropRight;
        private ZenrolioSpinEditorValueWrapper udCropLeft;
        private ZenrolioSpinEditorValueWrapper udCropBottom;
        private ZenrolioRadLabel zenrolioRadLabel7;
        private ZenrolioRadLabel zenrolioRadLabel6;
        private ZenrolioRadLabel zenrolioRadLabel5;
        private ZenrolioRadLabel zenrolioRadLabel4;
        private ZenrolioRadLabel zenrolioRadLabel9;
        private ZenrolioRadLabel zenrolioRadLabel8;
        private ZenrolioSpinEditorValueWrapper udInputHOffset;
        private ZenrolioSpinEditorValueWrapper udInputWidth;
        private ZenrolioRadLabel zenrolioRadLabel10;
        private SelectionGridControl sourceSelectionGrid;
        private ZenrolioSpinEditorValueWrapper udInputVOffset;
        private ZenrolioSpinEditorValueWrapper udInputHeight;
        private ZenrolioRadLabel zenrolioRadLabel11;
        private ZenrolioRadLabel zenrolioRadLabel12;
        private CommonControls.ContentNameEditor txtStillName;
        private CommonControls.StillImagePreviewControl stillPreviewImage;
        private ZenrolioRadLabel lblStillPixelSpaceID;
        private ZenrolioRadLabel zenrolioRadLabel15;
        private ZenrolioRadLabel zenrolioRadLabel14;
        private ZenrolioRadButton btnBrowse;
        /// <summary>
        /// The item being edited, taken from allBackgroundContents by the info object's ID; it may
        /// be a BackgroundSource or a BackgroundStill.
        /// </summary>
        private BackgroundContent currentContent;
        /// <summary>
        /// Latest drawing data, set by OnDrawingDataUpdate or fetched once from smc when still
        /// null; it supplies pixel space names and sizes and input channel names.
        /// </summary>
        private DrawingData drawingData;
        private ZenrolioRadLabel zenrolioRadLabel2;
        private ZenrolioRadLabel lblSourceInputResolution;
        private ZenrolioRadTextBox txtThumbnail;

        private System.ComponentModel.Container components = null;

        public BackgroundContentPropertyPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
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
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem2 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem1 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.btnBrowse = new ZenrolioRadButton();
            this.txtThumbnail = new ZenrolioRadTextBox();
            this.zenrolioRadLabel14 = new ZenrolioRadLabel();
            this.udInputVOffset = new ZenrolioSpinEditorValueWrapper();
            this.udInputHeight = new ZenrolioSpinEditorValueWrapper();
            this.sourceSelectionGrid = new SelectionGridControl();
            this.zenrolioRadLabel11 = new ZenrolioRadLabel();
            this.zenrolioRadLabel12 = new ZenrolioRadLabel();
            this.udInputHOffset = new ZenrolioSpinEditorValueWrapper();
            this.udInputWidth = new ZenrolioSpinEditorValueWrapper();
            this.zenrolioRadLabel9 = new ZenrolioRadLabel();
            this.pnlCrop = new Panel();
            this.zenrolioRadLabel10 = new ZenrolioRadLabel();
            this.zenrolioRadLabel7 = new ZenrolioRadLabel();
            this.zenrolioRadLabel6 = new ZenrolioRadLabel();
            this.zenrolioRadLabel5 = new ZenrolioRadLabel();
            this.zenrolioRadLabel4 = new ZenrolioRadLabel();
            this.udCropTop = new ZenrolioSpinEditorValueWrapper();
            this.udCropRight = new ZenrolioSpinEditorValueWrapper();
            this.udCropLeft = new ZenrolioSpinEditorValueWrapper();
            this.udCropBottom = new ZenrolioSpinEditorValueWrapper();
            this.zenrolioRadLabel8 = new ZenrolioRadLabel();
            this.lblInput = new ZenrolioRadLabel();
            this.lblSourcePixelSpaceID = new ZenrolioRadLabel();
            this.zenrolioRadLabel1 = new ZenrolioRadLabel();
            this.txtSourceName = new CommonControls.ContentNameEditor();
            this.explorerBarContainerControl3 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.lblStillPixelSpaceID = new ZenrolioRadLabel();
            this.zenrolioRadLabel15 = new ZenrolioRadLabel();
            this.stillPreviewImage = new CommonControls.StillImagePreviewControl();
            this.txtStillName = new CommonControls.ContentNameEditor();
            this.explorerBar = new ZenrolioUiExplorerBar();
            this.explorerBarContainerControl2 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.zenrolioRadLabel2 = new ZenrolioRadLabel();
            this.lblSourceInputResolution = new ZenrolioRadLabel();
            this.explorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputVOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputHOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel9)).BeginInit();
            this.pnlCrop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSourcePixelSpaceID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).BeginInit();
            this.explorerBarContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblStillPixelSpaceID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSourceInputResolution)).BeginInit();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.explorerBarContainerControl1.Controls.Add(this.lblSourceInputResolution);
            this.explorerBarContainerControl1.Controls.Add(this.btnBrowse);
            this.explorerBarContainerControl1.Controls.Add(this.txtThumbnail);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel14);
            this.explorerBarContainerControl1.Controls.Add(this.udInputVOffset);
            this.explorerBarContainerControl1.Controls.Add(this.udInputHeight);
            this.explorerBarContainerControl1.Controls.Add(this.sourceSelectionGrid);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel11);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel12);
            this.explorerBarContainerControl1.Controls.Add(this.udInputHOffset);
            this.explorerBarContainerControl1.Controls.Add(this.udInputWidth);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel9);
            this.explorerBarContainerControl1.Controls.Add(this.pnlCrop);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel8);
            this.explorerBarContainerControl1.Controls.Add(this.lblInput);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel2);
            this.explorerBarContainerControl1.Controls.Add(this.lblSourcePixelSpaceID);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel1);
            this.explorerBarContainerControl1.Controls.Add(this.txtSourceName);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(8, 39);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(224, 614);
            this.explorerBarContainerControl1.TabIndex = 5;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnBrowse.Location = new System.Drawing.Point(137, 77);
            this.btnBrowse.Name = "btnBrowse";
            // 
            // 
            // 
            this.btnBrowse.RootElement.UseDefaultDisabledPaint = false;
            this.btnBrowse.Size = new System.Drawing.Size(75, 25);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.ThemeName = "CustomDarkTheme";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtThumbnail
            // 
            this.txtThumbnail.AcceptsReturn = true;
            this.txtThumbnail.AcceptsTab = true;
            this.txtThumbnail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtThumbnail.AutoSize = false;
            this.txtThumbnail.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtThumbnail.Location = new System.Drawing.Point(75, 42);
            this.txtThumbnail.Name = "txtThumbnail";
            this.txtThumbnail.ReadOnly = true;
            // 
            // 
            // 
            this.txtThumbnail.RootElement.UseDefaultDisabledPaint = false;
            this.txtThumbnail.Size = new System.Drawing.Size(137, 24);
            this.txtThumbnail.TabIndex = 2;
            this.txtThumbnail.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel14
            // 
            this.zenrolioRadLabel14.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel14.Location = new System.Drawing.Point(10, 49);
            this.zenrolioRadLabel14.Name = "zenrolioRadLabel14";
            // 
            // 
            // 
            this.zenrolioRadLabel14.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel14.Size = new System.Drawing.Size(59, 17);
            this.zenrolioRadLabel14.TabIndex = 4;
            this.zenrolioRadLabel14.Text = "Thumbnail:";
            this.zenrolioRadLabel14.ThemeName = "CustomDarkTheme";
            // 
            // udInputVOffset
            // 
            this.udInputVOffset.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udInputVOffset.AutoSize = false;
            this.udInputVOffset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udInputVOffset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udInputVOffset.Location = new System.Drawing.Point(91, 505);
            this.udInputVOffset.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udInputVOffset.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udInputVOffset.MinimumSize = new System.Drawing.Size(0, 24);
            this.udInputVOffset.Name = "udInputVOffset";
            // 
            // 
            // 
            this.udInputVOffset.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udInputVOffset.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udInputVOffset.RootElement.UseDefaultDisabledPaint = false;
            this.udInputVOffset.Size = new System.Drawing.Size(65, 24);
            this.udInputVOffset.TabIndex = 9;
            this.udInputVOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udInputVOffset.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udInputVOffset.ThemeName = "CustomDarkTheme";
            this.udInputVOffset.ValueChanged += new System.EventHandler(this.updownControl_updated);
            // 
            // udInputHeight
            // 
            this.udInputHeight.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udInputHeight.AutoSize = false;
            this.udInputHeight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udInputHeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udInputHeight.Location = new System.Drawing.Point(91, 565);
            this.udInputHeight.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udInputHeight.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udInputHeight.MinimumSize = new System.Drawing.Size(0, 24);
            this.udInputHeight.Name = "udInputHeight";
            // 
            // 
            // 
            this.udInputHeight.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udInputHeight.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udInputHeight.RootElement.UseDefaultDisabledPaint = false;
            this.udInputHeight.Size = new System.Drawing.Size(65, 24);
            this.udInputHeight.TabIndex = 11;
            this.udInputHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udInputHeight.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udInputHeight.ThemeName = "CustomDarkTheme";
            this.udInputHeight.ValueChanged += new System.EventHandler(this.updownControl_updated);
            this.udInputHeight.ValueChanging += new Telerik.WinControls.UI.ValueChangingEventHandler(this.updownControl_changing);
            // 
            // sourceSelectionGrid
            // 
            this.sourceSelectionGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sourceSelectionGrid.Location = new System.Drawing.Point(10, 206);
            this.sourceSelectionGrid.Name = "sourceSelectionGrid";
            this.sourceSelectionGrid.NativeHeight = 1080;
            this.sourceSelectionGrid.NativeWidth = 3840;
            this.sourceSelectionGrid.SelectedIndex = -1;
            this.sourceSelectionGrid.SelectedItem = null;
            this.sourceSelectionGrid.Size = new System.Drawing.Size(202, 97);
            this.sourceSelectionGrid.TabIndex = 6;
            this.sourceSelectionGrid.SelectedItemChanged += new System.EventHandler(this.sourceSelectionGrid_SelectedItemChanged);
            // 
            // zenrolioRadLabel11
            // 
            this.zenrolioRadLabel11.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel11.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel11.Location = new System.Drawing.Point(45, 569);
            this.zenrolioRadLabel11.Name = "zenrolioRadLabel11";
            // 
            // 
            // 
            this.zenrolioRadLabel11.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel11.Size = new System.Drawing.Size(40, 17);
            this.zenrolioRadLabel11.TabIndex = 18;
            this.zenrolioRadLabel11.Text = "Height:";
            this.zenrolioRadLabel11.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel12
            // 
            this.zenrolioRadLabel12.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel12.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel12.Location = new System.Drawing.Point(28, 512);
            this.zenrolioRadLabel12.Name = "zenrolioRadLabel12";
            // 
            // 
            // 
            this.zenrolioRadLabel12.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel12.Size = new System.Drawing.Size(57, 17);
            this.zenrolioRadLabel12.TabIndex = 17;
            this.zenrolioRadLabel12.Text = "Y Position:";
            this.zenrolioRadLabel12.ThemeName = "CustomDarkTheme";
            // 
            // udInputHOffset
            // 
            this.udInputHOffset.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udInputHOffset.AutoSize = false;
            this.udInputHOffset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udInputHOffset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udInputHOffset.Location = new System.Drawing.Point(91, 475);
            this.udInputHOffset.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udInputHOffset.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udInputHOffset.MinimumSize = new System.Drawing.Size(0, 24);
            this.udInputHOffset.Name = "udInputHOffset";
            // 
            // 
            // 
            this.udInputHOffset.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udInputHOffset.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udInputHOffset.RootElement.UseDefaultDisabledPaint = false;
            this.udInputHOffset.Size = new System.Drawing.Size(65, 24);
            this.udInputHOffset.TabIndex = 8;
            this.udInputHOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udInputHOffset.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udInputHOffset.ThemeName = "CustomDarkTheme";
            this.udInputHOffset.ValueChanged += new System.EventHandler(this.updownControl_updated);
            // 
            // udInputWidth
            // 
            this.udInputWidth.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udInputWidth.AutoSize = false;
            this.udInputWidth.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udInputWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udInputWidth.Location = new System.Drawing.Point(91, 535);
            this.udInputWidth.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udInputWidth.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udInputWidth.MinimumSize = new System.Drawing.Size(0, 24);
            this.udInputWidth.Name = "udInputWidth";
            // 
            // 
            // 
            this.udInputWidth.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udInputWidth.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udInputWidth.RootElement.UseDefaultDisabledPaint = false;
            this.udInputWidth.Size = new System.Drawing.Size(65, 24);
            this.udInputWidth.TabIndex = 10;
            this.udInputWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udInputWidth.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udInputWidth.ThemeName = "CustomDarkTheme";
            this.udInputWidth.ValueChanged += new System.EventHandler(this.updownControl_updated);
            this.udInputWidth.ValueChanging += new Telerik.WinControls.UI.ValueChangingEventHandler(this.updownControl_changing);
            // 
            // zenrolioRadLabel9
            // 
            this.zenrolioRadLabel9.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel9.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel9.Location = new System.Drawing.Point(49, 542);
            this.zenrolioRadLabel9.Name = "zenrolioRadLabel9";
            // 
            // 
            // 
            this.zenrolioRadLabel9.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel9.Size = new System.Drawing.Size(36, 17);
            this.zenrolioRadLabel9.TabIndex = 9;
            this.zenrolioRadLabel9.Text = "Width:";
            this.zenrolioRadLabel9.ThemeName = "CustomDarkTheme";
            // 
            // pnlCrop
            // 
            this.pnlCrop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.pnlCrop.Controls.Add(this.zenrolioRadLabel10);
            this.pnlCrop.Controls.Add(this.zenrolioRadLabel7);
            this.pnlCrop.Controls.Add(this.zenrolioRadLabel6);
            this.pnlCrop.Controls.Add(this.zenrolioRadLabel5);
            this.pnlCrop.Controls.Add(this.zenrolioRadLabel4);
            this.pnlCrop.Controls.Add(this.udCropTop);
            this.pnlCrop.Controls.Add(this.udCropRight);
            this.pnlCrop.Controls.Add(this.udCropLeft);
            this.pnlCrop.Controls.Add(this.udCropBottom);
            this.pnlCrop.Location = new System.Drawing.Point(10, 344);
            this.pnlCrop.Name = "pnlCrop";
            this.pnlCrop.Size = new System.Drawing.Size(202, 114);
            this.pnlCrop.TabIndex = 7;
            // 
            // zenrolioRadLabel10
            // 
            this.zenrolioRadLabel10.Font = new System.Drawing.Font("Roboto Condensed", 8.75F, System.Drawing.FontStyle.Bold);
            this.zenrolioRadLabel10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel10.Location = new System.Drawing.Point(3, 3);
            this.zenrolioRadLabel10.Name = "zenrolioRadLabel10";
            // 
            // 
            // 
            this.zenrolioRadLabel10.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel10.Size = new System.Drawing.Size(29, 17);
            this.zenrolioRadLabel10.TabIndex = 8;
            this.zenrolioRadLabel10.Text = "Crop";
            this.zenrolioRadLabel10.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel7
            // 
            this.zenrolioRadLabel7.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel7.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel7.Location = new System.Drawing.Point(48, 19);
            this.zenrolioRadLabel7.Name = "zenrolioRadLabel7";
            // 
            // 
            // 
            this.zenrolioRadLabel7.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel7.Size = new System.Drawing.Size(27, 17);
            this.zenrolioRadLabel7.TabIndex = 7;
            this.zenrolioRadLabel7.Text = "Top:";
            this.zenrolioRadLabel7.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel6
            // 
            this.zenrolioRadLabel6.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel6.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel6.Location = new System.Drawing.Point(103, 50);
            this.zenrolioRadLabel6.Name = "zenrolioRadLabel6";
            // 
            // 
            // 
            this.zenrolioRadLabel6.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel6.Size = new System.Drawing.Size(34, 17);
            this.zenrolioRadLabel6.TabIndex = 6;
            this.zenrolioRadLabel6.Text = "Right:";
            this.zenrolioRadLabel6.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel5
            // 
            this.zenrolioRadLabel5.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel5.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel5.Location = new System.Drawing.Point(31, 84);
            this.zenrolioRadLabel5.Name = "zenrolioRadLabel5";
            // 
            // 
            // 
            this.zenrolioRadLabel5.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel5.Size = new System.Drawing.Size(44, 17);
            this.zenrolioRadLabel5.TabIndex = 5;
            this.zenrolioRadLabel5.Text = "Bottom:";
            this.zenrolioRadLabel5.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel4
            // 
            this.zenrolioRadLabel4.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel4.Location = new System.Drawing.Point(3, 50);
            this.zenrolioRadLabel4.Name = "zenrolioRadLabel4";
            // 
            // 
            // 
            this.zenrolioRadLabel4.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel4.Size = new System.Drawing.Size(28, 17);
            this.zenrolioRadLabel4.TabIndex = 4;
            this.zenrolioRadLabel4.Text = "Left:";
            this.zenrolioRadLabel4.ThemeName = "CustomDarkTheme";
            // 
            // udCropTop
            // 
            this.udCropTop.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udCropTop.AutoSize = false;
            this.udCropTop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropTop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropTop.Location = new System.Drawing.Point(81, 12);
            this.udCropTop.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udCropTop.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCropTop.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropTop.Name = "udCropTop";
            // 
            // 
            // 
            this.udCropTop.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCropTop.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropTop.RootElement.UseDefaultDisabledPaint = false;
            this.udCropTop.Size = new System.Drawing.Size(65, 24);
            this.udCropTop.TabIndex = 2;
            this.udCropTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropTop.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCropTop.ThemeName = "CustomDarkTheme";
            this.udCropTop.ValueChanged += new System.EventHandler(this.updownControl_updated);
            // 
            // udCropRight
            // 
            this.udCropRight.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udCropRight.AutoSize = false;
            this.udCropRight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropRight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropRight.Location = new System.Drawing.Point(140, 47);
            this.udCropRight.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udCropRight.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCropRight.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropRight.Name = "udCropRight";
            // 
            // 
            // 
            this.udCropRight.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCropRight.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropRight.RootElement.UseDefaultDisabledPaint = false;
            this.udCropRight.Size = new System.Drawing.Size(65, 24);
            this.udCropRight.TabIndex = 3;
            this.udCropRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropRight.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCropRight.ThemeName = "CustomDarkTheme";
            this.udCropRight.ValueChanged += new System.EventHandler(this.updownControl_updated);
            // 
            // udCropLeft
            // 
            this.udCropLeft.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udCropLeft.AutoSize = false;
            this.udCropLeft.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropLeft.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropLeft.Location = new System.Drawing.Point(36, 47);
            this.udCropLeft.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udCropLeft.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCropLeft.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropLeft.Name = "udCropLeft";
            // 
            // 
            // 
            this.udCropLeft.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCropLeft.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropLeft.RootElement.UseDefaultDisabledPaint = false;
            this.udCropLeft.Size = new System.Drawing.Size(65, 24);
            this.udCropLeft.TabIndex = 1;
            this.udCropLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropLeft.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCropLeft.ThemeName = "CustomDarkTheme";
            this.udCropLeft.ValueChanged += new System.EventHandler(this.updownControl_updated);
            // 
            // udCropBottom
            // 
            this.udCropBottom.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.udCropBottom.AutoSize = false;
            this.udCropBottom.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropBottom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropBottom.Location = new System.Drawing.Point(81, 80);
            this.udCropBottom.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udCropBottom.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCropBottom.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropBottom.Name = "udCropBottom";
            // 
            // 
            // 
            this.udCropBottom.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCropBottom.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropBottom.RootElement.UseDefaultDisabledPaint = false;
            this.udCropBottom.Size = new System.Drawing.Size(65, 24);
            this.udCropBottom.TabIndex = 4;
            this.udCropBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropBottom.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCropBottom.ThemeName = "CustomDarkTheme";
            this.udCropBottom.ValueChanged += new System.EventHandler(this.updownControl_updated);
            // 
            // zenrolioRadLabel8
            // 
            this.zenrolioRadLabel8.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zenrolioRadLabel8.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel8.Location = new System.Drawing.Point(27, 479);
            this.zenrolioRadLabel8.Name = "zenrolioRadLabel8";
            // 
            // 
            // 
            this.zenrolioRadLabel8.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel8.Size = new System.Drawing.Size(58, 17);
            this.zenrolioRadLabel8.TabIndex = 7;
            this.zenrolioRadLabel8.Text = "X Position:";
            this.zenrolioRadLabel8.ThemeName = "CustomDarkTheme";
            // 
            // lblInput
            // 
            this.lblInput.Font = new System.Drawing.Font("Roboto Condensed", 10F, System.Drawing.FontStyle.Bold);
            this.lblInput.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblInput.Location = new System.Drawing.Point(10, 318);
            this.lblInput.Name = "lblInput";
            // 
            // 
            // 
            this.lblInput.RootElement.UseDefaultDisabledPaint = false;
            this.lblInput.Size = new System.Drawing.Size(39, 20);
            this.lblInput.TabIndex = 3;
            this.lblInput.Text = "Input:";
            this.lblInput.ThemeName = "CustomDarkTheme";
            // 
            // lblSourcePixelSpaceID
            // 
            this.lblSourcePixelSpaceID.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblSourcePixelSpaceID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblSourcePixelSpaceID.Location = new System.Drawing.Point(80, 134);
            this.lblSourcePixelSpaceID.Name = "lblSourcePixelSpaceID";
            // 
            // 
            // 
            this.lblSourcePixelSpaceID.RootElement.UseDefaultDisabledPaint = false;
            this.lblSourcePixelSpaceID.Size = new System.Drawing.Size(15, 17);
            this.lblSourcePixelSpaceID.TabIndex = 3;
            this.lblSourcePixelSpaceID.Text = "-1";
            this.lblSourcePixelSpaceID.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel1
            // 
            this.zenrolioRadLabel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel1.Location = new System.Drawing.Point(10, 134);
            this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
            // 
            // 
            // 
            this.zenrolioRadLabel1.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel1.Size = new System.Drawing.Size(61, 17);
            this.zenrolioRadLabel1.TabIndex = 2;
            this.zenrolioRadLabel1.Text = "PixelSpace:";
            this.zenrolioRadLabel1.ThemeName = "CustomDarkTheme";
            // 
            // txtSourceName
            // 
            this.txtSourceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSourceName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtSourceName.Label = "Name:";
            this.txtSourceName.Location = new System.Drawing.Point(37, 11);
            this.txtSourceName.Margin = new System.Windows.Forms.Padding(0);
            this.txtSourceName.MaximumSize = new System.Drawing.Size(300, 24);
            this.txtSourceName.MinimumSize = new System.Drawing.Size(0, 24);
            this.txtSourceName.Name = "txtSourceName";
            this.txtSourceName.ShowKarats = true;
            this.txtSourceName.Size = new System.Drawing.Size(175, 24);
            this.txtSourceName.TabIndex = 1;
            this.txtSourceName.TextEditComplete += new System.EventHandler(this.txtSourceName_TextEditComplete);
            // 
            // explorerBarContainerControl3
            // 
            this.explorerBarContainerControl3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.explorerBarContainerControl3.Controls.Add(this.lblStillPixelSpaceID);
            this.explorerBarContainerControl3.Controls.Add(this.zenrolioRadLabel15);
            this.explorerBarContainerControl3.Controls.Add(this.stillPreviewImage);
            this.explorerBarContainerControl3.Controls.Add(this.txtStillName);
            this.explorerBarContainerControl3.Location = new System.Drawing.Point(8, 697);
            this.explorerBarContainerControl3.Name = "explorerBarContainerControl3";
            this.explorerBarContainerControl3.Size = new System.Drawing.Size(224, 289);
            this.explorerBarContainerControl3.TabIndex = 6;
            // 
            // lblStillPixelSpaceID
            // 
            this.lblStillPixelSpaceID.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblStillPixelSpaceID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblStillPixelSpaceID.Location = new System.Drawing.Point(80, 61);
            this.lblStillPixelSpaceID.Name = "lblStillPixelSpaceID";
            // 
            // 
            // 
            this.lblStillPixelSpaceID.RootElement.UseDefaultDisabledPaint = false;
            this.lblStillPixelSpaceID.Size = new System.Drawing.Size(15, 17);
            this.lblStillPixelSpaceID.TabIndex = 5;
            this.lblStillPixelSpaceID.Text = "-1";
            this.lblStillPixelSpaceID.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel15
            // 
            this.zenrolioRadLabel15.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel15.Location = new System.Drawing.Point(10, 61);
            this.zenrolioRadLabel15.Name = "zenrolioRadLabel15";
            // 
            // 
            // 
            this.zenrolioRadLabel15.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel15.Size = new System.Drawing.Size(61, 17);
            this.zenrolioRadLabel15.TabIndex = 4;
            this.zenrolioRadLabel15.Text = "PixelSpace:";
            this.zenrolioRadLabel15.ThemeName = "CustomDarkTheme";
            // 
            // stillPreviewImage
            // 
            this.stillPreviewImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stillPreviewImage.Location = new System.Drawing.Point(7, 94);
            this.stillPreviewImage.Margin = new System.Windows.Forms.Padding(2);
            this.stillPreviewImage.MinimumSize = new System.Drawing.Size(200, 158);
            this.stillPreviewImage.Name = "stillPreviewImage";
            this.stillPreviewImage.Size = new System.Drawing.Size(200, 159);
            this.stillPreviewImage.TabIndex = 3;
            // 
            // txtStillName
            // 
            this.txtStillName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStillName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtStillName.Label = "Name:";
            this.txtStillName.Location = new System.Drawing.Point(7, 17);
            this.txtStillName.Margin = new System.Windows.Forms.Padding(0);
            this.txtStillName.MaximumSize = new System.Drawing.Size(300, 24);
            this.txtStillName.MinimumSize = new System.Drawing.Size(0, 24);
            this.txtStillName.Name = "txtStillName";
            this.txtStillName.ShowKarats = true;
            this.txtStillName.Size = new System.Drawing.Size(202, 24);
            this.txtStillName.TabIndex = 2;
            this.txtStillName.TextEditComplete += new System.EventHandler(this.txtStillName_TextEditComplete);
            // 
            // explorerBar
            // 
            this.explorerBar.BackgroundFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.explorerBar.BackgroundFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar.BorderStyle = Janus.Windows.ExplorerBar.BorderStyle.None;
            this.explorerBar.Controls.Add(this.explorerBarContainerControl2);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl3);
            this.explorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerBar.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            explorerBarGroup1.Expandable = false;
            explorerBarItem2.Container = true;
            explorerBarItem2.ContainerControl = this.explorerBarContainerControl1;
            explorerBarItem2.ContainerHeight = 614;
            explorerBarItem2.Key = "Source";
            explorerBarItem2.Text = "New Item";
            explorerBarGroup1.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[] {
            explorerBarItem2});
            explorerBarGroup1.Key = "Source";
            explorerBarGroup1.Text = "Background Source";
            explorerBarGroup1.TextAlignment = Janus.Windows.ExplorerBar.Alignment.Center;
            explorerBarGroup2.Expandable = false;
            explorerBarItem1.Container = true;
            explorerBarItem1.ContainerControl = this.explorerBarContainerControl3;
            explorerBarItem1.ContainerHeight = 289;
            explorerBarItem1.Key = "Still";
            explorerBarItem1.Text = "New Item";
            explorerBarGroup2.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[] {
            explorerBarItem1});
            explorerBarGroup2.Key = "Still";
            explorerBarGroup2.Text = "Background Still";
            this.explorerBar.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            explorerBarGroup1,
            explorerBarGroup2});
            this.explorerBar.GroupsStateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.explorerBar.GroupsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar.ItemsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar.Location = new System.Drawing.Point(0, 0);
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.Size = new System.Drawing.Size(240, 1201);
            this.explorerBar.TabIndex = 0;
            this.explorerBar.Text = "explorerBar1";
            this.explorerBar.ThemedAreas = Janus.Windows.ExplorerBar.ThemedArea.None;
            // 
            // explorerBarContainerControl2
            // 
            this.explorerBarContainerControl2.Location = new System.Drawing.Point(0, 0);
            this.explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            this.explorerBarContainerControl2.Size = new System.Drawing.Size(0, 0);
            this.explorerBarContainerControl2.TabIndex = 3;
            // 
            // zenrolioRadLabel2
            // 
            this.zenrolioRadLabel2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel2.Location = new System.Drawing.Point(10, 167);
            this.zenrolioRadLabel2.Name = "zenrolioRadLabel2";
            // 
            // 
            // 
            this.zenrolioRadLabel2.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel2.Size = new System.Drawing.Size(86, 17);
            this.zenrolioRadLabel2.TabIndex = 3;
            this.zenrolioRadLabel2.Text = "Input Resolution:";
            this.zenrolioRadLabel2.ThemeName = "CustomDarkTheme";
            // 
            // lblSourceInputResolution
            // 
            this.lblSourceInputResolution.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblSourceInputResolution.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblSourceInputResolution.Location = new System.Drawing.Point(102, 167);
            this.lblSourceInputResolution.Name = "lblSourceInputResolution";
            // 
            // 
            // 
            this.lblSourceInputResolution.RootElement.UseDefaultDisabledPaint = false;
            this.lblSourceInputResolution.Size = new System.Drawing.Size(59, 17);
            this.lblSourceInputResolution.TabIndex = 4;
            this.lblSourceInputResolution.Text = "3840x2160";
            this.lblSourceInputResolution.ThemeName = "CustomDarkTheme";
            // 
            // BackgroundContentPropertyPanel
            // 
            this.Controls.Add(this.explorerBar);
            this.Name = "BackgroundContentPropertyPanel";
            this.Size = new System.Drawing.Size(240, 1201);
            this.explorerBarContainerControl1.ResumeLayout(false);
            this.explorerBarContainerControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputVOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputHOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInputWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel9)).EndInit();
            this.pnlCrop.ResumeLayout(false);
            this.pnlCrop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSourcePixelSpaceID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).EndInit();
            this.explorerBarContainerControl3.ResumeLayout(false);
            this.explorerBarContainerControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblStillPixelSpaceID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSourceInputResolution)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region PropertyPanelBase Overrides
        protected override void OnDrawingDataUpdate(object sender, DrawingData e)
        {
            // Cached before the base call so the panel always holds the newest drawing data.
            drawingData = e;
            base.OnDrawingDataUpdate(sender, e);
        }

        protected override void OnInfoBaseChanged()
        {
            // Resets the input selection to the first entry before the full reload, so a new item
            // does not keep the previous item's selected index.
            sourceSelectionGrid.SelectedIndex = 0;

            OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
        }

        protected async override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            // Does nothing without a system manager, while controls are being filled, or when the
            // info object is not a BackgroundContentInfo.
            if (smc == null || Editing || !(infoObject is BackgroundContentInfo bgInfo)) return;

            try
            {
                // Reloads only for Editing or LoadFromDb changes; other change types leave the
                // panel as it is.
                if ((e.ChangeTypes & (DataObjectActions.Editing | DataObjectActions.LoadFromDb)) > 0)
                {
                    allBackgroundContents = smc.GetBackgroundContents(smc.CurrentAccessType);
                    currentContent = allBackgroundContents[bgInfo.ID];

                    if(drawingData == null)
                    {
                        drawingData = smc.GetDrawingData(smc.CurrentAccessType);
                    }

                    await PushToControls();
                }
            }
            catch (Exception ex)
            {
                // This is an async void handler, so exceptions are caught and logged here rather
                // than passed to the caller.
                TraceQueue.Warn(this, $"Exception updating Pixel Space Property Panel: {ex.Message}");
            }
        }
        #endregion

        #region Control Event Handlers

        private void SetFromControls()
        {
            // Editing is true while PushToControls fills the controls, so the change events raised
            // by that filling stop here and nothing is saved back.
            if (Editing || currentContent == null || smc == null) return;
            if(currentContent is BackgroundSource source)
            {
                source.Name = txtSourceName.Text;
                source.Thumbnail = txtThumbnail.Text;
                // Only the input selected in the grid gets the crop and rectangle values; the
                // other inputs keep what they had.
                if(sourceSelectionGrid.SelectedItem?.Tag is BackgroundSourceInput sourceInput)
                {
                    // Spin values are decimals cast to int; ThicknessI takes left, top, right,
                    // bottom in that order, which differs from the top, right, left, bottom order
                    // the controls are filled in.
                    sourceInput.InputCrop = new ThicknessI((int)udCropLeft.Value, (int)udCropTop.Value, (int)udCropRight.Value, (int)udCropBottom.Value);
                    sourceInput.DisplayRect = new System.Drawing.Rectangle((int)udInputHOffset.Value, (int)udInputVOffset.Value, (int)udInputWidth.Value, (int)udInputHeight.Value);
                }
            }
            else if(currentContent is BackgroundStill still)
            {
                still.Name = txtStillName.Text;
            }
            else
            {
                // Content of any other type is not saved.
                return;
            }

            smc.SetBackgroundContent(smc.CurrentAccessType, currentContent);

            // if this source is being used to display any background content, update those as well
            var mixEffect = drawingData?.GetBackgroundMixEffectForPixelSpace(currentContent.PixelSpaceID);
            if (mixEffect?.TopContentName == currentContent.Name) smc.SetBackgroundContent(smc.CurrentAccessType, currentContent);
            if (mixEffect?.BottomContentName == currentContent.Name) smc.SetBackgroundContent(smc.CurrentAccessType, currentContent);
        }

        /// <summary>
        /// Shows only the group that matches the content type. Both groups stay hidden when drawing
        /// data or content is missing, and the caller reads the returned pair to skip filling.
        /// </summary>
        private (bool stillsVisible, bool sourcesVisible) SetPanelVisibility()
        {
            var stillsVisible = false;
            var sourcesVisible = false;
            if(drawingData == null || currentContent == null)
            {

            }
            else if(currentContent is BackgroundSource)
            {
                sourcesVisible = true;
            }
            else if(currentContent is BackgroundStill)
            {
                stillsVisible = true;
            }

            explorerBar.Groups["Still"].Visible = stillsVisible;
            explorerBar.Groups["Source"].Visible = sourcesVisible;

            return (stillsVisible, sourcesVisible);
        }

        private void SetSourceSelectionGrid(BackgroundSource source)
        {
            if (drawingData == null || source == null || source.BackgroundInputs == null) return;
            var pixelSpace = drawingData.GetPixelSpace(source.PixelSpaceID);
            // A selected index of -1 (nothing selected) becomes 0, so a reload selects the first
            // input.
            var oldIndex = Math.Max(0,sourceSelectionGrid.SelectedIndex);
            sourceSelectionGrid.Items.Clear();
            // Each input becomes a grid item whose Tag holds the input object, which is how
            // SetFromControls and PushSelectedSourceInputToControls later find it.
            foreach (var kvp in source.BackgroundInputs)
            {
                var inputID = kvp.Key;
                var input = kvp.Value;
                sourceSelectionGrid.Items.Add(new SelectionGridItem() 
                {
                    Name = drawingData.GetSpyderSInputChannelName(inputID),
                    Bounds = input.DisplayRect,
                    Tag = input
                });
            }


            // Falls back to 3840 by 1080 when the pixel space is not found in the drawing data.
            sourceSelectionGrid.NativeWidth = pixelSpace?.Rect.Width ?? 3840;
            sourceSelectionGrid.NativeHeight = pixelSpace?.Rect.Height ?? 1080;
            // Keeps the earlier selection when it still exists. With index 3 and two items it
            // becomes min(3, 1) = 1; with no items it becomes -1.
            sourceSelectionGrid.SelectedIndex = Math.Min(oldIndex, sourceSelectionGrid.Items.Count - 1);
            sourceSelectionGrid.Invalidate();
        }

        private void PushSelectedSourceInputToControls()
        {
            // Returns without change when nothing is selected or the item's Tag is not a
            // BackgroundSourceInput.
            if (sourceSelectionGrid.SelectedItem is not SelectionGridItem selectedItem || 
                selectedItem.Tag is not BackgroundSourceInput sourceInput) return;

            lblInput.Text = $"Input: {selectedItem.Name}";

            udCropTop.Value = sourceInput.InputCrop.Top;
            udCropRight.Value = sourceInput.InputCrop.Right;
            udCropLeft.Value = sourceInput.InputCrop.Left;
            udCropBottom.Value = sourceInput.InputCrop.Bottom;

            udInputHOffset.Value = sourceInput.DisplayRect.X;
            udInputVOffset.Value = sourceInput.DisplayRect.Top;
            udInputWidth.Value = sourceInput.DisplayRect.Width;
            udInputHeight.Value = sourceInput.DisplayRect.Height;
        }

        private async Task PushToControls()
        {
            try
            {
                // Set before any control is written and cleared in finally, so handlers see
                // Editing true for the whole fill, even on early return or exception.
                Editing = true;
                var (stillsVisible, sourcesVisible) = SetPanelVisibility();
                if (!stillsVisible && !sourcesVisible) return;

                if(currentContent is BackgroundSource source)
                {
                    txtSourceName.Text = source.Name;
                    txtThumbnail.Text = source.Thumbnail;
                    lblSourcePixelSpaceID.Text = $"{drawingData.GetPixelSpace(source.PixelSpaceID)?.Name} (ID: {source.PixelSpaceID})";
                    // The grid must be rebuilt before PushSelectedSourceInputToControls, which
                    // reads the grid's current selection.
                    SetSourceSelectionGrid(source);

                    // update input resolution label
                    string inputResolutionString = null;
                    foreach(var input in source.BackgroundInputs.Values)
                    {
                        // Only the first input that gives a non-empty string sets the label; the
                        // resolutions of later inputs are not shown.
                        if (string.IsNullOrEmpty(inputResolutionString)) inputResolutionString = $"{input.OriginalInputResolution.Width} x {input.OriginalInputResolution.Height}";

                        // old sources from before C11O didn't have a default display rect - make one up
                        var rect = input.DisplayRect;
                        // A zero width or height is replaced by a 3840 by 2160 rectangle at the
                        // same X and Y. This changes the input object only; this method does not
                        // call SetBackgroundContent.
                        if (rect.Width == 0 || rect.Height == 0)
                        {
                            input.DisplayRect = new System.Drawing.Rectangle(rect.X, rect.Y, 3840, 2160);
                        }
                    }
                    // Shows "<Unknown>" when the source has no inputs.
                    lblSourceInputResolution.Text = inputResolutionString ?? "<Unknown>";

                    PushSelectedSourceInputToControls();
                }
                else if(currentContent is BackgroundStill still)
                {
                    txtStillName.Text = still.Name;
                    lblStillPixelSpaceID.Text = $"{drawingData.GetPixelSpace(still.PixelSpaceID)?.Name} (ID: {still.PixelSpaceID})";
                    // Loads the thumbnail when it is set and otherwise the still's file name.
                    await stillPreviewImage.LoadImageAsync(smc, still.Thumbnail ?? still.FileName);
                }
            }
            finally
            {
                Editing = false;
            }
        }

        private void sourceSelectionGrid_SelectedItemChanged(object sender, EventArgs e)
        {
            // Keeps the previous flag, so when this runs inside PushToControls (Editing already
            // true) it does not clear Editing before the fill is done.
            var oldEditState = Editing;
            Editing = true;
            PushSelectedSourceInputToControls();
            if (!oldEditState) Editing = false;
        }

        private void txtSourceName_TextEditComplete(object sender, EventArgs e)
        {
            SetFromControls();
        }

        private void txtStillName_TextEditComplete(object sender, EventArgs e)
        {
            SetFromControls();
        }

        private void updownControl_updated(object sender, EventArgs e)
        {
            SetFromControls();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // An empty path is ignored. Otherwise only the file name goes into the thumbnail box,
            // the content is saved, and then the file is synced to the image folder and registered
            // as a still.
            BrowseAndAddImage(file =>
            {
                if (string.IsNullOrEmpty(file)) return;
                txtThumbnail.Text = System.IO.Path.GetFileName(file);
                SetFromControls();
                smc.SyncFile(smc.ImageFolder, smc.ImageFolder, file);
                smc.AddStillRegister(smc.CurrentAccessType, file);
            });
        }

        /// <summary>
        /// Wired to the input width and height spin editors. It runs only for user changes, because
        /// Editing blocks it while the controls are being filled.
        /// </summary>
        private void updownControl_changing(object sender, ValueChangingEventArgs e)
        {
            if (Editing) return;

            // A zero width or height is refused by cancelling the change.
            if ((decimal)e.NewValue == 0)
            {
                e.Cancel = true;
                return;
            }

            // special case - width/height set on sources aren't updated immediately.
            // if any stills use that pixelspace, they will need to be updated manually.
            // show a message to this effect.
            if (currentContent is BackgroundSource source &&
                allBackgroundContents != null)
            {
                // Finds stills on the same pixel space as this source; the warning appears only
                // when at least one exists.
                var stillsOfSource = allBackgroundContents.OfType<BackgroundStill>().Where(s => s.PixelSpaceID == source.PixelSpaceID).ToList();
                if (stillsOfSource.Any())
                {
                    // The RememberQuestion option and key let the user skip the prompt later. Any
                    // answer other than OK cancels the change, so the spin editor keeps its old
                    // value.
                    var result = SmartMessageBox.Show(this, "Background stills associated with this PixelSpace will require a server restart to reload properly after changing input size values." +
                        "\n\nNo restart will occur now - you can continue making changes and restart manually when finished." +
                        "\n\nDo you want to continue?",
                        "Server Restart Required", RememberQuestion.DontAskAgain, MessageBoxIcon.Warning, MessageBoxButtons.OKCancel, 
                        "stillsExistForBackgroundSourceBeingResized");
                    if (result != DialogResult.OK)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        #endregion
}
}
