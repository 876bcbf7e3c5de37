/*
 * Edits one input's configuration: name, connector, color levels, gamma, keying, crop and stereo
 * mode, and shows read-only signal properties beside them. PushToControls loads an InputConfig
 * into the widgets and keeps it as `current`. PullFromControls returns a new copy of `current`
 * with the widget values laid over it, and the InputConfig property exposes that pair. The shared
 * `editing` flag blocks re-entry: code that sets widget values raises it, so the slider/spin sync
 * handlers return early and onInputConfigChanged stays silent until it is cleared. Startup
 * attaches a SystemMgrClient whose drawing data decides connector, stereo visibility, the
 * color-levels panel and whether the keying tab exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoRix;
using Vista.Extensions;
using Vista.Diagnostics;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Extensions;
using Vista.Controls.Generic;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// A user control used to edit Input Configuration settings on the InputManagerPanel.
    /// </summary>
    [DefaultEvent("InputConfigChanged")]
    public class InputConfigControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Config most recently pushed in; PullFromControls copies it as the base for every read,
        /// and null means no input is loaded (HasInputConfig is false and reads return null).
        /// </summary>
        private InputConfig current;
        private SystemMgrClient _smc;
        /// <summary>
        /// Re-entrancy guard shared by every handler: while true, sync handlers return at once and
        /// onInputConfigChanged raises nothing, so setting widgets from code never echoes back as a
        /// user change.
        /// </summary>
        private bool editing;
        /// <summary>
        /// Combined with _isConnectedStatus in SetInputIsConnectedControl: a virtual server always
        /// shows as connected.
        /// </summary>
        private bool _isVirtual;
        private bool _isConnectedStatus;
        /// <summary>
        /// Name text captured when the name box gains focus; CompleteTextBoxEdit compares against
        /// it to decide whether anything changed.
        /// </summary>
        private string beforeEditText;
        /// <summary>
        /// Widest horizontal resolution allowed for the current source; zero or less turns the
        /// width warning in ReEvaluateResolutionLabel off.
        /// </summary>
        private int _maxHActive;
        /// <summary>
        /// Raised while UpdateStereoModes rebuilds the stereo list so the index changes it causes
        /// are not reported as user edits.
        /// </summary>
        private bool _isUpdatingStereoMode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel colorLevelsPanel;
        private ZenrolioRadLabel _colorRange;
        private ZenrolioRadLabel lblStereoMode;
        private ZenrolioRadDropDownList cbStereoMode;
        private ZenrolioRadLabel lblBitDepth;
        private ZenrolioRadLabel _bitDepth;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private ZenrolioRadButton _loadResolutionButton;
        private ZenrolioRadContextMenu _resolutionContextMenu;
        private Telerik.WinControls.UI.RadMenuButtonItem _loadStandardMenuItem;
        private Telerik.WinControls.UI.RadMenuButtonItem _loadUserDefinedMenuItem;
        private ZenrolioRadDropDownList cbConnector;
        private ZenrolioRadLabel lblConnector;
        private ZenrolioRadTextBox txtName;
        private ZenrolioRadLabel lblName;
        private ZenrolioRadLabel lblAspectRatio;
        private ZenrolioRadLabel lblColorSpace;
        private ZenrolioRadLabel _colorSpace;
        private ZenrolioRadLabel lblBrightness;
        private ZenrolioTrackBar tbarBrightness;
        private ZenrolioTrackBar tbarHue;
        private ZenrolioTrackBar tbarContrast;
        private ZenrolioTrackBar tbarSaturation;
        private ZenrolioRadLabel lblContrast;
        private ZenrolioRadLabel lblHue;
        private ZenrolioRadLabel lblSatureation;
        private System.Windows.Forms.ImageList smallImages;
        private System.Windows.Forms.ImageList largeImages;
        private Telerik.WinControls.RadToolTip _toolTip;
        private ZenrolioRadLabel lblKeyMode;
        private ZenrolioRadDropDownList cbKeyMode;
        private ZenrolioRadLabel lblKeyColor;
        private ZenrolioTrackBar trkKeyLumaGain;
        private ZenrolioRadLabel lblKeyLumaGain;
        private ColorPicker bnKeyColor;
        private ZenrolioSpinEditorValueWrapper udBrightness;
        private ZenrolioSpinEditorValueWrapper udContrast;
        private ZenrolioSpinEditorValueWrapper udHue;
        private ZenrolioSpinEditorValueWrapper udSaturation;
        private ZenrolioRadButton btnVideoDefaults;
        private ZenrolioSpinEditorValueWrapper udKeyRed;
        private ZenrolioSpinEditorValueWrapper udKeyBlue;
        private ZenrolioSpinEditorValueWrapper udKeyGreen;
        private ZenrolioSpinEditorValueWrapper udKeyRedWindow;
        private ZenrolioSpinEditorValueWrapper udKeyBlueWindow;
        private ZenrolioSpinEditorValueWrapper udKeyGreenWindow;
        private ZenrolioRadLabel lblKeyColorIndividual;
        private ZenrolioRadLabel lblKeyRangeIndividual;
        private ZenrolioRadPanel pnlColorKey;
        private ZenrolioRadPanel pnlLumaKey;
        private ZenrolioRadLabel lblKeyLumaClip;
        private ZenrolioTrackBar trkKeyLumaClip;
        private ZenrolioTrackBar trkColorKeyGain;
        private ZenrolioRadLabel lblColorGain;
        private ZenrolioSpinEditorValueWrapper udColorKeyGain;
        private ZenrolioSpinEditorValueWrapper udKeyLumaGain;
        private ZenrolioSpinEditorValueWrapper udKeyLumaClip;
        private ZenrolioSpinEditorValueWrapper udGamma;
        private ZenrolioRadLabel lblGamma;
        private ZenrolioTrackBar tbarGamma;
        private Janus.Windows.UI.Tab.UITab uiTab1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPageLevels;
        private Janus.Windows.UI.Tab.UITabPage uiTabPageKeying;
        private Janus.Windows.UI.Tab.UITabPage uiTabPageCrop;
        private ZenrolioRadButton btnResetCrop;
        private ZenrolioSpinEditorValueWrapper udCropTop;
        private ZenrolioSpinEditorValueWrapper udCropRight;
        private ZenrolioRadLabel lblCropBottom;
        private ZenrolioRadLabel lblCropTop;
        private ZenrolioRadLabel lblCropLeft;
        private ZenrolioSpinEditorValueWrapper udCropBottom;
        private ZenrolioRadLabel lblCropRight;
        private ZenrolioTrackBar tbarCropTop;
        private ZenrolioTrackBar tbarCropLeft;
        private ZenrolioSpinEditorValueWrapper udCropLeft;
        private ZenrolioTrackBar tbarCropRight;
        private ZenrolioTrackBar tbarCropBottom;
        private ZenrolioRadLabel _aspectRatio;
        private ZenrolioRadLabel _resolution;
        private ZenrolioRadLabel lblResolution;
        private ZenrolioRadLabel _chroma;
        private ZenrolioRadLabel lblChroma;
        private SaveCancelControl saveCancelControl;
        private ZenrolioRadPanel pnlKeyMode;
        private ZenrolioOnOffIndicator onOffIndicator;
        private ZenrolioRadLabel _hdr;
        private ZenrolioRadLabel lblHdr;
        private ZenrolioRadLabel lblAutoConnector;
        private ZenrolioRadLabel lblColorRange;

        #endregion

        #region Constructors

        /// <summary>
        /// Default ctor.
        /// </summary>
        public InputConfigControl()
        {
            // The designer tree must exist before InitializeControls fills the combo boxes and
            // before the handlers below are attached to its buttons and menu items.
            InitializeComponent();
            InitializeControls();

            //hookup buttons
            saveCancelControl.btnSave.Click += BtnSaveOnClick;
            // Save and Cancel are forwarded as SaveClicked and CancelClicked with this control as
            // sender rather than the inner button.
            saveCancelControl.btnCancel.Click += BtnCancelOnClick;

            //wire load button events to menu.
            _loadStandardMenuItem.Click += _loadStandardMenuItem_Click;
            // The context-menu items raise the same LoadStandardClicked and LoadUserClicked events
            // that the on* trigger methods raise.
            _loadUserDefinedMenuItem.Click += _loadUserDefinedMenuItem_Click;

            //hookup load resolution tooltip
            _toolTip.SetToolTip(_loadResolutionButton, "Load Resolution");

            // Walks the finished control tree, so it has to run after InitializeComponent; track
            // bars added later get no wheel handler.
            subscribeAllZenrolioTrackBarWheelEventsToHandler(this);
        }

    

        void BtnCancelOnClick(object sender, EventArgs eventArgs)
        {
            onCancelClicked(EventArgs.Empty);
        }

        private void BtnSaveOnClick(object sender, EventArgs eventArgs)
        {
            onSaveClicked(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The slider ranges set here fix the scale factors the sync
        /// handlers use: brightness and saturation 0–2000 and contrast 0–2500 (value ×1000), hue
        /// −180..180 (×1), gamma 0–500 (×100), crop top/bottom 0–1200, crop left/right 0–2048, and
        /// key gains and clip 0–512 (×1).
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Vista.Controls.PropertyPanels.CommonControls.InputConfigControl));
            this.smallImages = new System.Windows.Forms.ImageList(this.components);
            this.largeImages = new System.Windows.Forms.ImageList(this.components);
            this.uiTab1 = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPageLevels = new Janus.Windows.UI.Tab.UITabPage();
            this.udGamma = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.colorLevelsPanel = new System.Windows.Forms.Panel();
            this.udSaturation = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udHue = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udContrast = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udBrightness = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.tbarBrightness = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.tbarSaturation = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.tbarHue = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.tbarContrast = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.lblSatureation = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblContrast = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblHue = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblBrightness = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.tbarGamma = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.lblGamma = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.btnVideoDefaults = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.uiTabPageKeying = new Janus.Windows.UI.Tab.UITabPage();
            this.pnlColorKey = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.udColorKeyGain = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.trkColorKeyGain = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.lblColorGain = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblKeyColor = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblKeyColorIndividual = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblKeyRangeIndividual = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udKeyRedWindow = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udKeyBlueWindow = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udKeyGreenWindow = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udKeyRed = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udKeyBlue = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udKeyGreen = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.bnKeyColor = new Vista.Controls.Generic.ColorPicker();
            this.pnlLumaKey = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.udKeyLumaClip = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udKeyLumaGain = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.trkKeyLumaGain = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.lblKeyLumaGain = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblKeyLumaClip = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.trkKeyLumaClip = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.pnlKeyMode = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.cbKeyMode = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.lblKeyMode = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.uiTabPageCrop = new Janus.Windows.UI.Tab.UITabPage();
            this.udCropTop = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udCropRight = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udCropBottom = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udCropLeft = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.btnResetCrop = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.lblCropBottom = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblCropTop = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblCropLeft = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblCropRight = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.tbarCropTop = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.tbarCropLeft = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.tbarCropRight = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.tbarCropBottom = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this._toolTip = new Telerik.WinControls.RadToolTip(this.components);
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cbStereoMode = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.lblStereoMode = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._bitDepth = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblBitDepth = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._hdr = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblHdr = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._colorRange = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblColorRange = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._chroma = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblChroma = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._colorSpace = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblColorSpace = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._aspectRatio = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblAspectRatio = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._resolution = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblResolution = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblAutoConnector = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.onOffIndicator = new ZenrolioOnOffIndicator();
            this.cbConnector = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.txtName = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.lblConnector = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.saveCancelControl = new Vista.Controls.PropertyPanels.CommonControls.SaveCancelControl();
            this._loadResolutionButton = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this._resolutionContextMenu = new Vista.Controls.ControlBaseClasses.ZenrolioRadContextMenu(this.components);
            this._loadStandardMenuItem = new Telerik.WinControls.UI.RadMenuButtonItem();
            this._loadUserDefinedMenuItem = new Telerik.WinControls.UI.RadMenuButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).BeginInit();
            this.uiTab1.SuspendLayout();
            this.uiTabPageLevels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udGamma)).BeginInit();
            this.colorLevelsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udSaturation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarSaturation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarHue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSatureation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblHue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarGamma)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblGamma)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVideoDefaults)).BeginInit();
            this.uiTabPageKeying.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlColorKey)).BeginInit();
            this.pnlColorKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udColorKeyGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColorKeyGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColorGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyColorIndividual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyRangeIndividual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyRedWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyBlueWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyGreenWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyBlue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyGreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLumaKey)).BeginInit();
            this.pnlLumaKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyLumaClip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyLumaGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkKeyLumaGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyLumaGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyLumaClip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkKeyLumaClip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlKeyMode)).BeginInit();
            this.pnlKeyMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbKeyMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyMode)).BeginInit();
            this.uiTabPageCrop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCropTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResetCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropBottom)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbStereoMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStereoMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bitDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBitDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._hdr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblHdr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._colorRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColorRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chroma)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblChroma)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._colorSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColorSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._aspectRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAspectRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._resolution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblResolution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAutoConnector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbConnector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblConnector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._loadResolutionButton)).BeginInit();
            this.SuspendLayout();
            // 
            // smallImages
            // 
            this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
            this.smallImages.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImages.Images.SetKeyName(0, "accept_16x16.png");
            this.smallImages.Images.SetKeyName(1, "discard_16x16.png");
            this.smallImages.Images.SetKeyName(2, "window_colors.png");
            this.smallImages.Images.SetKeyName(3, "key.png");
            this.smallImages.Images.SetKeyName(4, "element_selection.png");
            // 
            // largeImages
            // 
            this.largeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("largeImages.ImageStream")));
            this.largeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.largeImages.Images.SetKeyName(0, "ok.png");
            this.largeImages.Images.SetKeyName(1, "delete2.png");
            // 
            // uiTab1
            // 
            this.uiTab1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.uiTab1.ImageList = this.smallImages;
            this.uiTab1.Location = new System.Drawing.Point(0, 307);
            this.uiTab1.Name = "uiTab1";
            this.uiTab1.PageBorder = Janus.Windows.UI.Tab.PageBorder.Etched;
            this.uiTab1.Size = new System.Drawing.Size(243, 247);
            this.uiTab1.TabIndex = 11;
            this.uiTab1.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPageLevels,
            this.uiTabPageKeying,
            this.uiTabPageCrop});
            this.uiTab1.TabsStateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.uiTab1.TabsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.uiTab1.TabsStateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.uiTab1.TabsStateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.uiTab1.TabsStateStyles.PressedFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(104)))), ((int)(((byte)(142)))));
            this.uiTab1.TabsStateStyles.PressedFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.uiTab1.TabsStateStyles.SelectedFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.uiTab1.TabsStateStyles.SelectedFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.uiTab1.TabStripFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.uiTab1.TabStripFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.uiTab1.UseThemes = false;
            this.uiTab1.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.VisualStudio2003;
            // 
            // uiTabPageLevels
            // 
            this.uiTabPageLevels.Controls.Add(this.udGamma);
            this.uiTabPageLevels.Controls.Add(this.colorLevelsPanel);
            this.uiTabPageLevels.Controls.Add(this.tbarGamma);
            this.uiTabPageLevels.Controls.Add(this.lblGamma);
            this.uiTabPageLevels.Controls.Add(this.btnVideoDefaults);
            this.uiTabPageLevels.ImageIndex = 2;
            this.uiTabPageLevels.Location = new System.Drawing.Point(0, 26);
            this.uiTabPageLevels.Name = "uiTabPageLevels";
            this.uiTabPageLevels.Size = new System.Drawing.Size(243, 221);
            this.uiTabPageLevels.TabStop = true;
            this.uiTabPageLevels.Text = "Levels";
            // 
            // udGamma
            // 
            this.udGamma.AutoSize = false;
            this.udGamma.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udGamma.DecimalPlaces = 2;
            this.udGamma.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udGamma.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udGamma.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.udGamma.Location = new System.Drawing.Point(80, 29);
            this.udGamma.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udGamma.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udGamma.MinimumSize = new System.Drawing.Size(0, 24);
            this.udGamma.Name = "udGamma";
            this.udGamma.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udGamma.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udGamma.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udGamma.RootElement.UseDefaultDisabledPaint = false;
            this.udGamma.Size = new System.Drawing.Size(154, 24);
            this.udGamma.TabIndex = 1;
            this.udGamma.TabStop = false;
            this.udGamma.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udGamma.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udGamma.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udGamma.ThemeName = "CustomDarkTheme";
            this.udGamma.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udGamma.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // colorLevelsPanel
            // 
            this.colorLevelsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colorLevelsPanel.Controls.Add(this.udSaturation);
            this.colorLevelsPanel.Controls.Add(this.udHue);
            this.colorLevelsPanel.Controls.Add(this.udContrast);
            this.colorLevelsPanel.Controls.Add(this.udBrightness);
            this.colorLevelsPanel.Controls.Add(this.tbarBrightness);
            this.colorLevelsPanel.Controls.Add(this.tbarSaturation);
            this.colorLevelsPanel.Controls.Add(this.tbarHue);
            this.colorLevelsPanel.Controls.Add(this.tbarContrast);
            this.colorLevelsPanel.Controls.Add(this.lblSatureation);
            this.colorLevelsPanel.Controls.Add(this.lblContrast);
            this.colorLevelsPanel.Controls.Add(this.lblHue);
            this.colorLevelsPanel.Controls.Add(this.lblBrightness);
            this.colorLevelsPanel.Location = new System.Drawing.Point(0, 65);
            this.colorLevelsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.colorLevelsPanel.Name = "colorLevelsPanel";
            this.colorLevelsPanel.Size = new System.Drawing.Size(240, 153);
            this.colorLevelsPanel.TabIndex = 3;
            // 
            // udSaturation
            // 
            this.udSaturation.AutoSize = false;
            this.udSaturation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udSaturation.DecimalPlaces = 3;
            this.udSaturation.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udSaturation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udSaturation.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udSaturation.Location = new System.Drawing.Point(80, 109);
            this.udSaturation.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.udSaturation.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udSaturation.MinimumSize = new System.Drawing.Size(0, 24);
            this.udSaturation.Name = "udSaturation";
            this.udSaturation.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSaturation.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udSaturation.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udSaturation.RootElement.UseDefaultDisabledPaint = false;
            this.udSaturation.Size = new System.Drawing.Size(154, 24);
            this.udSaturation.TabIndex = 7;
            this.udSaturation.TabStop = false;
            this.udSaturation.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udSaturation.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udSaturation.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udSaturation.ThemeName = "CustomDarkTheme";
            this.udSaturation.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSaturation.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // udHue
            // 
            this.udHue.AutoSize = false;
            this.udHue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udHue.DecimalPlaces = 3;
            this.udHue.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udHue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udHue.Location = new System.Drawing.Point(80, 73);
            this.udHue.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.udHue.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udHue.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.udHue.MinimumSize = new System.Drawing.Size(0, 24);
            this.udHue.Name = "udHue";
            this.udHue.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udHue.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udHue.RootElement.UseDefaultDisabledPaint = false;
            this.udHue.Size = new System.Drawing.Size(154, 24);
            this.udHue.TabIndex = 5;
            this.udHue.TabStop = false;
            this.udHue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udHue.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udHue.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udHue.ThemeName = "CustomDarkTheme";
            this.udHue.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // udContrast
            // 
            this.udContrast.AutoSize = false;
            this.udContrast.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udContrast.DecimalPlaces = 3;
            this.udContrast.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udContrast.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udContrast.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udContrast.Location = new System.Drawing.Point(80, 38);
            this.udContrast.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            65536});
            this.udContrast.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udContrast.MinimumSize = new System.Drawing.Size(0, 24);
            this.udContrast.Name = "udContrast";
            this.udContrast.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udContrast.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udContrast.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udContrast.RootElement.UseDefaultDisabledPaint = false;
            this.udContrast.Size = new System.Drawing.Size(154, 24);
            this.udContrast.TabIndex = 3;
            this.udContrast.TabStop = false;
            this.udContrast.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udContrast.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udContrast.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udContrast.ThemeName = "CustomDarkTheme";
            this.udContrast.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udContrast.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // udBrightness
            // 
            this.udBrightness.AutoSize = false;
            this.udBrightness.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udBrightness.DecimalPlaces = 3;
            this.udBrightness.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udBrightness.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udBrightness.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udBrightness.Location = new System.Drawing.Point(80, 1);
            this.udBrightness.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.udBrightness.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udBrightness.MinimumSize = new System.Drawing.Size(0, 24);
            this.udBrightness.Name = "udBrightness";
            this.udBrightness.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udBrightness.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udBrightness.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udBrightness.RootElement.UseDefaultDisabledPaint = false;
            this.udBrightness.Size = new System.Drawing.Size(154, 24);
            this.udBrightness.TabIndex = 1;
            this.udBrightness.TabStop = false;
            this.udBrightness.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udBrightness.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udBrightness.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udBrightness.ThemeName = "CustomDarkTheme";
            this.udBrightness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udBrightness.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // tbarBrightness
            // 
            this.tbarBrightness.AutoSize = false;
            this.tbarBrightness.Location = new System.Drawing.Point(27, 24);
            this.tbarBrightness.Maximum = 2000;
            this.tbarBrightness.Name = "tbarBrightness";
            this.tbarBrightness.Size = new System.Drawing.Size(213, 16);
            this.tbarBrightness.TabIndex = 2;
            this.tbarBrightness.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarBrightness.Value = 1000;
            this.tbarBrightness.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.tbarBrightness.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.tbarBrightness.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // tbarSaturation
            // 
            this.tbarSaturation.AutoSize = false;
            this.tbarSaturation.Location = new System.Drawing.Point(27, 133);
            this.tbarSaturation.Maximum = 2000;
            this.tbarSaturation.Name = "tbarSaturation";
            this.tbarSaturation.Size = new System.Drawing.Size(213, 16);
            this.tbarSaturation.TabIndex = 8;
            this.tbarSaturation.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarSaturation.Value = 1000;
            this.tbarSaturation.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.tbarSaturation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.tbarSaturation.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // tbarHue
            // 
            this.tbarHue.AutoSize = false;
            this.tbarHue.Location = new System.Drawing.Point(27, 95);
            this.tbarHue.Maximum = 180;
            this.tbarHue.Minimum = -180;
            this.tbarHue.Name = "tbarHue";
            this.tbarHue.Size = new System.Drawing.Size(213, 16);
            this.tbarHue.TabIndex = 6;
            this.tbarHue.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarHue.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.tbarHue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.tbarHue.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // tbarContrast
            // 
            this.tbarContrast.AutoSize = false;
            this.tbarContrast.Location = new System.Drawing.Point(27, 60);
            this.tbarContrast.Maximum = 2500;
            this.tbarContrast.Name = "tbarContrast";
            this.tbarContrast.Size = new System.Drawing.Size(213, 16);
            this.tbarContrast.TabIndex = 4;
            this.tbarContrast.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarContrast.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.tbarContrast.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.tbarContrast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // lblSatureation
            // 
            this.lblSatureation.AutoSize = false;
            this.lblSatureation.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblSatureation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblSatureation.Location = new System.Drawing.Point(6, 109);
            this.lblSatureation.Name = "lblSatureation";
            this.lblSatureation.RootElement.UseDefaultDisabledPaint = false;
            this.lblSatureation.Size = new System.Drawing.Size(66, 22);
            this.lblSatureation.TabIndex = 22;
            this.lblSatureation.Text = "Saturation";
            this.lblSatureation.ThemeName = "CustomDarkTheme";
            // 
            // lblContrast
            // 
            this.lblContrast.AutoSize = false;
            this.lblContrast.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblContrast.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblContrast.Location = new System.Drawing.Point(6, 38);
            this.lblContrast.Name = "lblContrast";
            this.lblContrast.RootElement.UseDefaultDisabledPaint = false;
            this.lblContrast.Size = new System.Drawing.Size(55, 22);
            this.lblContrast.TabIndex = 24;
            this.lblContrast.Text = "Contrast";
            this.lblContrast.ThemeName = "CustomDarkTheme";
            // 
            // lblHue
            // 
            this.lblHue.AutoSize = false;
            this.lblHue.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblHue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblHue.Location = new System.Drawing.Point(9, 73);
            this.lblHue.Name = "lblHue";
            this.lblHue.RootElement.UseDefaultDisabledPaint = false;
            this.lblHue.Size = new System.Drawing.Size(48, 22);
            this.lblHue.TabIndex = 21;
            this.lblHue.Text = "Hue";
            this.lblHue.ThemeName = "CustomDarkTheme";
            // 
            // lblBrightness
            // 
            this.lblBrightness.AutoSize = false;
            this.lblBrightness.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblBrightness.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblBrightness.Location = new System.Drawing.Point(6, 1);
            this.lblBrightness.Name = "lblBrightness";
            this.lblBrightness.RootElement.UseDefaultDisabledPaint = false;
            this.lblBrightness.Size = new System.Drawing.Size(67, 22);
            this.lblBrightness.TabIndex = 23;
            this.lblBrightness.Text = "Brightness";
            this.lblBrightness.ThemeName = "CustomDarkTheme";
            // 
            // tbarGamma
            // 
            this.tbarGamma.AutoSize = false;
            this.tbarGamma.Location = new System.Drawing.Point(27, 52);
            this.tbarGamma.Maximum = 500;
            this.tbarGamma.Name = "tbarGamma";
            this.tbarGamma.Size = new System.Drawing.Size(213, 16);
            this.tbarGamma.TabIndex = 2;
            this.tbarGamma.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarGamma.Value = 100;
            this.tbarGamma.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.tbarGamma.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.tbarGamma.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // lblGamma
            // 
            this.lblGamma.AutoSize = false;
            this.lblGamma.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblGamma.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblGamma.Location = new System.Drawing.Point(6, 29);
            this.lblGamma.Name = "lblGamma";
            this.lblGamma.RootElement.UseDefaultDisabledPaint = false;
            this.lblGamma.Size = new System.Drawing.Size(51, 22);
            this.lblGamma.TabIndex = 22;
            this.lblGamma.Text = "Gamma";
            this.lblGamma.ThemeName = "CustomDarkTheme";
            // 
            // btnVideoDefaults
            // 
            this.btnVideoDefaults.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnVideoDefaults.Location = new System.Drawing.Point(158, 4);
            this.btnVideoDefaults.Name = "btnVideoDefaults";
            this.btnVideoDefaults.RootElement.UseDefaultDisabledPaint = false;
            this.btnVideoDefaults.Size = new System.Drawing.Size(76, 23);
            this.btnVideoDefaults.TabIndex = 0;
            this.btnVideoDefaults.Text = "Defaults";
            this.btnVideoDefaults.ThemeName = "CustomDarkTheme";
            this.btnVideoDefaults.Click += new System.EventHandler(this.btnVideoDefaults_Click);
            // 
            // uiTabPageKeying
            // 
            this.uiTabPageKeying.Controls.Add(this.pnlColorKey);
            this.uiTabPageKeying.Controls.Add(this.pnlLumaKey);
            this.uiTabPageKeying.Controls.Add(this.pnlKeyMode);
            this.uiTabPageKeying.ImageIndex = 3;
            this.uiTabPageKeying.Location = new System.Drawing.Point(0, 26);
            this.uiTabPageKeying.Name = "uiTabPageKeying";
            this.uiTabPageKeying.Size = new System.Drawing.Size(243, 218);
            this.uiTabPageKeying.TabStop = true;
            this.uiTabPageKeying.Text = "Keying";
            // 
            // pnlColorKey
            // 
            this.pnlColorKey.Controls.Add(this.udColorKeyGain);
            this.pnlColorKey.Controls.Add(this.trkColorKeyGain);
            this.pnlColorKey.Controls.Add(this.lblColorGain);
            this.pnlColorKey.Controls.Add(this.lblKeyColor);
            this.pnlColorKey.Controls.Add(this.lblKeyColorIndividual);
            this.pnlColorKey.Controls.Add(this.lblKeyRangeIndividual);
            this.pnlColorKey.Controls.Add(this.udKeyRedWindow);
            this.pnlColorKey.Controls.Add(this.udKeyBlueWindow);
            this.pnlColorKey.Controls.Add(this.udKeyGreenWindow);
            this.pnlColorKey.Controls.Add(this.udKeyRed);
            this.pnlColorKey.Controls.Add(this.udKeyBlue);
            this.pnlColorKey.Controls.Add(this.udKeyGreen);
            this.pnlColorKey.Controls.Add(this.bnKeyColor);
            this.pnlColorKey.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlColorKey.Location = new System.Drawing.Point(0, 34);
            this.pnlColorKey.Name = "pnlColorKey";
            this.pnlColorKey.RootElement.UseDefaultDisabledPaint = false;
            this.pnlColorKey.Size = new System.Drawing.Size(240, 154);
            this.pnlColorKey.TabIndex = 13;
            this.pnlColorKey.ThemeName = "CustomDarkTheme";
            // 
            // udColorKeyGain
            // 
            this.udColorKeyGain.AutoSize = false;
            this.udColorKeyGain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udColorKeyGain.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udColorKeyGain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udColorKeyGain.Location = new System.Drawing.Point(76, 98);
            this.udColorKeyGain.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.udColorKeyGain.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udColorKeyGain.MinimumSize = new System.Drawing.Size(0, 24);
            this.udColorKeyGain.Name = "udColorKeyGain";
            this.udColorKeyGain.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udColorKeyGain.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udColorKeyGain.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udColorKeyGain.RootElement.UseDefaultDisabledPaint = false;
            this.udColorKeyGain.Size = new System.Drawing.Size(158, 24);
            this.udColorKeyGain.TabIndex = 7;
            this.udColorKeyGain.TabStop = false;
            this.udColorKeyGain.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udColorKeyGain.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udColorKeyGain.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udColorKeyGain.ThemeName = "CustomDarkTheme";
            this.udColorKeyGain.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udColorKeyGain.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // trkColorKeyGain
            // 
            this.trkColorKeyGain.AutoSize = false;
            this.trkColorKeyGain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.trkColorKeyGain.Location = new System.Drawing.Point(8, 126);
            this.trkColorKeyGain.Maximum = 512;
            this.trkColorKeyGain.Name = "trkColorKeyGain";
            this.trkColorKeyGain.Size = new System.Drawing.Size(229, 15);
            this.trkColorKeyGain.TabIndex = 8;
            this.trkColorKeyGain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkColorKeyGain.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.trkColorKeyGain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkColorKeyGain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // lblColorGain
            // 
            this.lblColorGain.AutoSize = false;
            this.lblColorGain.BackColor = System.Drawing.Color.Transparent;
            this.lblColorGain.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblColorGain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblColorGain.Location = new System.Drawing.Point(6, 105);
            this.lblColorGain.Name = "lblColorGain";
            this.lblColorGain.RootElement.UseDefaultDisabledPaint = false;
            this.lblColorGain.Size = new System.Drawing.Size(65, 22);
            this.lblColorGain.TabIndex = 0;
            this.lblColorGain.Text = "Color Gain";
            this.lblColorGain.ThemeName = "CustomDarkTheme";
            // 
            // lblKeyColor
            // 
            this.lblKeyColor.AutoSize = false;
            this.lblKeyColor.BackColor = System.Drawing.Color.Transparent;
            this.lblKeyColor.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblKeyColor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblKeyColor.Location = new System.Drawing.Point(6, 9);
            this.lblKeyColor.Name = "lblKeyColor";
            this.lblKeyColor.RootElement.UseDefaultDisabledPaint = false;
            this.lblKeyColor.Size = new System.Drawing.Size(60, 22);
            this.lblKeyColor.TabIndex = 0;
            this.lblKeyColor.Text = "Key Color";
            this.lblKeyColor.ThemeName = "CustomDarkTheme";
            // 
            // lblKeyColorIndividual
            // 
            this.lblKeyColorIndividual.AutoSize = false;
            this.lblKeyColorIndividual.BackColor = System.Drawing.Color.Transparent;
            this.lblKeyColorIndividual.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblKeyColorIndividual.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblKeyColorIndividual.Location = new System.Drawing.Point(6, 40);
            this.lblKeyColorIndividual.Name = "lblKeyColorIndividual";
            this.lblKeyColorIndividual.RootElement.UseDefaultDisabledPaint = false;
            this.lblKeyColorIndividual.Size = new System.Drawing.Size(37, 22);
            this.lblKeyColorIndividual.TabIndex = 0;
            this.lblKeyColorIndividual.Text = "Color";
            this.lblKeyColorIndividual.ThemeName = "CustomDarkTheme";
            // 
            // lblKeyRangeIndividual
            // 
            this.lblKeyRangeIndividual.AutoSize = false;
            this.lblKeyRangeIndividual.BackColor = System.Drawing.Color.Transparent;
            this.lblKeyRangeIndividual.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblKeyRangeIndividual.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblKeyRangeIndividual.Location = new System.Drawing.Point(6, 65);
            this.lblKeyRangeIndividual.Name = "lblKeyRangeIndividual";
            this.lblKeyRangeIndividual.RootElement.UseDefaultDisabledPaint = false;
            this.lblKeyRangeIndividual.Size = new System.Drawing.Size(43, 22);
            this.lblKeyRangeIndividual.TabIndex = 0;
            this.lblKeyRangeIndividual.Text = "Range";
            this.lblKeyRangeIndividual.ThemeName = "CustomDarkTheme";
            // 
            // udKeyRedWindow
            // 
            this.udKeyRedWindow.AutoSize = false;
            this.udKeyRedWindow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyRedWindow.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyRedWindow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyRedWindow.Location = new System.Drawing.Point(76, 65);
            this.udKeyRedWindow.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyRedWindow.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyRedWindow.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyRedWindow.Name = "udKeyRedWindow";
            this.udKeyRedWindow.NullableValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyRedWindow.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyRedWindow.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyRedWindow.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyRedWindow.Size = new System.Drawing.Size(44, 24);
            this.udKeyRedWindow.TabIndex = 4;
            this.udKeyRedWindow.TabStop = false;
            this.udKeyRedWindow.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyRedWindow.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyRedWindow.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyRedWindow.ThemeName = "CustomDarkTheme";
            this.udKeyRedWindow.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyRedWindow.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // udKeyBlueWindow
            // 
            this.udKeyBlueWindow.AutoSize = false;
            this.udKeyBlueWindow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyBlueWindow.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyBlueWindow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyBlueWindow.Location = new System.Drawing.Point(190, 65);
            this.udKeyBlueWindow.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyBlueWindow.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyBlueWindow.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyBlueWindow.Name = "udKeyBlueWindow";
            this.udKeyBlueWindow.NullableValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyBlueWindow.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyBlueWindow.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyBlueWindow.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyBlueWindow.Size = new System.Drawing.Size(44, 24);
            this.udKeyBlueWindow.TabIndex = 6;
            this.udKeyBlueWindow.TabStop = false;
            this.udKeyBlueWindow.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyBlueWindow.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyBlueWindow.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyBlueWindow.ThemeName = "CustomDarkTheme";
            this.udKeyBlueWindow.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyBlueWindow.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // udKeyGreenWindow
            // 
            this.udKeyGreenWindow.AutoSize = false;
            this.udKeyGreenWindow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyGreenWindow.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyGreenWindow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyGreenWindow.Location = new System.Drawing.Point(133, 65);
            this.udKeyGreenWindow.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyGreenWindow.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyGreenWindow.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyGreenWindow.Name = "udKeyGreenWindow";
            this.udKeyGreenWindow.NullableValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyGreenWindow.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyGreenWindow.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyGreenWindow.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyGreenWindow.Size = new System.Drawing.Size(44, 24);
            this.udKeyGreenWindow.TabIndex = 5;
            this.udKeyGreenWindow.TabStop = false;
            this.udKeyGreenWindow.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyGreenWindow.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyGreenWindow.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyGreenWindow.ThemeName = "CustomDarkTheme";
            this.udKeyGreenWindow.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyGreenWindow.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // udKeyRed
            // 
            this.udKeyRed.AutoSize = false;
            this.udKeyRed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyRed.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyRed.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyRed.Location = new System.Drawing.Point(76, 40);
            this.udKeyRed.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyRed.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyRed.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyRed.Name = "udKeyRed";
            this.udKeyRed.NullableValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyRed.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyRed.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyRed.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyRed.Size = new System.Drawing.Size(44, 24);
            this.udKeyRed.TabIndex = 1;
            this.udKeyRed.TabStop = false;
            this.udKeyRed.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyRed.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyRed.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyRed.ThemeName = "CustomDarkTheme";
            this.udKeyRed.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyRed.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // udKeyBlue
            // 
            this.udKeyBlue.AutoSize = false;
            this.udKeyBlue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyBlue.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyBlue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyBlue.Location = new System.Drawing.Point(190, 40);
            this.udKeyBlue.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyBlue.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyBlue.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyBlue.Name = "udKeyBlue";
            this.udKeyBlue.NullableValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyBlue.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyBlue.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyBlue.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyBlue.Size = new System.Drawing.Size(44, 24);
            this.udKeyBlue.TabIndex = 3;
            this.udKeyBlue.TabStop = false;
            this.udKeyBlue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyBlue.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyBlue.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyBlue.ThemeName = "CustomDarkTheme";
            this.udKeyBlue.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyBlue.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // udKeyGreen
            // 
            this.udKeyGreen.AutoSize = false;
            this.udKeyGreen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyGreen.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyGreen.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyGreen.Location = new System.Drawing.Point(133, 40);
            this.udKeyGreen.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyGreen.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyGreen.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyGreen.Name = "udKeyGreen";
            this.udKeyGreen.NullableValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyGreen.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyGreen.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyGreen.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyGreen.Size = new System.Drawing.Size(44, 24);
            this.udKeyGreen.TabIndex = 2;
            this.udKeyGreen.TabStop = false;
            this.udKeyGreen.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyGreen.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyGreen.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyGreen.ThemeName = "CustomDarkTheme";
            this.udKeyGreen.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udKeyGreen.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // bnKeyColor
            // 
            this.bnKeyColor.Location = new System.Drawing.Point(71, 6);
            this.bnKeyColor.Name = "bnKeyColor";
            this.bnKeyColor.SelectedColor = System.Drawing.Color.Empty;
            this.bnKeyColor.Size = new System.Drawing.Size(163, 24);
            this.bnKeyColor.TabIndex = 0;
            this.bnKeyColor.ColorChanged += new System.EventHandler(this.edit_Complete);
            this.bnKeyColor.Click += new System.EventHandler(this.bnKeyColor_MoreColorsButtonClick);
            // 
            // pnlLumaKey
            // 
            this.pnlLumaKey.Controls.Add(this.udKeyLumaClip);
            this.pnlLumaKey.Controls.Add(this.udKeyLumaGain);
            this.pnlLumaKey.Controls.Add(this.trkKeyLumaGain);
            this.pnlLumaKey.Controls.Add(this.lblKeyLumaGain);
            this.pnlLumaKey.Controls.Add(this.lblKeyLumaClip);
            this.pnlLumaKey.Controls.Add(this.trkKeyLumaClip);
            this.pnlLumaKey.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlLumaKey.Location = new System.Drawing.Point(0, 39);
            this.pnlLumaKey.Name = "pnlLumaKey";
            this.pnlLumaKey.RootElement.UseDefaultDisabledPaint = false;
            this.pnlLumaKey.Size = new System.Drawing.Size(245, 109);
            this.pnlLumaKey.TabIndex = 26;
            this.pnlLumaKey.ThemeName = "CustomDarkTheme";
            // 
            // udKeyLumaClip
            // 
            this.udKeyLumaClip.AutoSize = false;
            this.udKeyLumaClip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyLumaClip.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyLumaClip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyLumaClip.Location = new System.Drawing.Point(80, 0);
            this.udKeyLumaClip.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.udKeyLumaClip.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyLumaClip.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyLumaClip.Name = "udKeyLumaClip";
            this.udKeyLumaClip.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udKeyLumaClip.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyLumaClip.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyLumaClip.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyLumaClip.Size = new System.Drawing.Size(154, 24);
            this.udKeyLumaClip.TabIndex = 1;
            this.udKeyLumaClip.TabStop = false;
            this.udKeyLumaClip.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyLumaClip.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyLumaClip.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyLumaClip.ThemeName = "CustomDarkTheme";
            this.udKeyLumaClip.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udKeyLumaClip.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // udKeyLumaGain
            // 
            this.udKeyLumaGain.AutoSize = false;
            this.udKeyLumaGain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udKeyLumaGain.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udKeyLumaGain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyLumaGain.Location = new System.Drawing.Point(80, 60);
            this.udKeyLumaGain.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.udKeyLumaGain.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udKeyLumaGain.MinimumSize = new System.Drawing.Size(0, 24);
            this.udKeyLumaGain.Name = "udKeyLumaGain";
            this.udKeyLumaGain.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udKeyLumaGain.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udKeyLumaGain.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udKeyLumaGain.RootElement.UseDefaultDisabledPaint = false;
            this.udKeyLumaGain.Size = new System.Drawing.Size(154, 24);
            this.udKeyLumaGain.TabIndex = 1;
            this.udKeyLumaGain.TabStop = false;
            this.udKeyLumaGain.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udKeyLumaGain.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udKeyLumaGain.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udKeyLumaGain.ThemeName = "CustomDarkTheme";
            this.udKeyLumaGain.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udKeyLumaGain.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // trkKeyLumaGain
            // 
            this.trkKeyLumaGain.AutoSize = false;
            this.trkKeyLumaGain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.trkKeyLumaGain.Location = new System.Drawing.Point(5, 85);
            this.trkKeyLumaGain.Maximum = 512;
            this.trkKeyLumaGain.Name = "trkKeyLumaGain";
            this.trkKeyLumaGain.Size = new System.Drawing.Size(235, 15);
            this.trkKeyLumaGain.TabIndex = 4;
            this.trkKeyLumaGain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkKeyLumaGain.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.trkKeyLumaGain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkKeyLumaGain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // lblKeyLumaGain
            // 
            this.lblKeyLumaGain.AutoSize = false;
            this.lblKeyLumaGain.BackColor = System.Drawing.Color.Transparent;
            this.lblKeyLumaGain.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblKeyLumaGain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblKeyLumaGain.Location = new System.Drawing.Point(6, 65);
            this.lblKeyLumaGain.Name = "lblKeyLumaGain";
            this.lblKeyLumaGain.RootElement.UseDefaultDisabledPaint = false;
            this.lblKeyLumaGain.Size = new System.Drawing.Size(67, 22);
            this.lblKeyLumaGain.TabIndex = 0;
            this.lblKeyLumaGain.Text = "Luma Gain";
            this.lblKeyLumaGain.ThemeName = "CustomDarkTheme";
            // 
            // lblKeyLumaClip
            // 
            this.lblKeyLumaClip.AutoSize = false;
            this.lblKeyLumaClip.BackColor = System.Drawing.Color.Transparent;
            this.lblKeyLumaClip.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblKeyLumaClip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblKeyLumaClip.Location = new System.Drawing.Point(6, 5);
            this.lblKeyLumaClip.Name = "lblKeyLumaClip";
            this.lblKeyLumaClip.RootElement.UseDefaultDisabledPaint = false;
            this.lblKeyLumaClip.Size = new System.Drawing.Size(63, 19);
            this.lblKeyLumaClip.TabIndex = 0;
            this.lblKeyLumaClip.Text = "Luma Clip";
            this.lblKeyLumaClip.ThemeName = "CustomDarkTheme";
            // 
            // trkKeyLumaClip
            // 
            this.trkKeyLumaClip.AutoSize = false;
            this.trkKeyLumaClip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.trkKeyLumaClip.Location = new System.Drawing.Point(5, 27);
            this.trkKeyLumaClip.Maximum = 512;
            this.trkKeyLumaClip.Name = "trkKeyLumaClip";
            this.trkKeyLumaClip.Size = new System.Drawing.Size(235, 15);
            this.trkKeyLumaClip.TabIndex = 2;
            this.trkKeyLumaClip.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkKeyLumaClip.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            this.trkKeyLumaClip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkKeyLumaClip.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // pnlKeyMode
            // 
            this.pnlKeyMode.Controls.Add(this.cbKeyMode);
            this.pnlKeyMode.Controls.Add(this.lblKeyMode);
            this.pnlKeyMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlKeyMode.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlKeyMode.Location = new System.Drawing.Point(0, 0);
            this.pnlKeyMode.Name = "pnlKeyMode";
            this.pnlKeyMode.RootElement.UseDefaultDisabledPaint = false;
            this.pnlKeyMode.Size = new System.Drawing.Size(243, 33);
            this.pnlKeyMode.TabIndex = 27;
            this.pnlKeyMode.ThemeName = "CustomDarkTheme";
            // 
            // cbKeyMode
            // 
            this.cbKeyMode.AutoSize = false;
            this.cbKeyMode.DropDownAnimationEnabled = false;
            this.cbKeyMode.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbKeyMode.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbKeyMode.Location = new System.Drawing.Point(71, 10);
            this.cbKeyMode.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbKeyMode.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbKeyMode.Name = "cbKeyMode";
            this.cbKeyMode.RootElement.UseDefaultDisabledPaint = false;
            this.cbKeyMode.Size = new System.Drawing.Size(163, 23);
            this.cbKeyMode.TabIndex = 0;
            this.cbKeyMode.ThemeName = "CustomDarkTheme";
            this.cbKeyMode.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.keyType_Changed);
            // 
            // lblKeyMode
            // 
            this.lblKeyMode.AutoSize = false;
            this.lblKeyMode.BackColor = System.Drawing.Color.Transparent;
            this.lblKeyMode.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblKeyMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblKeyMode.Location = new System.Drawing.Point(6, 11);
            this.lblKeyMode.Name = "lblKeyMode";
            this.lblKeyMode.RootElement.UseDefaultDisabledPaint = false;
            this.lblKeyMode.Size = new System.Drawing.Size(58, 22);
            this.lblKeyMode.TabIndex = 0;
            this.lblKeyMode.Text = "Key Mode";
            this.lblKeyMode.ThemeName = "CustomDarkTheme";
            // 
            // uiTabPageCrop
            // 
            this.uiTabPageCrop.Controls.Add(this.udCropTop);
            this.uiTabPageCrop.Controls.Add(this.udCropRight);
            this.uiTabPageCrop.Controls.Add(this.udCropBottom);
            this.uiTabPageCrop.Controls.Add(this.udCropLeft);
            this.uiTabPageCrop.Controls.Add(this.btnResetCrop);
            this.uiTabPageCrop.Controls.Add(this.lblCropBottom);
            this.uiTabPageCrop.Controls.Add(this.lblCropTop);
            this.uiTabPageCrop.Controls.Add(this.lblCropLeft);
            this.uiTabPageCrop.Controls.Add(this.lblCropRight);
            this.uiTabPageCrop.Controls.Add(this.tbarCropTop);
            this.uiTabPageCrop.Controls.Add(this.tbarCropLeft);
            this.uiTabPageCrop.Controls.Add(this.tbarCropRight);
            this.uiTabPageCrop.Controls.Add(this.tbarCropBottom);
            this.uiTabPageCrop.ImageIndex = 4;
            this.uiTabPageCrop.Location = new System.Drawing.Point(0, 26);
            this.uiTabPageCrop.Name = "uiTabPageCrop";
            this.uiTabPageCrop.Size = new System.Drawing.Size(243, 218);
            this.uiTabPageCrop.TabStop = true;
            this.uiTabPageCrop.Text = "Crop";
            // 
            // udCropTop
            // 
            this.udCropTop.AutoSize = false;
            this.udCropTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCropTop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropTop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropTop.Location = new System.Drawing.Point(80, 30);
            this.udCropTop.Maximum = new decimal(new int[] {
            1200,
            0,
            0,
            0});
            this.udCropTop.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udCropTop.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropTop.Name = "udCropTop";
            this.udCropTop.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropTop.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udCropTop.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropTop.RootElement.UseDefaultDisabledPaint = false;
            this.udCropTop.Size = new System.Drawing.Size(154, 24);
            this.udCropTop.TabIndex = 1;
            this.udCropTop.TabStop = false;
            this.udCropTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropTop.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udCropTop.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropTop.ThemeName = "CustomDarkTheme";
            this.udCropTop.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropTop.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // udCropRight
            // 
            this.udCropRight.AutoSize = false;
            this.udCropRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCropRight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropRight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropRight.Location = new System.Drawing.Point(80, 147);
            this.udCropRight.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.udCropRight.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udCropRight.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropRight.Name = "udCropRight";
            this.udCropRight.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropRight.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udCropRight.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropRight.RootElement.UseDefaultDisabledPaint = false;
            this.udCropRight.Size = new System.Drawing.Size(154, 24);
            this.udCropRight.TabIndex = 7;
            this.udCropRight.TabStop = false;
            this.udCropRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropRight.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udCropRight.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropRight.ThemeName = "CustomDarkTheme";
            this.udCropRight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropRight.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // udCropBottom
            // 
            this.udCropBottom.AutoSize = false;
            this.udCropBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCropBottom.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropBottom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropBottom.Location = new System.Drawing.Point(80, 106);
            this.udCropBottom.Maximum = new decimal(new int[] {
            1200,
            0,
            0,
            0});
            this.udCropBottom.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udCropBottom.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropBottom.Name = "udCropBottom";
            this.udCropBottom.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropBottom.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udCropBottom.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropBottom.RootElement.UseDefaultDisabledPaint = false;
            this.udCropBottom.Size = new System.Drawing.Size(154, 24);
            this.udCropBottom.TabIndex = 5;
            this.udCropBottom.TabStop = false;
            this.udCropBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropBottom.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udCropBottom.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropBottom.ThemeName = "CustomDarkTheme";
            this.udCropBottom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropBottom.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // udCropLeft
            // 
            this.udCropLeft.AutoSize = false;
            this.udCropLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCropLeft.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCropLeft.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropLeft.Location = new System.Drawing.Point(80, 67);
            this.udCropLeft.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.udCropLeft.MaximumSize = new System.Drawing.Size(1000, 21);
            this.udCropLeft.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCropLeft.Name = "udCropLeft";
            this.udCropLeft.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropLeft.RootElement.MaxSize = new System.Drawing.Size(1000, 21);
            this.udCropLeft.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCropLeft.RootElement.UseDefaultDisabledPaint = false;
            this.udCropLeft.Size = new System.Drawing.Size(154, 24);
            this.udCropLeft.TabIndex = 3;
            this.udCropLeft.TabStop = false;
            this.udCropLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCropLeft.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            ((Telerik.WinControls.RadItem)(this.udCropLeft.GetChildAt(0).GetChildAt(1).GetChildAt(0).GetChildAt(0).GetChildAt(1).GetChildAt(0))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCropLeft.ThemeName = "CustomDarkTheme";
            this.udCropLeft.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCropLeft.ValueChanged += new System.EventHandler(this.videoUpDown_Changed);
            // 
            // btnResetCrop
            // 
            this.btnResetCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnResetCrop.Location = new System.Drawing.Point(159, 4);
            this.btnResetCrop.Name = "btnResetCrop";
            this.btnResetCrop.RootElement.UseDefaultDisabledPaint = false;
            this.btnResetCrop.Size = new System.Drawing.Size(75, 23);
            this.btnResetCrop.TabIndex = 0;
            this.btnResetCrop.Text = "Reset All";
            this.btnResetCrop.ThemeName = "CustomDarkTheme";
            this.btnResetCrop.Click += new System.EventHandler(this.btnResetCrop_Click);
            // 
            // lblCropBottom
            // 
            this.lblCropBottom.AutoSize = false;
            this.lblCropBottom.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblCropBottom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblCropBottom.Location = new System.Drawing.Point(6, 111);
            this.lblCropBottom.Name = "lblCropBottom";
            this.lblCropBottom.RootElement.UseDefaultDisabledPaint = false;
            this.lblCropBottom.Size = new System.Drawing.Size(49, 22);
            this.lblCropBottom.TabIndex = 38;
            this.lblCropBottom.Text = "Bottom";
            this.lblCropBottom.ThemeName = "CustomDarkTheme";
            // 
            // lblCropTop
            // 
            this.lblCropTop.AutoSize = false;
            this.lblCropTop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblCropTop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblCropTop.Location = new System.Drawing.Point(6, 35);
            this.lblCropTop.Name = "lblCropTop";
            this.lblCropTop.RootElement.UseDefaultDisabledPaint = false;
            this.lblCropTop.Size = new System.Drawing.Size(31, 22);
            this.lblCropTop.TabIndex = 41;
            this.lblCropTop.Text = "Top";
            this.lblCropTop.ThemeName = "CustomDarkTheme";
            // 
            // lblCropLeft
            // 
            this.lblCropLeft.AutoSize = false;
            this.lblCropLeft.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblCropLeft.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblCropLeft.Location = new System.Drawing.Point(6, 73);
            this.lblCropLeft.Name = "lblCropLeft";
            this.lblCropLeft.RootElement.UseDefaultDisabledPaint = false;
            this.lblCropLeft.Size = new System.Drawing.Size(29, 22);
            this.lblCropLeft.TabIndex = 42;
            this.lblCropLeft.Text = "Left";
            this.lblCropLeft.ThemeName = "CustomDarkTheme";
            // 
            // lblCropRight
            // 
            this.lblCropRight.AutoSize = false;
            this.lblCropRight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblCropRight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblCropRight.Location = new System.Drawing.Point(6, 150);
            this.lblCropRight.Name = "lblCropRight";
            this.lblCropRight.RootElement.UseDefaultDisabledPaint = false;
            this.lblCropRight.Size = new System.Drawing.Size(37, 22);
            this.lblCropRight.TabIndex = 40;
            this.lblCropRight.Text = "Right";
            this.lblCropRight.ThemeName = "CustomDarkTheme";
            // 
            // tbarCropTop
            // 
            this.tbarCropTop.AutoSize = false;
            this.tbarCropTop.Location = new System.Drawing.Point(26, 53);
            this.tbarCropTop.Maximum = 1200;
            this.tbarCropTop.Name = "tbarCropTop";
            this.tbarCropTop.Size = new System.Drawing.Size(208, 16);
            this.tbarCropTop.TabIndex = 2;
            this.tbarCropTop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarCropTop.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            // 
            // tbarCropLeft
            // 
            this.tbarCropLeft.AutoSize = false;
            this.tbarCropLeft.Location = new System.Drawing.Point(26, 91);
            this.tbarCropLeft.Maximum = 2048;
            this.tbarCropLeft.Name = "tbarCropLeft";
            this.tbarCropLeft.Size = new System.Drawing.Size(208, 15);
            this.tbarCropLeft.TabIndex = 4;
            this.tbarCropLeft.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarCropLeft.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            // 
            // tbarCropRight
            // 
            this.tbarCropRight.AutoSize = false;
            this.tbarCropRight.Location = new System.Drawing.Point(26, 171);
            this.tbarCropRight.Maximum = 2048;
            this.tbarCropRight.Name = "tbarCropRight";
            this.tbarCropRight.Size = new System.Drawing.Size(208, 15);
            this.tbarCropRight.TabIndex = 8;
            this.tbarCropRight.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarCropRight.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            // 
            // tbarCropBottom
            // 
            this.tbarCropBottom.AutoSize = false;
            this.tbarCropBottom.Location = new System.Drawing.Point(26, 131);
            this.tbarCropBottom.Maximum = 1200;
            this.tbarCropBottom.Name = "tbarCropBottom";
            this.tbarCropBottom.Size = new System.Drawing.Size(208, 15);
            this.tbarCropBottom.TabIndex = 6;
            this.tbarCropBottom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarCropBottom.ValueChanged += new System.EventHandler(this.videoSlider_Changed);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.Controls.Add(this.cbStereoMode, 1, 7);
            this.tableLayoutPanel.Controls.Add(this.lblStereoMode, 0, 7);
            this.tableLayoutPanel.Controls.Add(this._bitDepth, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.lblBitDepth, 0, 6);
            this.tableLayoutPanel.Controls.Add(this._hdr, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.lblHdr, 0, 5);
            this.tableLayoutPanel.Controls.Add(this._colorRange, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.lblColorRange, 0, 4);
            this.tableLayoutPanel.Controls.Add(this._chroma, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.lblChroma, 0, 3);
            this.tableLayoutPanel.Controls.Add(this._colorSpace, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.lblColorSpace, 0, 2);
            this.tableLayoutPanel.Controls.Add(this._aspectRatio, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblAspectRatio, 0, 1);
            this.tableLayoutPanel.Controls.Add(this._resolution, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lblResolution, 0, 0);
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 146);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 8;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(244, 158);
            this.tableLayoutPanel.TabIndex = 35;
            // 
            // cbStereoMode
            // 
            this.cbStereoMode.AutoSize = false;
            this.cbStereoMode.DropDownAnimationEnabled = false;
            this.cbStereoMode.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbStereoMode.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbStereoMode.Location = new System.Drawing.Point(71, 133);
            this.cbStereoMode.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.cbStereoMode.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbStereoMode.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbStereoMode.Name = "cbStereoMode";
            this.cbStereoMode.RootElement.UseDefaultDisabledPaint = false;
            this.cbStereoMode.Size = new System.Drawing.Size(160, 23);
            this.cbStereoMode.TabIndex = 3;
            this.cbStereoMode.ThemeName = "CustomDarkTheme";
            this.cbStereoMode.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.CbStereoMode_SelectedIndexChanged);
            // 
            // lblStereoMode
            // 
            this.lblStereoMode.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblStereoMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblStereoMode.Location = new System.Drawing.Point(1, 133);
            this.lblStereoMode.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblStereoMode.MinimumSize = new System.Drawing.Size(0, 23);
            this.lblStereoMode.Name = "lblStereoMode";
            this.lblStereoMode.RootElement.MinSize = new System.Drawing.Size(0, 23);
            this.lblStereoMode.RootElement.UseDefaultDisabledPaint = false;
            this.lblStereoMode.Size = new System.Drawing.Size(68, 23);
            this.lblStereoMode.TabIndex = 7;
            this.lblStereoMode.Text = "Stereo Mode:";
            this.lblStereoMode.ThemeName = "CustomDarkTheme";
            // 
            // _bitDepth
            // 
            this._bitDepth.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._bitDepth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._bitDepth.Location = new System.Drawing.Point(71, 114);
            this._bitDepth.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._bitDepth.MinimumSize = new System.Drawing.Size(100, 16);
            this._bitDepth.Name = "_bitDepth";
            this._bitDepth.RootElement.MinSize = new System.Drawing.Size(100, 16);
            this._bitDepth.RootElement.UseDefaultDisabledPaint = false;
            this._bitDepth.Size = new System.Drawing.Size(100, 16);
            this._bitDepth.TabIndex = 29;
            this._bitDepth.ThemeName = "CustomDarkTheme";
            // 
            // lblBitDepth
            // 
            this.lblBitDepth.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblBitDepth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblBitDepth.Location = new System.Drawing.Point(1, 114);
            this.lblBitDepth.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblBitDepth.Name = "lblBitDepth";
            this.lblBitDepth.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.lblBitDepth.RootElement.UseDefaultDisabledPaint = false;
            this.lblBitDepth.Size = new System.Drawing.Size(52, 19);
            this.lblBitDepth.TabIndex = 34;
            this.lblBitDepth.Text = "Bit Depth:";
            this.lblBitDepth.ThemeName = "CustomDarkTheme";
            // 
            // _hdr
            // 
            this._hdr.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._hdr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._hdr.Location = new System.Drawing.Point(71, 95);
            this._hdr.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._hdr.MinimumSize = new System.Drawing.Size(100, 16);
            this._hdr.Name = "_hdr";
            this._hdr.RootElement.MinSize = new System.Drawing.Size(100, 16);
            this._hdr.RootElement.UseDefaultDisabledPaint = false;
            this._hdr.Size = new System.Drawing.Size(100, 16);
            this._hdr.TabIndex = 29;
            this._hdr.ThemeName = "CustomDarkTheme";
            // 
            // lblHdr
            // 
            this.lblHdr.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblHdr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblHdr.Location = new System.Drawing.Point(1, 95);
            this.lblHdr.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblHdr.Name = "lblHdr";
            this.lblHdr.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.lblHdr.RootElement.UseDefaultDisabledPaint = false;
            this.lblHdr.Size = new System.Drawing.Size(30, 19);
            this.lblHdr.TabIndex = 28;
            this.lblHdr.Text = "HDR:";
            this.lblHdr.ThemeName = "CustomDarkTheme";
            // 
            // _colorRange
            // 
            this._colorRange.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._colorRange.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._colorRange.Location = new System.Drawing.Point(71, 76);
            this._colorRange.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._colorRange.MinimumSize = new System.Drawing.Size(100, 16);
            this._colorRange.Name = "_colorRange";
            this._colorRange.RootElement.MinSize = new System.Drawing.Size(100, 16);
            this._colorRange.RootElement.UseDefaultDisabledPaint = false;
            this._colorRange.Size = new System.Drawing.Size(100, 16);
            this._colorRange.TabIndex = 32;
            this._colorRange.ThemeName = "CustomDarkTheme";
            // 
            // lblColorRange
            // 
            this.lblColorRange.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblColorRange.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblColorRange.Location = new System.Drawing.Point(1, 76);
            this.lblColorRange.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblColorRange.Name = "lblColorRange";
            this.lblColorRange.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.lblColorRange.RootElement.UseDefaultDisabledPaint = false;
            this.lblColorRange.Size = new System.Drawing.Size(66, 19);
            this.lblColorRange.TabIndex = 31;
            this.lblColorRange.Text = "Color Range:";
            this.lblColorRange.ThemeName = "CustomDarkTheme";
            // 
            // _chroma
            // 
            this._chroma.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._chroma.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._chroma.Location = new System.Drawing.Point(71, 57);
            this._chroma.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._chroma.MinimumSize = new System.Drawing.Size(100, 16);
            this._chroma.Name = "_chroma";
            this._chroma.RootElement.MinSize = new System.Drawing.Size(100, 16);
            this._chroma.RootElement.UseDefaultDisabledPaint = false;
            this._chroma.Size = new System.Drawing.Size(100, 16);
            this._chroma.TabIndex = 13;
            this._chroma.ThemeName = "CustomDarkTheme";
            // 
            // lblChroma
            // 
            this.lblChroma.BackColor = System.Drawing.Color.Transparent;
            this.lblChroma.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblChroma.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblChroma.Location = new System.Drawing.Point(1, 57);
            this.lblChroma.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblChroma.Name = "lblChroma";
            this.lblChroma.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.lblChroma.RootElement.UseDefaultDisabledPaint = false;
            this.lblChroma.Size = new System.Drawing.Size(45, 19);
            this.lblChroma.TabIndex = 24;
            this.lblChroma.Text = "Chroma:";
            this.lblChroma.ThemeName = "CustomDarkTheme";
            // 
            // _colorSpace
            // 
            this._colorSpace.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._colorSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._colorSpace.Location = new System.Drawing.Point(71, 38);
            this._colorSpace.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._colorSpace.MinimumSize = new System.Drawing.Size(100, 16);
            this._colorSpace.Name = "_colorSpace";
            this._colorSpace.RootElement.MinSize = new System.Drawing.Size(100, 16);
            this._colorSpace.RootElement.UseDefaultDisabledPaint = false;
            this._colorSpace.Size = new System.Drawing.Size(100, 16);
            this._colorSpace.TabIndex = 12;
            this._colorSpace.ThemeName = "CustomDarkTheme";
            // 
            // lblColorSpace
            // 
            this.lblColorSpace.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblColorSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblColorSpace.Location = new System.Drawing.Point(1, 38);
            this.lblColorSpace.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblColorSpace.Name = "lblColorSpace";
            this.lblColorSpace.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.lblColorSpace.RootElement.UseDefaultDisabledPaint = false;
            this.lblColorSpace.Size = new System.Drawing.Size(65, 19);
            this.lblColorSpace.TabIndex = 7;
            this.lblColorSpace.Text = "Color Space:";
            this.lblColorSpace.ThemeName = "CustomDarkTheme";
            // 
            // _aspectRatio
            // 
            this._aspectRatio.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this._aspectRatio.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._aspectRatio.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._aspectRatio.Location = new System.Drawing.Point(71, 19);
            this._aspectRatio.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._aspectRatio.MinimumSize = new System.Drawing.Size(100, 16);
            this._aspectRatio.Name = "_aspectRatio";
            this._aspectRatio.RootElement.MaxSize = new System.Drawing.Size(0, 0);
            this._aspectRatio.RootElement.MinSize = new System.Drawing.Size(100, 16);
            this._aspectRatio.RootElement.UseDefaultDisabledPaint = false;
            this._aspectRatio.Size = new System.Drawing.Size(100, 16);
            this._aspectRatio.TabIndex = 16;
            this._aspectRatio.ThemeName = "CustomDarkTheme";
            // 
            // lblAspectRatio
            // 
            this.lblAspectRatio.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblAspectRatio.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblAspectRatio.Location = new System.Drawing.Point(1, 19);
            this.lblAspectRatio.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblAspectRatio.Name = "lblAspectRatio";
            this.lblAspectRatio.RootElement.MaxSize = new System.Drawing.Size(0, 0);
            this.lblAspectRatio.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.lblAspectRatio.RootElement.UseDefaultDisabledPaint = false;
            this.lblAspectRatio.Size = new System.Drawing.Size(69, 19);
            this.lblAspectRatio.TabIndex = 5;
            this.lblAspectRatio.Text = "Aspect Ratio:";
            this.lblAspectRatio.ThemeName = "CustomDarkTheme";
            // 
            // _resolution
            // 
            this._resolution.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._resolution.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._resolution.Location = new System.Drawing.Point(71, 0);
            this._resolution.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._resolution.MinimumSize = new System.Drawing.Size(100, 16);
            this._resolution.Name = "_resolution";
            this._resolution.RootElement.MinSize = new System.Drawing.Size(100, 16);
            this._resolution.RootElement.UseDefaultDisabledPaint = false;
            this._resolution.Size = new System.Drawing.Size(129, 19);
            this._resolution.TabIndex = 16;
            this._resolution.Text = "< Resolution Unavailable >";
            this._resolution.ThemeName = "CustomDarkTheme";
            // 
            // lblResolution
            // 
            this.lblResolution.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblResolution.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblResolution.Location = new System.Drawing.Point(1, 0);
            this.lblResolution.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.lblResolution.RootElement.UseDefaultDisabledPaint = false;
            this.lblResolution.Size = new System.Drawing.Size(47, 16);
            this.lblResolution.TabIndex = 1;
            this.lblResolution.Text = "Resolution:";
            this.lblResolution.ThemeName = "CustomDarkTheme";
            // 
            // lblAutoConnector
            // 
            this.lblAutoConnector.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblAutoConnector.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblAutoConnector.Location = new System.Drawing.Point(97, 126);
            this.lblAutoConnector.MinimumSize = new System.Drawing.Size(0, 21);
            this.lblAutoConnector.Name = "lblAutoConnector";
            this.lblAutoConnector.RootElement.MinSize = new System.Drawing.Size(0, 21);
            this.lblAutoConnector.RootElement.UseDefaultDisabledPaint = false;
            this.lblAutoConnector.Size = new System.Drawing.Size(66, 21);
            this.lblAutoConnector.TabIndex = 30;
            this.lblAutoConnector.Text = "Virtual Mode";
            this.lblAutoConnector.ThemeName = "CustomDarkTheme";
            // 
            // onOffIndicator
            // 
            this.onOffIndicator.AutoSize = true;
            this.onOffIndicator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.onOffIndicator.Location = new System.Drawing.Point(1, 124);
            this.onOffIndicator.Margin = new System.Windows.Forms.Padding(1, 1, 1, 3);
            this.onOffIndicator.Name = "onOffIndicator";
            this.onOffIndicator.Size = new System.Drawing.Size(89, 21);
            this.onOffIndicator.TabIndex = 25;
            this.onOffIndicator.Text = "Connected:";
            // 
            // cbConnector
            // 
            this.cbConnector.AutoSize = false;
            this.cbConnector.DropDownAnimationEnabled = false;
            this.cbConnector.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbConnector.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbConnector.Location = new System.Drawing.Point(73, 98);
            this.cbConnector.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbConnector.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbConnector.Name = "cbConnector";
            this.cbConnector.RootElement.UseDefaultDisabledPaint = false;
            this.cbConnector.Size = new System.Drawing.Size(161, 23);
            this.cbConnector.TabIndex = 1;
            this.cbConnector.ThemeName = "CustomDarkTheme";
            this.cbConnector.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.edit_Complete);
            // 
            // txtName
            // 
            this.txtName.AcceptsReturn = true;
            this.txtName.AcceptsTab = true;
            this.txtName.AutoSize = false;
            this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtName.Location = new System.Drawing.Point(73, 71);
            this.txtName.Name = "txtName";
            this.txtName.RootElement.UseDefaultDisabledPaint = false;
            this.txtName.Size = new System.Drawing.Size(161, 23);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "Name";
            this.txtName.ThemeName = "CustomDarkTheme";
            this.txtName.Enter += new System.EventHandler(this.txtName_Enter);
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            // 
            // lblConnector
            // 
            this.lblConnector.AutoSize = false;
            this.lblConnector.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblConnector.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblConnector.Location = new System.Drawing.Point(1, 100);
            this.lblConnector.Name = "lblConnector";
            this.lblConnector.RootElement.UseDefaultDisabledPaint = false;
            this.lblConnector.Size = new System.Drawing.Size(64, 22);
            this.lblConnector.TabIndex = 0;
            this.lblConnector.Text = "Connector:";
            this.lblConnector.ThemeName = "CustomDarkTheme";
            // 
            // lblName
            // 
            this.lblName.AutoSize = false;
            this.lblName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblName.Location = new System.Drawing.Point(1, 72);
            this.lblName.Name = "lblName";
            this.lblName.RootElement.UseDefaultDisabledPaint = false;
            this.lblName.Size = new System.Drawing.Size(50, 22);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            this.lblName.ThemeName = "CustomDarkTheme";
            // 
            // saveCancelControl
            // 
            this.saveCancelControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.saveCancelControl.IsSaveRequired = false;
            this.saveCancelControl.Location = new System.Drawing.Point(0, 8);
            this.saveCancelControl.Margin = new System.Windows.Forms.Padding(4);
            this.saveCancelControl.Name = "saveCancelControl";
            this.saveCancelControl.Size = new System.Drawing.Size(244, 72);
            this.saveCancelControl.TabIndex = 18;
            // 
            // _loadResolutionButton
            // 
            this._loadResolutionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._loadResolutionButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this._loadResolutionButton.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this._loadResolutionButton.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._loadResolutionButton.Image = global::Vista.Controls.Properties.Resources.accordianexpand;
            this._loadResolutionButton.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this._loadResolutionButton.Location = new System.Drawing.Point(214, 145);
            this._loadResolutionButton.Name = "_loadResolutionButton";
            this._loadResolutionButton.RootElement.UseDefaultDisabledPaint = false;
            this._loadResolutionButton.Size = new System.Drawing.Size(18, 18);
            this._loadResolutionButton.TabIndex = 42;
            this._loadResolutionButton.ThemeName = "CustomDarkTheme";
            this._loadResolutionButton.Visible = false;
            this._loadResolutionButton.Click += new System.EventHandler(this._loadResolutionButton_Click);
            // 
            // _resolutionContextMenu
            // 
            this._resolutionContextMenu.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this._loadStandardMenuItem,
            this._loadUserDefinedMenuItem});
            this._resolutionContextMenu.ThemeName = "CustomDarkTheme";
            // 
            // _loadStandardMenuItem
            // 
            this._loadStandardMenuItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this._loadStandardMenuItem.Name = "_loadStandardMenuItem";
            this._loadStandardMenuItem.Text = "Load Standard";
            // 
            // _loadUserDefinedMenuItem
            // 
            this._loadUserDefinedMenuItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this._loadUserDefinedMenuItem.Name = "_loadUserDefinedMenuItem";
            this._loadUserDefinedMenuItem.Text = "Load User Defined";
            // 
            // InputConfigControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.Controls.Add(this._loadResolutionButton);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.lblAutoConnector);
            this.Controls.Add(this.onOffIndicator);
            this.Controls.Add(this.uiTab1);
            this.Controls.Add(this.cbConnector);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblConnector);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.saveCancelControl);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Name = "InputConfigControl";
            this.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.Size = new System.Drawing.Size(244, 550);
            this.Load += new System.EventHandler(this.InputConfigControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).EndInit();
            this.uiTab1.ResumeLayout(false);
            this.uiTabPageLevels.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udGamma)).EndInit();
            this.colorLevelsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udSaturation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarSaturation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarHue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSatureation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblHue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarGamma)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblGamma)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVideoDefaults)).EndInit();
            this.uiTabPageKeying.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlColorKey)).EndInit();
            this.pnlColorKey.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udColorKeyGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColorKeyGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColorGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyColorIndividual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyRangeIndividual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyRedWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyBlueWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyGreenWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyGreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLumaKey)).EndInit();
            this.pnlLumaKey.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udKeyLumaClip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKeyLumaGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkKeyLumaGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyLumaGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyLumaClip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkKeyLumaClip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlKeyMode)).EndInit();
            this.pnlKeyMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbKeyMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblKeyMode)).EndInit();
            this.uiTabPageCrop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udCropTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCropLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResetCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCropRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCropBottom)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbStereoMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStereoMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bitDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBitDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._hdr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblHdr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._colorRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColorRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chroma)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblChroma)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._colorSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColorSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._aspectRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAspectRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._resolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblResolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAutoConnector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbConnector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblConnector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._loadResolutionButton)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Initializes our combo boxes etc.
        /// </summary>
        protected void InitializeControls()
        {
            try
            {
                // Setting SelectedIndex below fires edit_Complete; with editing raised,
                // onInputConfigChanged stays silent during setup.
                editing = true;
                cbConnector.Items.Clear();
                foreach (InputConnector typ in Enum.GetValues(typeof(InputConnector)))
                {
                    // Each item shows the enum's description but carries the enum value itself,
                    // which PullFromControls reads back through SelectedValue.
                    cbConnector.Items.Add(new RadListDataItem(typ.GetDescription(), typ));
                }
                cbConnector.SelectedIndex = 0;
                // The connector is display-only; it is set from code in PushToControls and
                // UpdateControlsState.
                cbConnector.Enabled = false;

                cbStereoMode.Items.Clear();
                foreach (StereoMode mode in Enum.GetValues(typeof(StereoMode)))
                {
                    cbStereoMode.Items.Add(new RadListDataItem(mode.GetDescription(), mode));
                }
                // Starts with every StereoMode listed; UpdateStereoModes may later replace this
                // list with a fixed set.
                cbStereoMode.SelectedIndex = 0;

                cbKeyMode.Items.Clear();
                foreach (KeyerMode mode in Enum.GetValues(typeof(KeyerMode)))
                {
                    cbKeyMode.Items.Add(new RadListDataItem(mode.GetDescription(), mode));
                }
                cbKeyMode.SelectedIndex = 0;

                onOffIndicator.rbOnOffIndicator.IsChecked = false;
            }
            catch (Exception ex)
            {
                // Setup failures are logged and swallowed; the finally block still clears editing
                // so the control is not left blocked.
                TraceQueue.Warn(this,ex, "Exception initializing input configuration control: " + ex.Message);
            }
            finally
            {
                editing = false;
            }
        }

        /// <summary>
        /// Raising editing here means every sync handler and change notification stays suppressed
        /// for as long as the name box has focus.
        /// </summary>
        private void txtName_Enter(object sender, EventArgs e)
        {
            var txt = sender as ZenrolioRadTextBox;
            if (txt != null)
            {
                editing = true;
                // The baseline for deciding on Leave or Return whether the name really changed.
                beforeEditText = txt.Text;
            }
        }

        private void txtName_Leave(object sender, EventArgs e)
        {
            // Cleared before the commit so the change event raised by CompleteTextBoxEdit is not
            // suppressed.
            editing = false;
            var txt = sender as RadTextBox;
            if (txt != null)
                CompleteTextBoxEdit(txt);
        }
        /// <summary>
        /// Commits only when the text differs from beforeEditText. It drops the editing flag just
        /// long enough for the event to fire, then restores it. Example: focus on "Cam 1", type
        /// "Cam 2", press Return; editing is true, becomes false, InputConfigChanged fires, and
        /// editing goes back to true because focus is still in the box.
        /// </summary>
        private void CompleteTextBoxEdit(RadTextBox textBox)
        {
            if (textBox != null && textBox.Text != beforeEditText)
            {
                bool inner = editing;
                editing = false;
                edit_Complete(textBox, EventArgs.Empty);
                editing = inner;
            }
        }

        private void btnLoadStandard_Click(object sender, EventArgs e)
        {
            onLoadStandardClicked(EventArgs.Empty);
        }

        private void btnLoadUser_Click(object sender, EventArgs e)
        {
            onLoadUserClicked(EventArgs.Empty);
        }

        private void InputConfigControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reports the change first, then swaps the color and luma panels to match the new mode.
        /// </summary>
        private void keyType_Changed(object sender, PositionChangedEventArgs e)
        {
            edit_Complete(sender, e);
            SetVisibleKeyControls();
        }

        private void bnKeyColor_MoreColorsButtonClick(object sender, EventArgs e)
        {
            // The dialog opens on the picker's current color; on Cancel the picker is left
            // unchanged.
            ColorDialog dialog = new ColorDialog();
            dialog.Color = bnKeyColor.SelectedColor;

            DialogResult result = dialog.ShowDialog(ParentForm);
            if (result == DialogResult.OK)
            {
                bnKeyColor.SelectedColor = dialog.Color;
            }
        }

        private void slider_mousedown(object sender, MouseEventArgs e)
        {
            // Public flag telling callers a slider drag is in progress. Only sliders wired to
            // slider_mousedown/up set it; the crop sliders are not.
            UserUpdating = true;
        }

        private void slider_mouseup(object sender, MouseEventArgs e)
        {
            UserUpdating = false;
        }

        private void CbStereoMode_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            // Skips notification while UpdateStereoModes is repopulating the list.
            if(!_isUpdatingStereoMode)
                edit_Complete(sender, e);
        }

        /// <summary>
        /// Resets gamma to 1 and the four levels to ColorLevelsData.Default, using the same scale
        /// factors as the sync handlers. Holding editing makes every widget write silent, and one
        /// InputConfigChanged is raised at the end. The call is ignored if editing is already set.
        /// </summary>
        private void btnVideoDefaults_Click(object sender, EventArgs e)
        {
            if (editing)
                return;

            editing = true;
            udGamma.Value = 1;

            ColorLevelsData defaults = ColorLevelsData.Default;
            tbarBrightness.Value = (int)(defaults.Brightness * 1000);
            tbarContrast.Value = (int)(defaults.Contrast * 1000);
            tbarHue.Value = (int)defaults.Hue;
            tbarSaturation.Value = (int)(defaults.Saturation * 1000);
            udBrightness.Value = (decimal)defaults.Brightness;
            udContrast.Value = (decimal)defaults.Contrast;
            udHue.Value = (decimal)defaults.Hue;
            udSaturation.Value = (decimal)defaults.Saturation;

            editing = false;
            onInputConfigChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Zeroes all four crop sliders and spin editors under the editing guard, then raises a
        /// single change event.
        /// </summary>
        private void btnResetCrop_Click(object sender, EventArgs e)
        {
            if (editing)
                return;

            editing = true;
            tbarCropBottom.Value = 0;
            tbarCropTop.Value = 0;
            tbarCropLeft.Value = 0;
            tbarCropRight.Value = 0;
            udCropBottom.Value = 0;
            udCropTop.Value = 0;
            udCropLeft.Value = 0;
            udCropRight.Value = 0;

            editing = false;
            onInputConfigChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the matching slider in step with an edited spin editor.
        /// </summary>
        private void videoUpDown_Changed(object sender, EventArgs e)
        {
            if (editing)
                return;

            // Blocks videoSlider_Changed, which the slider write below would otherwise trigger,
            // from writing back into the spin editor.
            editing = true;
            var spin = sender as ZenrolioSpinEditorValueWrapper;
            // Scales by sender. Example: brightness 1.25 sets the slider to 1250, and (int)
            // truncates, so 0.0015 gives 1. Gamma alone is clamped. A value of 5 gives 500,
            // exactly the slider maximum; anything larger would be capped at 500.
            if (spin == udBrightness)
                tbarBrightness.Value = (int)(udBrightness.Value * 1000);
            else if (spin == udContrast)
                tbarContrast.Value = (int)(udContrast.Value * 1000);
            else if (spin == udHue)
                tbarHue.Value = (int)udHue.Value;
            else if (spin == udSaturation)
                tbarSaturation.Value = (int)(udSaturation.Value * 1000);
            else if (spin == udGamma)
                tbarGamma.Value = Math.Min((int)(udGamma.Value * 100), tbarGamma.Maximum);
            else if (spin == udColorKeyGain)
                trkColorKeyGain.Value = (int)udColorKeyGain.Value;
            else if (spin == udKeyLumaClip)
                trkKeyLumaClip.Value = (int)udKeyLumaClip.Value;
            else if (spin == udKeyLumaGain)
                trkKeyLumaGain.Value = (int)udKeyLumaGain.Value;
            else if (spin == udCropBottom)
                tbarCropBottom.Value = (int)udCropBottom.Value;
            else if (spin == udCropTop)
                tbarCropTop.Value = (int)udCropTop.Value;
            else if (spin == udCropLeft)
                tbarCropLeft.Value = (int)udCropLeft.Value;
            else if (spin == udCropRight)
                tbarCropRight.Value = (int)udCropRight.Value;

            // Cleared before notifying, because onInputConfigChanged raises nothing while editing
            // is true.
            editing = false;
            onInputConfigChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the matching spin editor in step with a moved slider.
        /// </summary>
        private void videoSlider_Changed(object sender, EventArgs e)
        {
            if (editing)
                return;

            // The inverse of videoUpDown_Changed. Example: brightness slider 750 becomes 0.750,
            // gamma slider 250 becomes 2.50, and hue, key and crop values copy 1:1.
            editing = true;
            var slider = sender as ZenrolioTrackBar;
            if (slider == tbarBrightness)
                udBrightness.Value = (decimal)tbarBrightness.Value / 1000;
            else if (slider == tbarContrast)
                udContrast.Value = (decimal)tbarContrast.Value / 1000;
            else if (slider == tbarHue)
                udHue.Value = tbarHue.Value;
            else if (slider == tbarSaturation)
                udSaturation.Value = (decimal)tbarSaturation.Value / 1000;
            else if (slider == tbarGamma)
                udGamma.Value = (decimal)tbarGamma.Value / 100;
            else if (slider == trkColorKeyGain)
                udColorKeyGain.Value = trkColorKeyGain.Value;
            else if (slider == trkKeyLumaClip)
                udKeyLumaClip.Value = trkKeyLumaClip.Value;
            else if (slider == trkKeyLumaGain)
                udKeyLumaGain.Value = trkKeyLumaGain.Value;
            else if (slider == tbarCropBottom)
                udCropBottom.Value = tbarCropBottom.Value;
            else if (slider == tbarCropTop)
                udCropTop.Value = tbarCropTop.Value;
            else if (slider == tbarCropLeft)
                udCropLeft.Value = tbarCropLeft.Value;
            else if (slider == tbarCropRight)
                udCropRight.Value = tbarCropRight.Value;

            editing = false;
            onInputConfigChanged(EventArgs.Empty);
        }

        private void btnConfigMode_Click(object sender, EventArgs e)
        {
            ConfigModeClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Recurses into any control with children and attaches the wheel handler only to childless
        /// ZenrolioTrackBar instances.
        /// </summary>
        private void subscribeAllZenrolioTrackBarWheelEventsToHandler(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.Controls != null && child.Controls.Count > 0)
                    subscribeAllZenrolioTrackBarWheelEventsToHandler(child);
                else if (child is ZenrolioTrackBar)
                    child.MouseWheel += control_MouseWheel;
            }
        }

        private void control_MouseWheel(object sender, MouseEventArgs e)
        {
            // Routes wheel moves through the slider sync so the paired spin editor follows and
            // InputConfigChanged is raised.
            videoSlider_Changed(sender, EventArgs.Empty);
        }


        #endregion

        #region Event Declarations

        public event EventHandler LoadUserClicked;

        public event EventHandler LoadStandardClicked;

        public event EventHandler SaveClicked;

        public event EventHandler CancelClicked;

        public event EventHandler AutoSyncClicked;

        public event EventHandler HotPlugClicked;

        public event EventHandler InputResetClicked;

        /// <summary>
        /// Raised only through onInputConfigChanged, which stays silent while editing is true.
        /// </summary>
        public event EventHandler InputConfigChanged;

        /// <summary>
        /// Fires when the user clicks the mode button.
        /// </summary>
        public event EventHandler ConfigModeClicked;

        #endregion

        #region Event Triggers

        /// <summary>
        /// Raises the LoadUserClicked event
        /// </summary>
        protected void onLoadUserClicked(EventArgs e)
        {
            if (LoadUserClicked != null)
            {
                LoadUserClicked(this, e);
            }
        }

        /// <summary>
        /// Raises the LoadStandardClicked event
        /// </summary>
        protected void onLoadStandardClicked(EventArgs e)
        {
            if (LoadStandardClicked != null)
            {
                LoadStandardClicked(this, e);
            }
        }

        /// <summary>
        /// Raises the SaveClicked event
        /// </summary>
        protected void onSaveClicked(EventArgs e)
        {
            if (SaveClicked != null)
            {
                SaveClicked(this, e);
            }
        }

        /// <summary>
        /// Raises the CancelClicked event
        /// </summary>
        protected void onCancelClicked(EventArgs e)
        {
            if (CancelClicked != null)
            {
                CancelClicked(this, e);
            }
        }

        /// <summary>
        /// Raises the AutoSyncClicked event
        /// </summary>
        protected void onAutoSyncClicked(EventArgs e)
        {
            AutoSyncClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the InputResetClicked event
        /// </summary>
        protected void onInputResetClicked(EventArgs e)
        {
            InputResetClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the HotPlugClicked event
        /// </summary>
        protected void onHotPlugClicked(EventArgs e)
        {
            HotPlugClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the InputConfigChanged event
        /// </summary>
        protected void onInputConfigChanged(EventArgs e)
        {
            // This check is what makes the editing flag suppress notifications everywhere in the
            // control.
            if (!editing && InputConfigChanged != null)
            {
                InputConfigChanged(this, e);
            }
        }
        #endregion //Event Trigger Methods

        #region Properties

        /// <summary>
        /// The id of the current source.
        /// </summary>
        public int CurrentSourceId { get; private set; } = -1;

        /// <summary>
        /// is the user updating the ui
        /// </summary>
        public Boolean UserUpdating { get; private set; }

        /// <summary>
        /// The InputConfig on the input
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputConfig InputConfig
        {
            // Every read builds a new object through PullFromControls; setting pushes the value
            // into the widgets, or disables the control if the value is null.
            get { return PullFromControls(); }
            set { PushToControls(value); }
        }

        public bool HasInputConfig => current != null;

        public Boolean SaveRequired
        {
            get { return saveCancelControl.IsSaveRequired; }
            set { saveCancelControl.IsSaveRequired = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public StereoMode StereoMode
        {
            // A null selection reads as the zero value of StereoMode.
            get { return cbStereoMode.SelectedValue != null ? (StereoMode)cbStereoMode.SelectedValue : 0; }
            set
            {
                // Assigns only when the value differs, so no SelectedIndexChanged and no edit
                // notification fire for a no-op.
                if (StereoMode != value)
                    cbStereoMode.SelectedValue = value;
            }
        }

        #endregion // Properties

        #region Push / Pull from controls

        /// <summary>
        /// Loads values into the controls from the given config
        /// </summary>
        /// <param name="config">The <see cref="InputConfig"/> from which to load control values; if null the control is disabled.</param>
        protected void PushToControls(InputConfig config)
        {
            // Ignored while editing, which includes the time the name box has focus. A null config
            // disables the whole control and leaves `current` unchanged.
            if (editing)
                return;

            if (config == null)
            {
                Enabled = false;
                return;
            }

            try
            {
                editing = true;
                // Stored before the widgets are filled, because ReEvaluateResolutionLabel below
                // reads back through PullFromControls, which starts from `current`.
                current = config;
                Enabled = true;

                txtName.Text = current.Name;
                cbConnector.SelectedValue = current.Connector;
                // Example: an aspect ratio of 1.7777778 shows as "1.7778", and 1.5 shows as "1.5".
                _aspectRatio.Text = current.AspectRatio.ToString("0.####");
                _colorSpace.Text = current.ColorSpace.GetDescription();
                _chroma.Text = current.Chroma.GetDescription();
                _hdr.Text = current.HDR.GetDescription();
                _colorRange.Text = current.ColorRange.GetDescription();
                _bitDepth.Text = current.BitDepth.GetDescription();

                ColorLevelsData levels = current.Levels;
                // With editing raised the sync handlers return early, so each slider and its spin
                // editor must both be written explicitly, using the same scale factors.
                tbarBrightness.Value = (int)(levels.Brightness * 1000);
                udBrightness.Value = (decimal)levels.Brightness;
                tbarContrast.Value = (int)(levels.Contrast * 1000);
                udContrast.Value = (decimal)levels.Contrast;
                tbarHue.Value = (int)levels.Hue;
                udHue.Value = (decimal)levels.Hue;
                tbarSaturation.Value = (int)(levels.Saturation * 1000);
                udSaturation.Value = (decimal)levels.Saturation;
                // Same clamp as the spin handler: a gamma of 6.0 gives 600, which becomes 500.
                tbarGamma.Value = Math.Min((int)(current.Gamma * 100), tbarGamma.Maximum);
                udGamma.Value = (decimal)current.Gamma;

                udCropTop.Value = current.CropOffsetTop;
                tbarCropTop.Value = current.CropOffsetTop;
                udCropBottom.Value = current.CropOffsetBottom;
                tbarCropBottom.Value = current.CropOffsetBottom;
                udCropLeft.Value = current.CropOffsetLeft;
                tbarCropLeft.Value = current.CropOffsetLeft;
                udCropRight.Value = current.CropOffsetRight;
                tbarCropRight.Value = current.CropOffsetRight;

                cbStereoMode.SelectedValue = current.GetStereoMode();

                cbKeyMode.SelectedValue = current.KeyerMode;
                udKeyRedWindow.Value = current.KeyRedWindow;
                udKeyGreenWindow.Value = current.KeyGreenWindow;
                udKeyBlueWindow.Value = current.KeyBlueWindow;
                // The picker and the three channel editors are set separately; under the editing
                // guard, OnEditComplete does not re-derive one from the other.
                bnKeyColor.SelectedColor = current.KeyColor;
                udKeyRed.Value = current.KeyColor.R;
                udKeyGreen.Value = current.KeyColor.G;
                udKeyBlue.Value = current.KeyColor.B;

                trkKeyLumaClip.Value = current.KeyClip;
                trkKeyLumaGain.Value = current.KeyGain;
                trkColorKeyGain.Value = current.KeyColorGain;
                udKeyLumaClip.Value = current.KeyClip;
                udKeyLumaGain.Value = current.KeyGain;
                udColorKeyGain.Value = current.KeyColorGain;

                // Whether stereo can be chosen depends on the license, not on the input.
                cbStereoMode.Enabled = GlobalSettings.License.StereoScopic;
                // Runs after every widget is filled, because it reads the config back from the
                // widgets.
                ReEvaluateResolutionLabel();
                SetVisibleKeyControls();
                SetInputIsConnectedControl();
            }
            catch (Exception ex)
            {
                // On failure the widgets may be partly updated; editing is still cleared by
                // finally.
                TraceQueue.Warn(this, "Error updating input configuration control: " + ex.Message);
            }
            finally
            {
                editing = false;
            }
        }

        private void SetInputIsConnectedControl()
        {
            // Marshals to the UI thread when called from elsewhere once the handle exists; before
            // creation it updates directly.
            if (Created && InvokeRequired)
            {
                Invoke(new MethodInvoker(SetInputIsConnectedControl));
            }
            else
            {
                // Shows connected when the server is virtual or the last UpdateInputStatus
                // reported a connection; the virtual-mode label shows only for virtual servers.
                onOffIndicator.rbOnOffIndicator.IsChecked = _isVirtual || _isConnectedStatus;
                lblAutoConnector.Visible = _isVirtual;
            }
        }

        private void SetVisibleKeyControls()
        {
            // A missing or unconvertible selection counts as Off, which hides both key panels.
            var mode = cbKeyMode.SelectedValue.CastOrDefault(KeyerMode.Off);
            if (mode == KeyerMode.Color)
            {
                pnlColorKey.Visible = true;
                pnlLumaKey.Visible = false;
            }
            else if (mode == KeyerMode.Luma)
            {
                pnlColorKey.Visible = false;
                pnlLumaKey.Visible = true;
            }
            else
            {
                pnlColorKey.Visible = pnlLumaKey.Visible = false;
            }
        }

        /// <summary>
        /// Retreives <see cref="InputConfig"/> values from the controls.
        /// </summary>
        /// <returns>An <see cref="InputConfig"/> containing the user updated Input Configuration.</returns>
        protected InputConfig PullFromControls()
        {
            try
            {
                if (current == null)
                {
                    return null;
                }

                var config = new InputConfig();
                // CopyFrom carries over every field this control does not edit, such as resolution
                // and color space, before the edited fields overwrite their part. The ID is then
                // set explicitly.
                config.CopyFrom(current);
                config.ID = current.ID;
                config.Name = txtName.Text;
                // Falls back to DVI if the connector selection is missing or of another type.
                config.Connector = cbConnector.SelectedValue.CastOrDefault(InputConnector.DVI);
                config.Gamma = (float)udGamma.Value;
                config.Levels = new ColorLevelsData
                {
                    Brightness = (float)udBrightness.Value,
                    Contrast = (float)udContrast.Value,
                    Hue = (float)udHue.Value,
                    Saturation = (float)udSaturation.Value
                };

                config.KeyerMode = cbKeyMode.SelectedValue.CastOrDefault(KeyerMode.Off); ;
                // The spin editors have a maximum of 255, so these byte casts hold their whole
                // range.
                config.KeyRedWindow = (Byte)udKeyRedWindow.Value;
                config.KeyGreenWindow = (Byte)udKeyGreenWindow.Value;
                config.KeyBlueWindow = (Byte)udKeyBlueWindow.Value;
                // The three-argument FromArgb gives a fully opaque color.
                config.KeyColor = System.Drawing.Color.FromArgb((Int32)udKeyRed.Value, (Int32)udKeyGreen.Value, (Int32)udKeyBlue.Value);

                // Clip and gains are read from the sliders, not the spin editors; the sync
                // handlers keep each pair equal.
                config.KeyClip = (UInt16)trkKeyLumaClip.Value;
                config.KeyGain = (UInt16)trkKeyLumaGain.Value;
                config.KeyColorGain = (UInt16)trkColorKeyGain.Value;

                config.CropOffsetTop = (Int32)udCropTop.Value;
                config.CropOffsetBottom = (Int32)udCropBottom.Value;
                config.CropOffsetLeft = (Int32)udCropLeft.Value;
                config.CropOffsetRight = (Int32)udCropRight.Value;
                config.StereoMode = GetInputStereoMode();
                return config;
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception getting Input Configuration: " + ex.Message);
                // On error the stored config itself is returned, not a copy.
                return current;
            }
        }

        private InputStereoMode GetInputStereoMode()
        {
            // A null selection maps to Off. Active becomes FrameSequential, SideBySide maps
            // across, and anything else becomes Off.
            var sourceStereoMode = cbStereoMode.SelectedValue.CastOrDefault(StereoMode.Off);
            switch (sourceStereoMode)
            {
                case StereoMode.Active:
                    return InputStereoMode.FrameSequential;
                case StereoMode.SideBySide:
                    return InputStereoMode.SideBySide;
                default:
                    return InputStereoMode.Off;
            }
        }
        #endregion

        #region Changed Event Handlers

        /// <summary>
        /// Handler for keyboard events on some of the controls.
        /// </summary>
        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            // Return commits: a text box goes through the changed-text check, and any other sender
            // reports a generic edit. Escape reloads the widgets from `current`.
            if (e.KeyCode == Keys.Return)
            {
                var txt = sender as RadTextBox;
                if (txt != null)
                    CompleteTextBoxEdit(txt);
                else
                    edit_Complete(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                PushToControls(current);
            }
        }

        /// <summary>
        /// Called when the user completes an edit of a field on this control.
        /// </summary>
        private void edit_Complete(object sender, EventArgs e)
        {
            OnEditComplete(sender);
        }

        /// <summary>
        /// Called when the user completes an edit of a field on this control.
        /// </summary>
        private void edit_Complete(object sender, PositionChangedEventArgs e)
        {
            OnEditComplete(sender);
        }

        /// <summary>
        /// Performs actions needed on edit complete and dispatches updated configuration.
        /// </summary>
        private void OnEditComplete(object sender)
        {
            // A name that still matches the loaded config is not reported as a change.
            if (sender == txtName && current != null && txtName.Text == current.Name)
                return;

            // Channel syncing runs only outside an existing edit; the writes below happen under
            // the guard, so the handlers they trigger do not loop back here.
            if (!editing)
            {
                editing = true;

                if (sender is ColorPicker)
                {
                    var editedPicker = sender as ColorPicker;
                    if (editedPicker != null)
                    {
                        // Picker to channels: each of R, G and B is copied into its spin editor.
                        udKeyRed.Value = bnKeyColor.SelectedColor.R;
                        udKeyGreen.Value = bnKeyColor.SelectedColor.G;
                        udKeyBlue.Value = bnKeyColor.SelectedColor.B;
                    }
                }
                else if (sender == udKeyRed || sender == udKeyGreen || sender == udKeyBlue)
                {
                    // Channels to picker: the three spin values, each 0–255, rebuild the picker
                    // color.
                    bnKeyColor.SelectedColor = Color.FromArgb((Byte)udKeyRed.Value, (Byte)udKeyGreen.Value, (Byte)udKeyBlue.Value);
                }

                editing = false;
            }
            // Called on every path, but it raises nothing if the caller's own editing flag is
            // still set.
            onInputConfigChanged(EventArgs.Empty);
        }

        #endregion // Changed Event Handlers

        /// <summary>
        /// Checks the resolution of the current input to see if it exceeds the max hactive according
        /// to the current VInterface horizontal display mode.
        /// </summary>
        private void ReEvaluateResolutionLabel()
        {
            // Reads through PullFromControls, so HActive and VActive come from `current` by way of
            // CopyFrom.
            var input = InputConfig;
            _resolution.Text = BuildResolutionLabel(input);

            // Example: with _maxHActive 1920 and HActive 2560, the label turns orange and gets a
            // tooltip. With _maxHActive 0, or no config, it never warns.
            bool isHActiveTooLarge = _maxHActive > 0 && input?.HActive > _maxHActive;
            if (isHActiveTooLarge)
            {
                _resolution.ForeColor = Color.FromArgb(255, 159, 26);
                _toolTip.SetToolTip(_resolution,
                    $"The resolution width exceeds the maximum of {_maxHActive} that is supported by the current VI height.");
            }
            else
            {
                _resolution.ForeColor = Color.FromArgb(224, 224, 224);
                _toolTip.SetToolTip(_resolution, null);
            }
        }

        /// <summary>
        /// Example output: "1920x1080 @ 59.94 Hz (Interlaced)"; a rate of 60 prints as "60" under
        /// the "0.##" format.
        /// </summary>
        private string BuildResolutionLabel(InputConfig ic)
        {
            if (ic == null)
                return "< Resolution Unavailable >";
            var resolutionString =
                $"{ic.HActive}x{ic.VActive} @ {ic.VerticalFreq:0.##} Hz";
            if (ic.Interlaced)
                resolutionString += " (Interlaced)";
            return resolutionString;
        }

        private void Scroll_Step(object sender, ScrollButtonEventArgs e)
        {
            var scrollButton = sender as Vista.Controls.Generic.ScrollButton;
            if (scrollButton != null && scrollButton.Tag != null)
            {
                // The button's Tag names an OutputEdge, matched case-insensitively; Enum.Parse
                // throws on any other text.
                var location =
                    (OutputEdge)
                    Enum.Parse(typeof(OutputEdge), scrollButton.Tag.ToString(), true);

                // The Right edge moves by the step's delta and every other edge by its negation.
                // The change is made on `current` directly, so `current` must be loaded.
                current.SetRasterSizePos(location, location == OutputEdge.Right ? e.Delta : -e.Delta);

                onInputConfigChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set the ID of the current source with the max hactive for this source
        /// </summary>
        /// <param name="id">The source id.</param>
        /// <param name="maxHActive">The maximum active horizontal width for this VI height.</param>
        public void SetCurrentSource(int id, int maxHActive)
        {
            // Only stores the values; the resolution warning picks up the new maximum at the next
            // PushToControls.
            CurrentSourceId = id;
            _maxHActive = maxHActive;
        }

        /// <summary>
        /// Enables or disables the Active Stereoscopic <c>StereoMode</c> according to if it's
        /// supported on the associated source.
        /// </summary>
        /// <param name="activeEnalbed"><c>true</c> to include the <c>StereoMode.Active</c>; <c>false</c> otherwise.</param>
        public void UpdateStereoModes(bool activeEnalbed)
        {
            // Nothing to do when Active is wanted and already listed. Any call with false rebuilds
            // the list without Active.
            if (activeEnalbed && cbStereoMode.Items.ContainsValue(StereoMode.Active))
                return;

            _isUpdatingStereoMode = true;
            var invokeChanged = false;
            var originalValue = cbStereoMode.SelectedValue;
            cbStereoMode.Items.Clear();
            // These items show ToString names, not the descriptions used in InitializeControls.
            cbStereoMode.Items.Add(new RadListDataItem(StereoMode.Off.ToString(), StereoMode.Off));
            if (activeEnalbed)
                cbStereoMode.Items.Add(new RadListDataItem(StereoMode.Active.ToString(), StereoMode.Active));
            cbStereoMode.Items.Add(new RadListDataItem(StereoMode.SideBySide.ToString(), StereoMode.SideBySide));

            // Restores the earlier selection if it is still listed. Example: Active was selected
            // and Active is now removed, so the list falls back to index 0 (Off) and the change is
            // reported once the guard drops.
            var originalDataItem = cbStereoMode.Items.GetItemByValue(originalValue);
            if (cbStereoMode.Items.Contains(originalDataItem))
                cbStereoMode.SelectedItem = originalDataItem;
            else
            {
                cbStereoMode.SelectedIndex = 0;
                invokeChanged = true;
            }

            _isUpdatingStereoMode = false;
            if(invokeChanged)
                edit_Complete(cbStereoMode, null);
        }

        /// <summary>
        /// Starts up the system management client.
        /// </summary>
        /// <param name="smc">A Projection Management Client instance.</param>
        public void Startup(SystemMgrClient smc)
        {
            // Applies the client's state now, then again each time a data change covering all
            // types is announced.
            _smc = smc;
            UpdateControlsState();
            _smc.DataObjectChanged += (s, e) =>
            {
                if (e.ChangeTypes == DataTypes.All)
                    UpdateControlsState();
            };
        }

        private void UpdateControlsState()
        {
            if (_smc == null) return;
            // Computed before the DrawingData check, so it updates even when drawing data is not
            // available yet.
            _isVirtual = _smc.IsVirtualServer(_smc.CurrentAccessType);
            if (_smc.DrawingData == null) return;
            // Frame 0 may be missing; a null frame then counts as having no capabilities.
            _smc.DrawingData.Frames.TryGetValue(0, out DrawingFrame df);
            try
            {
                editing = true;
                // Under the editing guard, so this connector change is not reported as a user
                // edit.
                cbConnector.SelectedValue = _smc.DrawingData.GetMasterFrameModelInfo().Connector;
                // Stereo controls appear only when the pixel space has stereo on and the license
                // allows it.
                cbStereoMode.Visible = lblStereoMode.Visible = _smc.DrawingData.StereoMode != PixelSpaceStereoMode.Off && GlobalSettings.License.StereoScopic;

                // Frames without the color-effects capability hide brightness, contrast, hue and
                // saturation; gamma stays visible.
                colorLevelsPanel.Visible = df?.HasCapability(ModelCapability.ColorEffects) ?? false;

                if (df?.HasCapability(ModelCapability.ChromaKeying) ?? false)
                {
                    // Contains checks keep the add and remove idempotent across repeated updates.
                    if (!uiTab1.TabPages.Contains(uiTabPageKeying))
                        uiTab1.TabPages.Add(uiTabPageKeying);
                }
                else
                {
                    if (uiTab1.TabPages.Contains(uiTabPageKeying))
                        uiTab1.TabPages.Remove(uiTabPageKeying);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, ex.GetType().Name + " occurred in UpdateControlsState: " + ex.Message);
            }
            finally
            {
                editing = false;
            }
        }

        /// <summary>
        /// May be called from any thread; SetInputIsConnectedControl marshals to the UI thread.
        /// </summary>
        public void UpdateInputStatus(bool isConnected)
        {
            _isConnectedStatus = isConnected;
            SetInputIsConnectedControl();
        }

        private void _loadResolutionButton_Click(object sender, EventArgs e)
        {
            // Pops the load menu at the button's own top-left corner.
            _resolutionContextMenu.Show(_loadResolutionButton, 0, 0);
        }

        private void _loadStandardMenuItem_Click(object sender, EventArgs e)
        {
            LoadStandardClicked?.Invoke(this, e);
        }

        private void _loadUserDefinedMenuItem_Click(object sender, EventArgs e)
        {
            LoadUserClicked?.Invoke(this, e);
        }
    }
}
