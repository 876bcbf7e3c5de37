using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Extensions;
using Vista.Peripherals.Routers;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// Chooses the stereo mode of a new source and, for active stereo, the router and 1-based
    /// input of the source's stereo (second) signal. The router and input rows show only for
    /// Active; DataChanged is raised when the control changed its height to fit them.
    /// </summary>
    [System.ComponentModel.DefaultEvent("DataChanged")]
    public class StereoModeControl : UserControl, IControl, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider
    {
        private bool updating;

        private ZenrolioRadLabel lblStereoMode;
        private ZenrolioRadDropDownList cbStereoMode;
        private ZenrolioRadLabel lblRouter;
        private AddEditRemoveRouter cbRouter;
        private ZenrolioRadLabel lblInput;
        private ZenrolioSpinEditorValueWrapper udInput;

        public event EventHandler DataChanged;

        public event PropertyInfoHandler PropertyInfoClicked;

        public StereoModeControl()
        {
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStereoModes(true);
            setVisibleRows();
        }

        /// <summary>
        /// The selected stereo mode (Off without a selection).
        /// </summary>
        public StereoMode StereoMode
        {
            get { return cbStereoMode.SelectedValue is StereoMode mode ? mode : StereoMode.Off; }
            set { cbStereoMode.SelectedValue = value; }
        }

        /// <summary>
        /// The router of the stereo signal; -1 unless the mode is Active.
        /// </summary>
        public int RouterID
        {
            get { return StereoMode == StereoMode.Active ? cbRouter.CurrentRouterID : -1; }
            set { cbRouter.CurrentRouterID = value; }
        }

        /// <summary>
        /// The 1-based router input of the stereo signal; 0 unless the mode is Active.
        /// </summary>
        public int RouterInput
        {
            get { return StereoMode == StereoMode.Active ? (int)udInput.Value : 0; }
            set { udInput.Value = Math.Max(udInput.Minimum, Math.Min(udInput.Maximum, value)); }
        }

        /// <summary>
        /// Fills the mode list: Off, Active (only when activeEnabled) and Side by Side and Top and
        /// Bottom. The selection is kept while it is still offered, else it falls back to Off.
        /// </summary>
        public void UpdateStereoModes(bool activeEnabled)
        {
            bool hasActive = cbStereoMode.Items.ContainsValue(StereoMode.Active);
            if (cbStereoMode.Items.Count > 0 && hasActive == activeEnabled)
                return;

            StereoMode original = StereoMode;
            try
            {
                updating = true;
                cbStereoMode.Items.Clear();
                cbStereoMode.Items.Add(new RadListDataItem(StereoMode.Off.ToString(), StereoMode.Off));
                if (activeEnabled)
                    cbStereoMode.Items.Add(new RadListDataItem(StereoMode.Active.ToString(), StereoMode.Active));
                cbStereoMode.Items.Add(new RadListDataItem(StereoMode.SideBySide.ToString(), StereoMode.SideBySide));
                cbStereoMode.Items.Add(new RadListDataItem(StereoMode.TopBottom.ToString(), StereoMode.TopBottom));
                cbStereoMode.SelectedValue = original;
                if (cbStereoMode.SelectedIndex < 0)
                    cbStereoMode.SelectedIndex = 0;
            }
            finally
            {
                updating = false;
            }
            setVisibleRows();
        }

        private void setVisibleRows()
        {
            bool active = StereoMode == StereoMode.Active;
            lblRouter.Visible = cbRouter.Visible = lblInput.Visible = udInput.Visible = active;
            int height = (active ? udInput.Bottom : cbStereoMode.Bottom) + 4;
            if (Height != height)
            {
                Height = height;
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void cbStereoMode_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (!updating)
                setVisibleRows();
        }

        private void cbRouter_SelectedRouterChanged(object sender, EventArgs e)
        {
            RouterData router = cbRouter.CurrentRouter;
            if (router != null && router.Inputs > 0)
                udInput.Maximum = router.Inputs;
        }

        private void cbRouter_PropertyInfoClicked(object sender, InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        #region IControl Members

        public void Startup(SystemMgrClient smc)
        {
            cbRouter.Startup(smc);
        }

        public void Shutdown()
        {
            cbRouter.Shutdown();
        }

        #endregion

        #region IControlDrawingDataUpdateConsumer Members

        public void OnDrawingDataUpdate(DrawingData data)
        {
            cbRouter.OnDrawingDataUpdate(data);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private static void styleLabel(ZenrolioRadLabel label, string name, string text, int y)
        {
            label.BackColor = Color.Transparent;
            label.Font = new Font("Roboto Condensed", 8.75F);
            label.ForeColor = Color.FromArgb(224, 224, 224);
            label.Location = new Point(3, y + 3);
            label.Name = name;
            label.Size = new Size(70, 17);
            label.Text = text;
            label.ThemeName = "CustomDarkTheme";
        }

        private void InitializeComponent()
        {
            lblStereoMode = new ZenrolioRadLabel();
            cbStereoMode = new ZenrolioRadDropDownList();
            lblRouter = new ZenrolioRadLabel();
            cbRouter = new AddEditRemoveRouter();
            lblInput = new ZenrolioRadLabel();
            udInput = new ZenrolioSpinEditorValueWrapper();
            SuspendLayout();

            styleLabel(lblStereoMode, "lblStereoMode", "Stereo Mode:", 3);
            cbStereoMode.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            cbStereoMode.Font = new Font("Roboto Condensed", 8.75F);
            cbStereoMode.Location = new Point(76, 3);
            cbStereoMode.Name = "cbStereoMode";
            cbStereoMode.Size = new Size(140, 23);
            cbStereoMode.TabIndex = 0;
            cbStereoMode.ThemeName = "CustomDarkTheme";
            cbStereoMode.SelectedIndexChanged += new PositionChangedEventHandler(cbStereoMode_SelectedIndexChanged);

            styleLabel(lblRouter, "lblRouter", "Router:", 33);
            cbRouter.BackColor = Color.Transparent;
            cbRouter.AllowRemove = false;
            cbRouter.Location = new Point(76, 33);
            cbRouter.Name = "cbRouter";
            cbRouter.Size = new Size(140, 26);
            cbRouter.TabIndex = 1;
            cbRouter.SelectedRouterChanged += new EventHandler(cbRouter_SelectedRouterChanged);
            cbRouter.PropertyInfoClicked += new PropertyInfoHandler(cbRouter_PropertyInfoClicked);

            styleLabel(lblInput, "lblInput", "Input:", 65);
            udInput.Location = new Point(76, 65);
            udInput.Minimum = 1;
            udInput.Maximum = 65535;
            udInput.Value = 1;
            udInput.Name = "udInput";
            udInput.Size = new Size(81, 24);
            udInput.TabIndex = 2;
            udInput.ThemeName = "CustomDarkTheme";

            BackColor = Color.Transparent;
            Controls.Add(lblStereoMode);
            Controls.Add(cbStereoMode);
            Controls.Add(lblRouter);
            Controls.Add(cbRouter);
            Controls.Add(lblInput);
            Controls.Add(udInput);
            Name = "StereoModeControl";
            Size = new Size(220, 93);
            ResumeLayout(false);
        }

        #endregion
    }
}
