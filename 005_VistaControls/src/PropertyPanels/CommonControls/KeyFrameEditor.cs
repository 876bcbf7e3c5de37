/*
 * Edits one key frame of a layer in a WinForms panel: position and size, aspect-ratio offset,
 * crop, pan and zoom, clone mode and offsets, easing, transparency and soft edges. A frame comes
 * in through PushToControls or the KeyFrame setter. These keep a copy along with the input aspect
 * ratio and pixel space, and write the boxes with updating set so their handlers stay quiet. The
 * frame goes out through the KeyFrame getter, which copies the stored frame and overlays the
 * control values. Most number boxes are paired with a slider holding 1000 times the value;
 * upDown_changed and slider_changed keep each pair in step and end in keyframe_changed, which
 * raises KeyFrameChanged unless updating is set. The editing and EditingSliders flags make a push
 * leave the controls alone while the user types or drags, and a drag is reported once, on mouse
 * up; width and height are tied through the total aspect ratio, the input ratio plus the offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using Vista.Controls;
using Telerik.WinControls.UI;
using Janus.Windows.GridEX;
using Janus.Windows.UI.StatusBar;
using System.Security;
using Janus.Windows.UI.CommandBars;
using Vista.Controls.Themes;
using Telerik.WinControls.Themes;
using Telerik.WinControls;
using Janus.Windows.Common;
using Janus.Windows.CalendarCombo;
using Vista.Controls.ControlBaseClasses;
using Janus.Windows.UI.CommandBars.Design;
using Vista.Extensions;
using Janus.Windows.EditControls;
using FenvoRix;
using Vista.Controls.Controller;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    public partial class KeyFrameEditor : UserControl
    {
        /// <summary>Height of the clone group with no offset rows showing: the designer's height less its four 40 px rows.</summary>
        private const int DefaultCloneGroupHeight = 208 - 4 * 40;

        /// <summary>The key frame shown; edits are read from the controls into a copy of it.</summary>
        private KeyFrame _keyframe;
        /// <summary>The values a reset goes back to.</summary>
        private readonly KeyFrame _defaultKf = new KeyFrame();
        /// <summary>The aspect ratio of the layer's input; the key frame's offset is added to it.</summary>
        private float _aspectRatio;
        /// <summary>The pixel space the layer is in, for the absolute position boxes; null hides nothing but disables them.</summary>
        private PixelSpace _pixelSpace;
        /// <summary>Label, number box and slider of each clone offset row.</summary>
        private readonly List<Tuple<ZenrolioRadLabel, ZenrolioSpinEditorValueWrapper, ZenrolioTrackBar>> _cloneOffsetControls =
            new List<Tuple<ZenrolioRadLabel, ZenrolioSpinEditorValueWrapper, ZenrolioTrackBar>>();

        /// <summary>Set while the code writes the controls, so their change events report nothing.</summary>
        private bool updating;
        /// <summary>Set while the user is typing in a box; a push from outside does not overwrite it then.</summary>
        public bool editing;

        /// <summary>Raised when the user changes the key frame; read it back through KeyFrame.</summary>
        public event EventHandler KeyFrameChanged;
        /// <summary>Raised when the user asks to adjust the input config of the layer.</summary>
        public event EventHandler InputConfigLinkClicked;

        public KeyFrameEditor()
        {
            // Set before InitializeComponent, whose initial property values raise the box and
            // radio handlers; with it set the width and height handlers return early and
            // keyframe_changed raises nothing. It is cleared only after the clone rows have been
            // sized.
            updating = true;
            InitializeComponent();
            // Filled only now: the designer's initial values already raise rbCloneMode_Changed.
            _cloneOffsetControls.Add(Tuple.Create(lbCloneOffset1, udCloneOffset1, trkCloneOffset1));
            _cloneOffsetControls.Add(Tuple.Create(lbCloneOffset2, udCloneOffset2, trkCloneOffset2));
            _cloneOffsetControls.Add(Tuple.Create(lbCloneOffset3, udCloneOffset3, trkCloneOffset3));
            _cloneOffsetControls.Add(Tuple.Create(lbCloneOffset4, udCloneOffset4, trkCloneOffset4));
            // Needs the finished control tree, so it follows InitializeComponent; each track bar
            // found gets the wheel handler, which reports a wheel step as one change.
            subscribeAllZenrolioTrackBarWheelEventsToHandler(this);
            // Sizes the clone group and hides its rows now that the list is filled; with no frame
            // stored the offset count is 0, so the group gets DefaultCloneGroupHeight, 208 - 160 =
            // 48 px.
            rbCloneMode_Changed(this, EventArgs.Empty);
            updating = false;
        }

        /// <summary>True while a slider is being dragged; the change is reported once, on release.</summary>
        public bool EditingSliders { get; set; }

        /// <summary>The input's aspect ratio with the key frame's offset added.</summary>
        private float TotalAspectRatio => _aspectRatio + (float)udAROffset.Value;

        /// <summary>
        /// The key frame as edited. Setting it shows it with the aspect ratio and pixel space
        /// already known.
        /// </summary>
        public KeyFrame KeyFrame
        {
            get
            {
                // Before any frame has been pushed there is nothing to overlay, so readers get
                // null.
                if (_keyframe == null)
                    return null;
                // The stored frame stays untouched; the copy keeps every value the editor has no
                // control for, and setFromControls then writes the shown ones over it.
                var kf = new KeyFrame(_keyframe);
                setFromControls(kf);
                return kf;
            }
            // The setter reuses the aspect ratio and pixel space from the last push, so a new
            // input ratio or pixel space has to come through PushToControls.
            set { PushToControls(value, _aspectRatio, _pixelSpace, InputStereoMode.Off); }
        }

        /// <summary>
        /// Shows a key frame of a layer whose input has the given aspect ratio, in the given pixel
        /// space. While the user is typing or dragging, the controls are left as they are.
        /// </summary>
        public void PushToControls(KeyFrame kf, float aspectRatio, PixelSpace pixelSpace, InputStereoMode stereoMode)
        {
            // The copy, ratio and pixel space are stored before the early return, so even a
            // skipped push updates what the getter, the absolute-position handlers and the clone
            // rows read.
            _keyframe = kf == null ? null : new KeyFrame(kf);
            _aspectRatio = aspectRatio;
            _pixelSpace = pixelSpace;
            // A null frame or an edit in progress leaves the controls as they are; the user's
            // typed or dragged values are later read back by the getter over the newly stored
            // frame.
            if (kf == null || editing || EditingSliders)
                return;

            // With updating set, the width and height handlers return and keyframe_changed is
            // silent, but upDown_changed still runs for each box and moves its slider;
            // slider_changed ignores those moves because EditingSliders is false.
            updating = true;
            try
            {
                udDuration.Value = kf.Duration;
                udHPos.Value = (decimal)kf.HPos;
                udYPos.Value = (decimal)kf.VPos;
                udAROffset.Value = (decimal)kf.AspectRatioOffset;
                // The total box shows the input ratio plus the offset, e.g. 1.7778 + (-0.1) =
                // 1.6778.
                udARTotal.Value = (decimal)(_aspectRatio + kf.AspectRatioOffset);
                udWidth.Value = kf.HSize;
                // Reads TotalAspectRatio, which uses the offset box written just above, so that
                // write must come first. Example: width 1920 with total 1.7778 gives
                // round(1079.99) = 1080; a total of 0 or less shows 0 instead of dividing.
                udHeight.Value = TotalAspectRatio > 0 ? (decimal)Math.Round(kf.HSize / TotalAspectRatio) : 0;

                inputAbsoluteX.Enabled = inputAbsoluteY.Enabled = _pixelSpace != null;
                if (_pixelSpace != null)
                {
                    // X uses the frame's width, but Y uses the height just computed in the height
                    // box, so these writes must follow it.
                    inputAbsoluteX.Value = ConvertRelativeToPixel(kf.HPos, _pixelSpace.Rect.Width, kf.HSize);
                    inputAbsoluteY.Value = ConvertRelativeToPixel(kf.VPos, _pixelSpace.Rect.Height, (int)udHeight.Value);
                }

                udTopCrop.Value = (decimal)kf.TopCrop;
                udLeftCrop.Value = (decimal)kf.LeftCrop;
                udBottomCrop.Value = (decimal)kf.BottomCrop;
                udRightCrop.Value = (decimal)kf.RightCrop;
                // Only InputCenter checks the box; setFromControls maps unchecked back to
                // WindowCenter, so any other anchor value reads back as WindowCenter.
                chkCropReposition.Checked = kf.CropAnchor == CropAnchorTypes.InputCenter;

                udZoom.Value = (decimal)kf.Zoom;
                udPanHorz.Value = kf.PanH;
                udPanVert.Value = kf.PanV;

                // Each radio button is checked when the frame's mode matches it; a change fires
                // rbCloneMode_Changed, which here only resizes the clone group.
                rbCloneOff.IsChecked = kf.CloneMode == CloneMode.Off;
                rbCloneMirror.IsChecked = kf.CloneMode == CloneMode.Mirror;
                rbCloneOffset.IsChecked = kf.CloneMode == CloneMode.Offset;
                float[] offsets = kf.CloneOffsets;
                // Bounded by both lengths: a frame with more than four offsets shows its first
                // four, and with fewer the remaining boxes keep their earlier values.
                for (int i = 0; i < _cloneOffsetControls.Count && i < offsets.Length; i++)
                    _cloneOffsetControls[i].Item2.Value = (decimal)offsets[i];

                chkUseDefaultMotionSettings.Checked = kf.UseDefaultMotionValues;
                udEaseIn.Value = (decimal)kf.EaseIn;
                udEaseOut.Value = (decimal)kf.EaseOut;

                trkTransparency.Value = kf.Transparency;
                // It saves and restores updating, so the flag stays set for the rest of this
                // block.
                updateSoftEdgeCheckBoxes(kf);

                // The sliders follow their boxes.
                foreach (var upDown in new[] { udTopCrop, udLeftCrop, udBottomCrop, udRightCrop, udZoom, udPanHorz, udPanVert,
                                               udCloneOffset1, udCloneOffset2, udCloneOffset3, udCloneOffset4, udAROffset, udARTotal, udEaseIn, udEaseOut })
                    updateSliderFromTextbox(upDown);
                // Shows the clone rows the key frame has.
                rbCloneMode_Changed(this, EventArgs.Empty);
            }
            finally
            {
                // Cleared in finally so an exception from any assignment does not leave updating
                // set and silence every later user change.
                updating = false;
            }
        }

        /// <summary>The largest layer the frame allows; the size boxes stop there.</summary>
        public void SetMaximumKeyFrameSize(Size maximumSize)
        {
            // A zero or negative dimension leaves that box's maximum unchanged, so Size.Empty
            // changes nothing.
            if (maximumSize.Width > 0)
                udWidth.Maximum = maximumSize.Width;
            if (maximumSize.Height > 0)
                udHeight.Maximum = maximumSize.Height;
        }

        /// <summary>Copies the controls into kf; values the editor does not show are left as they are.</summary>
        private void setFromControls(KeyFrame kf)
        {
            // The casts to int truncate any fraction in the box value.
            kf.Duration = (int)udDuration.Value;
            kf.HPos = (float)udHPos.Value;
            kf.VPos = (float)udYPos.Value;
            kf.HSize = (int)udWidth.Value;
            kf.AspectRatioOffset = (float)udAROffset.Value;
            // Runs after the offset is read, so the frame does not leave with a total ratio below
            // 0.05 while the input ratio is known.
            sanityCheckAspectRatioOffset(kf);

            kf.TopCrop = (float)udTopCrop.Value;
            kf.LeftCrop = (float)udLeftCrop.Value;
            kf.BottomCrop = (float)udBottomCrop.Value;
            kf.RightCrop = (float)udRightCrop.Value;
            kf.CropAnchor = chkCropReposition.Checked ? CropAnchorTypes.InputCenter : CropAnchorTypes.WindowCenter;

            kf.Zoom = (float)udZoom.Value;
            kf.PanH = (int)udPanHorz.Value;
            kf.PanV = (int)udPanVert.Value;

            // Offset is tested before Mirror, and with neither button checked the frame gets Off.
            kf.CloneMode = rbCloneOffset.IsChecked ? CloneMode.Offset : rbCloneMirror.IsChecked ? CloneMode.Mirror : CloneMode.Off;
            // Of the four offset boxes only the first is read back here, into CloneOffset; the
            // others are not read.
            kf.CloneOffset = (float)udCloneOffset1.Value;

            kf.UseDefaultMotionValues = chkUseDefaultMotionSettings.Checked;
            kf.EaseIn = (float)udEaseIn.Value;
            kf.EaseOut = (float)udEaseOut.Value;

            // The selector holds a float stepping by 1 from 0 to 255; the cast drops any fraction.
            kf.Transparency = (int)trkTransparency.Value;
            kf.BorderOutsideSoftLeft = chkSoftLeft.Checked;
            kf.BorderOutsideSoftRight = chkSoftRight.Checked;
            kf.BorderOutsideSoftTop = chkSoftTop.Checked;
            kf.BorderOutsideSoftBottom = chkSoftBottom.Checked;
        }

        /// <summary>Shows which outside edges of kf are soft; All is checked when all four are.</summary>
        private void updateSoftEdgeCheckBoxes(KeyFrame kf)
        {
            // With no frame stored the boxes keep their state.
            if (kf == null)
                return;
            // Restoring the saved value lets this run inside PushToControls without clearing
            // updating early, and from handlers without leaving it set.
            bool wasUpdating = updating;
            updating = true;
            chkSoftLeft.Checked = kf.BorderOutsideSoftLeft;
            chkSoftRight.Checked = kf.BorderOutsideSoftRight;
            chkSoftTop.Checked = kf.BorderOutsideSoftTop;
            chkSoftBottom.Checked = kf.BorderOutsideSoftBottom;
            // All is derived from the four edges rather than stored in the frame.
            chkSoftAll.Checked = kf.BorderOutsideSoftLeft && kf.BorderOutsideSoftRight && kf.BorderOutsideSoftTop && kf.BorderOutsideSoftBottom;
            updating = wasUpdating;
        }

        protected void OnInputConfigLinkClicked()
        {
            // With no subscriber nothing happens.
            InputConfigLinkClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the control tree, ranges and handler wiring. The ranges carry the slider scale:
        /// crop boxes up to 1 against sliders up to 1000, zoom 1 to 20 against 1000 to 20000, clone
        /// offsets ±3 against ±3000, aspect-ratio offset ±20 against ±20000, total up to 20 against
        /// up to 20000, and easing up to 1 against up to 1000. Pan boxes and sliders share ±2048.
        /// Changing one side of a pair without the other breaks the ×1000 conversions further down.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxClone = new Telerik.WinControls.UI.RadGroupBox();
            this.lbCloneOffset4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lbCloneOffset3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lbCloneOffset2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lbCloneOffset1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udCloneOffset4 = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udCloneOffset3 = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udCloneOffset2 = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udCloneOffset1 = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.trkCloneOffset4 = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.rbCloneOffset = new Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton();
            this.trkCloneOffset3 = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.rbCloneMirror = new Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton();
            this.trkCloneOffset2 = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.rbCloneOff = new Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton();
            this.trkCloneOffset1 = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.groupBoxSizeAndPosition = new Telerik.WinControls.UI.RadGroupBox();
            this.tbArLock = new Vista.Controls.ControlBaseClasses.ZenrolioRadToggleButton();
            this.udHeight = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.zenrolioRadLabel3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.inputAbsoluteX = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.inputAbsoluteY = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.labelAbsoluteX = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.labelAbsoluteY = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udHPos = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udWidth = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udYPos = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udDuration = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label17 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label18 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label19 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.uiContextMenu1 = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.chkAllContainer1 = new Janus.Windows.UI.CommandBars.UICommand("chkAllContainer");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.chkLeftContainer1 = new Janus.Windows.UI.CommandBars.UICommand("chkLeftContainer");
            this.chkRightContainer1 = new Janus.Windows.UI.CommandBars.UICommand("chkRightContainer");
            this.chkTopContainer1 = new Janus.Windows.UI.CommandBars.UICommand("chkTopContainer");
            this.chkBottomContainer1 = new Janus.Windows.UI.CommandBars.UICommand("chkBottomContainer");
            this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.groupBoxAttributes = new Telerik.WinControls.UI.RadGroupBox();
            this.tabCropPan = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageView();
            this.tabCrop = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage();
            this.chkCropReposition = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.trkTopCrop = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.label11 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label12 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.trkLeftCrop = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.trkBottomCrop = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.label13 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.trkRightCrop = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.label14 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.btnResetCrop = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.udTopCrop = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udLeftCrop = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udBottomCrop = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udRightCrop = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.tabPage1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage();
            this.trkAROffset = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.label22 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.btnARReset = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.trkARTotal = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.udAROffset = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.pnlARTotal = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.udARTotal = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.lnkAdjustInputConfig = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.lblInputConfigAR = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label23 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.tabPan = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage();
            this.btnResetPan = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.trkZoom = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.label10 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label20 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.trkPanHorz = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.trkPanVert = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.label21 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udZoom = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udPanHorz = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udPanVert = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.tabMotion = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage();
            this.pnlMotionOptions = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.zenrolioRadLabel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udEaseOut = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udEaseIn = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.zenrolioRadLabel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.trkEaseOut = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.trkEaseIn = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.chkUseDefaultMotionSettings = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.btnResetMotion = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.tabTransparency = new Telerik.WinControls.UI.RadPageViewPage();
            this.trkTransparency = new ZenrolioTrackBarUpDownSelector();
            this.btnTransparencyReset = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            this.toolTip = new Telerik.WinControls.RadToolTip(this.components);
            this.chkSoftBottom = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkSoftTop = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkSoftRight = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkSoftLeft = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkSoftAll = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkAllContainer = new Janus.Windows.UI.CommandBars.UICommand("chkAllContainer");
            this.chkLeftContainer = new Janus.Windows.UI.CommandBars.UICommand("chkLeftContainer");
            this.chkRightContainer = new Janus.Windows.UI.CommandBars.UICommand("chkRightContainer");
            this.chkTopContainer = new Janus.Windows.UI.CommandBars.UICommand("chkTopContainer");
            this.chkBottomContainer = new Janus.Windows.UI.CommandBars.UICommand("chkBottomContainer");
            this.customDarkTheme1 = new Vista.Controls.Themes.CustomDarkTheme();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxClone)).BeginInit();
            this.groupBoxClone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbCloneOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbCloneMirror)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbCloneOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSizeAndPosition)).BeginInit();
            this.groupBoxSizeAndPosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbArLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputAbsoluteX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputAbsoluteY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelAbsoluteX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelAbsoluteY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udYPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAttributes)).BeginInit();
            this.groupBoxAttributes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabCropPan)).BeginInit();
            this.tabCropPan.SuspendLayout();
            this.tabCrop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCropReposition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkTopCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkLeftCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBottomCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkRightCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResetCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTopCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLeftCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBottomCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRightCrop)).BeginInit();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkAROffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnARReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkARTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udAROffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlARTotal)).BeginInit();
            this.pnlARTotal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udARTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInputConfigAR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).BeginInit();
            this.tabPan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnResetPan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkPanHorz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkPanVert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPanHorz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPanVert)).BeginInit();
            this.tabMotion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMotionOptions)).BeginInit();
            this.pnlMotionOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEaseOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEaseIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseDefaultMotionSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResetMotion)).BeginInit();
            this.tabTransparency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnTransparencyReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftAll)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxClone
            // 
            this.groupBoxClone.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBoxClone.Controls.Add(this.lbCloneOffset4);
            this.groupBoxClone.Controls.Add(this.lbCloneOffset3);
            this.groupBoxClone.Controls.Add(this.lbCloneOffset2);
            this.groupBoxClone.Controls.Add(this.lbCloneOffset1);
            this.groupBoxClone.Controls.Add(this.udCloneOffset4);
            this.groupBoxClone.Controls.Add(this.udCloneOffset3);
            this.groupBoxClone.Controls.Add(this.udCloneOffset2);
            this.groupBoxClone.Controls.Add(this.udCloneOffset1);
            this.groupBoxClone.Controls.Add(this.trkCloneOffset4);
            this.groupBoxClone.Controls.Add(this.rbCloneOffset);
            this.groupBoxClone.Controls.Add(this.trkCloneOffset3);
            this.groupBoxClone.Controls.Add(this.rbCloneMirror);
            this.groupBoxClone.Controls.Add(this.trkCloneOffset2);
            this.groupBoxClone.Controls.Add(this.rbCloneOff);
            this.groupBoxClone.Controls.Add(this.trkCloneOffset1);
            this.groupBoxClone.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxClone.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F);
            this.groupBoxClone.HeaderText = "Clone";
            this.groupBoxClone.Location = new System.Drawing.Point(0, 249);
            this.groupBoxClone.Name = "groupBoxClone";
            this.groupBoxClone.Size = new System.Drawing.Size(240, 208);
            this.groupBoxClone.TabIndex = 4;
            this.groupBoxClone.Text = "Clone";
            this.groupBoxClone.ThemeName = "CustomDarkTheme";
            // 
            // lbCloneOffset4
            // 
            this.lbCloneOffset4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lbCloneOffset4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lbCloneOffset4.Location = new System.Drawing.Point(7, 169);
            this.lbCloneOffset4.Name = "lbCloneOffset4";
            // 
            // 
            // 
            this.lbCloneOffset4.RootElement.UseDefaultDisabledPaint = false;
            this.lbCloneOffset4.Size = new System.Drawing.Size(15, 19);
            this.lbCloneOffset4.TabIndex = 7;
            this.lbCloneOffset4.Text = "4:";
            this.lbCloneOffset4.ThemeName = "CustomDarkTheme";
            this.lbCloneOffset4.Visible = false;
            // 
            // lbCloneOffset3
            // 
            this.lbCloneOffset3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lbCloneOffset3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lbCloneOffset3.Location = new System.Drawing.Point(7, 129);
            this.lbCloneOffset3.Name = "lbCloneOffset3";
            // 
            // 
            // 
            this.lbCloneOffset3.RootElement.UseDefaultDisabledPaint = false;
            this.lbCloneOffset3.Size = new System.Drawing.Size(15, 19);
            this.lbCloneOffset3.TabIndex = 7;
            this.lbCloneOffset3.Text = "3:";
            this.lbCloneOffset3.ThemeName = "CustomDarkTheme";
            this.lbCloneOffset3.Visible = false;
            // 
            // lbCloneOffset2
            // 
            this.lbCloneOffset2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lbCloneOffset2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lbCloneOffset2.Location = new System.Drawing.Point(7, 89);
            this.lbCloneOffset2.Name = "lbCloneOffset2";
            // 
            // 
            // 
            this.lbCloneOffset2.RootElement.UseDefaultDisabledPaint = false;
            this.lbCloneOffset2.Size = new System.Drawing.Size(15, 19);
            this.lbCloneOffset2.TabIndex = 7;
            this.lbCloneOffset2.Text = "2:";
            this.lbCloneOffset2.ThemeName = "CustomDarkTheme";
            this.lbCloneOffset2.Visible = false;
            // 
            // lbCloneOffset1
            // 
            this.lbCloneOffset1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lbCloneOffset1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lbCloneOffset1.Location = new System.Drawing.Point(7, 49);
            this.lbCloneOffset1.Name = "lbCloneOffset1";
            // 
            // 
            // 
            this.lbCloneOffset1.RootElement.UseDefaultDisabledPaint = false;
            this.lbCloneOffset1.Size = new System.Drawing.Size(15, 19);
            this.lbCloneOffset1.TabIndex = 7;
            this.lbCloneOffset1.Text = "1:";
            this.lbCloneOffset1.ThemeName = "CustomDarkTheme";
            this.lbCloneOffset1.Visible = false;
            // 
            // udCloneOffset4
            // 
            this.udCloneOffset4.AutoSize = false;
            this.udCloneOffset4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCloneOffset4.DecimalPlaces = 3;
            this.udCloneOffset4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCloneOffset4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCloneOffset4.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udCloneOffset4.Location = new System.Drawing.Point(28, 165);
            this.udCloneOffset4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.udCloneOffset4.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.udCloneOffset4.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset4.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            -2147483648});
            this.udCloneOffset4.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset4.Name = "udCloneOffset4";
            this.udCloneOffset4.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udCloneOffset4.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset4.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset4.RootElement.UseDefaultDisabledPaint = false;
            this.udCloneOffset4.Size = new System.Drawing.Size(200, 24);
            this.udCloneOffset4.TabIndex = 5;
            this.udCloneOffset4.TabStop = false;
            this.udCloneOffset4.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCloneOffset4.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCloneOffset4.ThemeName = "CustomDarkTheme";
            this.udCloneOffset4.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCloneOffset4.Visible = false;
            this.udCloneOffset4.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udCloneOffset4.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udCloneOffset4.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udCloneOffset4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udCloneOffset4.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udCloneOffset3
            // 
            this.udCloneOffset3.AutoSize = false;
            this.udCloneOffset3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCloneOffset3.DecimalPlaces = 3;
            this.udCloneOffset3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCloneOffset3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCloneOffset3.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udCloneOffset3.Location = new System.Drawing.Point(28, 125);
            this.udCloneOffset3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.udCloneOffset3.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.udCloneOffset3.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset3.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            -2147483648});
            this.udCloneOffset3.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset3.Name = "udCloneOffset3";
            this.udCloneOffset3.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udCloneOffset3.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset3.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset3.RootElement.UseDefaultDisabledPaint = false;
            this.udCloneOffset3.Size = new System.Drawing.Size(200, 24);
            this.udCloneOffset3.TabIndex = 5;
            this.udCloneOffset3.TabStop = false;
            this.udCloneOffset3.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCloneOffset3.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCloneOffset3.ThemeName = "CustomDarkTheme";
            this.udCloneOffset3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCloneOffset3.Visible = false;
            this.udCloneOffset3.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udCloneOffset3.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udCloneOffset3.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udCloneOffset3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udCloneOffset3.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udCloneOffset2
            // 
            this.udCloneOffset2.AutoSize = false;
            this.udCloneOffset2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCloneOffset2.DecimalPlaces = 3;
            this.udCloneOffset2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCloneOffset2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCloneOffset2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udCloneOffset2.Location = new System.Drawing.Point(28, 85);
            this.udCloneOffset2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.udCloneOffset2.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.udCloneOffset2.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset2.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            -2147483648});
            this.udCloneOffset2.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset2.Name = "udCloneOffset2";
            this.udCloneOffset2.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udCloneOffset2.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset2.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset2.RootElement.UseDefaultDisabledPaint = false;
            this.udCloneOffset2.Size = new System.Drawing.Size(200, 24);
            this.udCloneOffset2.TabIndex = 5;
            this.udCloneOffset2.TabStop = false;
            this.udCloneOffset2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCloneOffset2.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCloneOffset2.ThemeName = "CustomDarkTheme";
            this.udCloneOffset2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCloneOffset2.Visible = false;
            this.udCloneOffset2.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udCloneOffset2.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udCloneOffset2.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udCloneOffset2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udCloneOffset2.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udCloneOffset1
            // 
            this.udCloneOffset1.AutoSize = false;
            this.udCloneOffset1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCloneOffset1.DecimalPlaces = 3;
            this.udCloneOffset1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCloneOffset1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCloneOffset1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udCloneOffset1.Location = new System.Drawing.Point(28, 45);
            this.udCloneOffset1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.udCloneOffset1.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.udCloneOffset1.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset1.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            -2147483648});
            this.udCloneOffset1.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset1.Name = "udCloneOffset1";
            this.udCloneOffset1.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udCloneOffset1.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCloneOffset1.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udCloneOffset1.RootElement.UseDefaultDisabledPaint = false;
            this.udCloneOffset1.Size = new System.Drawing.Size(200, 24);
            this.udCloneOffset1.TabIndex = 5;
            this.udCloneOffset1.TabStop = false;
            this.udCloneOffset1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCloneOffset1.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udCloneOffset1.ThemeName = "CustomDarkTheme";
            this.udCloneOffset1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCloneOffset1.Visible = false;
            this.udCloneOffset1.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udCloneOffset1.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udCloneOffset1.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udCloneOffset1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udCloneOffset1.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // trkCloneOffset4
            // 
            this.trkCloneOffset4.AutoSize = false;
            this.trkCloneOffset4.Location = new System.Drawing.Point(23, 190);
            this.trkCloneOffset4.Maximum = 3000;
            this.trkCloneOffset4.Minimum = -3000;
            this.trkCloneOffset4.Name = "trkCloneOffset4";
            this.trkCloneOffset4.Size = new System.Drawing.Size(210, 16);
            this.trkCloneOffset4.TabIndex = 6;
            this.trkCloneOffset4.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkCloneOffset4.Visible = false;
            this.trkCloneOffset4.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkCloneOffset4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkCloneOffset4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // rbCloneOffset
            // 
            this.rbCloneOffset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbCloneOffset.Location = new System.Drawing.Point(154, 21);
            this.rbCloneOffset.Name = "rbCloneOffset";
            // 
            // 
            // 
            this.rbCloneOffset.RootElement.UseDefaultDisabledPaint = false;
            this.rbCloneOffset.Size = new System.Drawing.Size(52, 19);
            this.rbCloneOffset.TabIndex = 3;
            this.rbCloneOffset.Text = "Offset";
            this.rbCloneOffset.ThemeName = "CustomDarkTheme";
            this.rbCloneOffset.CheckStateChanged += new System.EventHandler(this.rbCloneMode_Changed);
            // 
            // trkCloneOffset3
            // 
            this.trkCloneOffset3.AutoSize = false;
            this.trkCloneOffset3.Location = new System.Drawing.Point(23, 150);
            this.trkCloneOffset3.Maximum = 3000;
            this.trkCloneOffset3.Minimum = -3000;
            this.trkCloneOffset3.Name = "trkCloneOffset3";
            this.trkCloneOffset3.Size = new System.Drawing.Size(210, 16);
            this.trkCloneOffset3.TabIndex = 6;
            this.trkCloneOffset3.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkCloneOffset3.Visible = false;
            this.trkCloneOffset3.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkCloneOffset3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkCloneOffset3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // rbCloneMirror
            // 
            this.rbCloneMirror.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbCloneMirror.Location = new System.Drawing.Point(92, 21);
            this.rbCloneMirror.Name = "rbCloneMirror";
            // 
            // 
            // 
            this.rbCloneMirror.RootElement.UseDefaultDisabledPaint = false;
            this.rbCloneMirror.Size = new System.Drawing.Size(52, 19);
            this.rbCloneMirror.TabIndex = 2;
            this.rbCloneMirror.Text = "Mirror";
            this.rbCloneMirror.ThemeName = "CustomDarkTheme";
            this.rbCloneMirror.CheckStateChanged += new System.EventHandler(this.rbCloneMode_Changed);
            // 
            // trkCloneOffset2
            // 
            this.trkCloneOffset2.AutoSize = false;
            this.trkCloneOffset2.Location = new System.Drawing.Point(23, 110);
            this.trkCloneOffset2.Maximum = 3000;
            this.trkCloneOffset2.Minimum = -3000;
            this.trkCloneOffset2.Name = "trkCloneOffset2";
            this.trkCloneOffset2.Size = new System.Drawing.Size(210, 16);
            this.trkCloneOffset2.TabIndex = 6;
            this.trkCloneOffset2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkCloneOffset2.Visible = false;
            this.trkCloneOffset2.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkCloneOffset2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkCloneOffset2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // rbCloneOff
            // 
            this.rbCloneOff.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbCloneOff.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbCloneOff.Location = new System.Drawing.Point(38, 21);
            this.rbCloneOff.Name = "rbCloneOff";
            // 
            // 
            // 
            this.rbCloneOff.RootElement.UseDefaultDisabledPaint = false;
            this.rbCloneOff.Size = new System.Drawing.Size(38, 19);
            this.rbCloneOff.TabIndex = 1;
            this.rbCloneOff.Text = "Off";
            this.rbCloneOff.ThemeName = "CustomDarkTheme";
            this.rbCloneOff.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.rbCloneOff.CheckStateChanged += new System.EventHandler(this.rbCloneMode_Changed);
            // 
            // trkCloneOffset1
            // 
            this.trkCloneOffset1.AutoSize = false;
            this.trkCloneOffset1.Location = new System.Drawing.Point(23, 70);
            this.trkCloneOffset1.Maximum = 3000;
            this.trkCloneOffset1.Minimum = -3000;
            this.trkCloneOffset1.Name = "trkCloneOffset1";
            this.trkCloneOffset1.Size = new System.Drawing.Size(210, 16);
            this.trkCloneOffset1.TabIndex = 6;
            this.trkCloneOffset1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkCloneOffset1.Visible = false;
            this.trkCloneOffset1.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkCloneOffset1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkCloneOffset1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // groupBoxSizeAndPosition
            // 
            this.groupBoxSizeAndPosition.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBoxSizeAndPosition.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxSizeAndPosition.Controls.Add(this.tbArLock);
            this.groupBoxSizeAndPosition.Controls.Add(this.udHeight);
            this.groupBoxSizeAndPosition.Controls.Add(this.zenrolioRadLabel3);
            this.groupBoxSizeAndPosition.Controls.Add(this.inputAbsoluteX);
            this.groupBoxSizeAndPosition.Controls.Add(this.inputAbsoluteY);
            this.groupBoxSizeAndPosition.Controls.Add(this.labelAbsoluteX);
            this.groupBoxSizeAndPosition.Controls.Add(this.labelAbsoluteY);
            this.groupBoxSizeAndPosition.Controls.Add(this.udHPos);
            this.groupBoxSizeAndPosition.Controls.Add(this.udWidth);
            this.groupBoxSizeAndPosition.Controls.Add(this.udYPos);
            this.groupBoxSizeAndPosition.Controls.Add(this.udDuration);
            this.groupBoxSizeAndPosition.Controls.Add(this.label17);
            this.groupBoxSizeAndPosition.Controls.Add(this.label18);
            this.groupBoxSizeAndPosition.Controls.Add(this.label19);
            this.groupBoxSizeAndPosition.Controls.Add(this.label3);
            this.groupBoxSizeAndPosition.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxSizeAndPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F);
            this.groupBoxSizeAndPosition.HeaderText = "Size / Position";
            this.groupBoxSizeAndPosition.Location = new System.Drawing.Point(0, 8);
            this.groupBoxSizeAndPosition.Name = "groupBoxSizeAndPosition";
            this.groupBoxSizeAndPosition.Size = new System.Drawing.Size(240, 241);
            this.groupBoxSizeAndPosition.TabIndex = 1;
            this.groupBoxSizeAndPosition.Text = "Size / Position";
            this.groupBoxSizeAndPosition.ThemeName = "CustomDarkTheme";
            // 
            // tbArLock
            // 
            this.tbArLock.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tbArLock.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.tbArLock.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.tbArLock.Image = global::Vista.Controls.Properties.Resources.ChainLinkLocked;
            this.tbArLock.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.tbArLock.Location = new System.Drawing.Point(202, 147);
            this.tbArLock.Name = "tbArLock";
            // 
            // 
            // 
            this.tbArLock.RootElement.UseDefaultDisabledPaint = false;
            this.tbArLock.Size = new System.Drawing.Size(26, 54);
            this.tbArLock.TabIndex = 11;
            this.tbArLock.ThemeName = "CustomDarkTheme";
            this.tbArLock.ToggleOffImage = global::Vista.Controls.Properties.Resources.ChainLinkUnlocked;
            this.tbArLock.ToggleOnImage = global::Vista.Controls.Properties.Resources.ChainLinkLocked;
            this.tbArLock.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.tbArLock.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.tbArLock_ToggleStateChanged);
            // 
            // udHeight
            // 
            this.udHeight.AutoSize = false;
            this.udHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udHeight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udHeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udHeight.Location = new System.Drawing.Point(88, 177);
            this.udHeight.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udHeight.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udHeight.MinimumSize = new System.Drawing.Size(0, 24);
            this.udHeight.Name = "udHeight";
            this.udHeight.NullableValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udHeight.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udHeight.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udHeight.RootElement.UseDefaultDisabledPaint = false;
            this.udHeight.Size = new System.Drawing.Size(108, 24);
            this.udHeight.TabIndex = 10;
            this.udHeight.TabStop = false;
            this.udHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udHeight.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udHeight.ThemeName = "CustomDarkTheme";
            this.udHeight.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udHeight.ValueChanged += new System.EventHandler(this.udHeight_ValueChanged);
            this.udHeight.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udHeight.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udHeight.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // zenrolioRadLabel3
            // 
            this.zenrolioRadLabel3.AutoSize = false;
            this.zenrolioRadLabel3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel3.Location = new System.Drawing.Point(14, 180);
            this.zenrolioRadLabel3.Name = "zenrolioRadLabel3";
            // 
            // 
            // 
            this.zenrolioRadLabel3.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel3.Size = new System.Drawing.Size(60, 18);
            this.zenrolioRadLabel3.TabIndex = 9;
            this.zenrolioRadLabel3.Text = "Height";
            this.zenrolioRadLabel3.ThemeName = "CustomDarkTheme";
            // 
            // inputAbsoluteX
            // 
            this.inputAbsoluteX.AutoSize = false;
            this.inputAbsoluteX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.inputAbsoluteX.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.inputAbsoluteX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.inputAbsoluteX.Location = new System.Drawing.Point(88, 87);
            this.inputAbsoluteX.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.inputAbsoluteX.MaximumSize = new System.Drawing.Size(1000, 24);
            this.inputAbsoluteX.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.inputAbsoluteX.MinimumSize = new System.Drawing.Size(0, 24);
            this.inputAbsoluteX.Name = "inputAbsoluteX";
            // 
            // 
            // 
            this.inputAbsoluteX.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.inputAbsoluteX.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.inputAbsoluteX.RootElement.UseDefaultDisabledPaint = false;
            this.inputAbsoluteX.Size = new System.Drawing.Size(140, 24);
            this.inputAbsoluteX.TabIndex = 7;
            this.inputAbsoluteX.TabStop = false;
            this.inputAbsoluteX.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.inputAbsoluteX.TextBoxBackColor = System.Drawing.Color.Empty;
            this.inputAbsoluteX.ThemeName = "CustomDarkTheme";
            this.inputAbsoluteX.ValueChanged += new System.EventHandler(this.AbsoluteXValueChanged);
            this.inputAbsoluteX.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.inputAbsoluteX.Enter += new System.EventHandler(this.OnEditorEnter);
            this.inputAbsoluteX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.inputAbsoluteX.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // inputAbsoluteY
            // 
            this.inputAbsoluteY.AutoSize = false;
            this.inputAbsoluteY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.inputAbsoluteY.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.inputAbsoluteY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.inputAbsoluteY.Location = new System.Drawing.Point(88, 117);
            this.inputAbsoluteY.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.inputAbsoluteY.MaximumSize = new System.Drawing.Size(1000, 24);
            this.inputAbsoluteY.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.inputAbsoluteY.MinimumSize = new System.Drawing.Size(0, 24);
            this.inputAbsoluteY.Name = "inputAbsoluteY";
            // 
            // 
            // 
            this.inputAbsoluteY.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.inputAbsoluteY.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.inputAbsoluteY.RootElement.UseDefaultDisabledPaint = false;
            this.inputAbsoluteY.Size = new System.Drawing.Size(140, 24);
            this.inputAbsoluteY.TabIndex = 8;
            this.inputAbsoluteY.TabStop = false;
            this.inputAbsoluteY.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.inputAbsoluteY.TextBoxBackColor = System.Drawing.Color.Empty;
            this.inputAbsoluteY.ThemeName = "CustomDarkTheme";
            this.inputAbsoluteY.ValueChanged += new System.EventHandler(this.AbsoluteYValueChanged);
            this.inputAbsoluteY.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.inputAbsoluteY.Enter += new System.EventHandler(this.OnEditorEnter);
            this.inputAbsoluteY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.inputAbsoluteY.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // labelAbsoluteX
            // 
            this.labelAbsoluteX.AutoSize = false;
            this.labelAbsoluteX.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.labelAbsoluteX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.labelAbsoluteX.Location = new System.Drawing.Point(14, 87);
            this.labelAbsoluteX.Name = "labelAbsoluteX";
            // 
            // 
            // 
            this.labelAbsoluteX.RootElement.UseDefaultDisabledPaint = false;
            this.labelAbsoluteX.Size = new System.Drawing.Size(60, 22);
            this.labelAbsoluteX.TabIndex = 5;
            this.labelAbsoluteX.Text = "Absolute X";
            this.labelAbsoluteX.ThemeName = "CustomDarkTheme";
            // 
            // labelAbsoluteY
            // 
            this.labelAbsoluteY.AutoSize = false;
            this.labelAbsoluteY.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.labelAbsoluteY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.labelAbsoluteY.Location = new System.Drawing.Point(14, 117);
            this.labelAbsoluteY.Name = "labelAbsoluteY";
            // 
            // 
            // 
            this.labelAbsoluteY.RootElement.UseDefaultDisabledPaint = false;
            this.labelAbsoluteY.Size = new System.Drawing.Size(60, 22);
            this.labelAbsoluteY.TabIndex = 6;
            this.labelAbsoluteY.Text = "Absolute Y";
            this.labelAbsoluteY.ThemeName = "CustomDarkTheme";
            // 
            // udHPos
            // 
            this.udHPos.AutoSize = false;
            this.udHPos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udHPos.DecimalPlaces = 6;
            this.udHPos.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udHPos.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udHPos.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.udHPos.Location = new System.Drawing.Point(88, 27);
            this.udHPos.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udHPos.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udHPos.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.udHPos.MinimumSize = new System.Drawing.Size(0, 24);
            this.udHPos.Name = "udHPos";
            this.udHPos.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udHPos.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udHPos.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udHPos.RootElement.UseDefaultDisabledPaint = false;
            this.udHPos.Size = new System.Drawing.Size(140, 24);
            this.udHPos.TabIndex = 1;
            this.udHPos.TabStop = false;
            this.udHPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udHPos.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udHPos.ThemeName = "CustomDarkTheme";
            this.udHPos.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udHPos.ValueChanged += new System.EventHandler(this.keyframe_changed);
            this.udHPos.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udHPos.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udHPos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udHPos.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udWidth
            // 
            this.udWidth.AutoSize = false;
            this.udWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udWidth.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udWidth.Location = new System.Drawing.Point(88, 147);
            this.udWidth.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udWidth.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udWidth.MinimumSize = new System.Drawing.Size(0, 24);
            this.udWidth.Name = "udWidth";
            this.udWidth.NullableValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udWidth.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udWidth.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udWidth.RootElement.UseDefaultDisabledPaint = false;
            this.udWidth.Size = new System.Drawing.Size(108, 24);
            this.udWidth.TabIndex = 3;
            this.udWidth.TabStop = false;
            this.udWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udWidth.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udWidth.ThemeName = "CustomDarkTheme";
            this.udWidth.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udWidth.ValueChanged += new System.EventHandler(this.udWidth_ValueChanged);
            this.udWidth.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udWidth.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udWidth.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udYPos
            // 
            this.udYPos.AutoSize = false;
            this.udYPos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udYPos.DecimalPlaces = 6;
            this.udYPos.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udYPos.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udYPos.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.udYPos.Location = new System.Drawing.Point(88, 57);
            this.udYPos.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udYPos.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udYPos.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.udYPos.MinimumSize = new System.Drawing.Size(0, 24);
            this.udYPos.Name = "udYPos";
            this.udYPos.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udYPos.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udYPos.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udYPos.RootElement.UseDefaultDisabledPaint = false;
            this.udYPos.Size = new System.Drawing.Size(140, 24);
            this.udYPos.TabIndex = 2;
            this.udYPos.TabStop = false;
            this.udYPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udYPos.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udYPos.ThemeName = "CustomDarkTheme";
            this.udYPos.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udYPos.ValueChanged += new System.EventHandler(this.keyframe_changed);
            this.udYPos.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udYPos.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udYPos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udYPos.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udDuration
            // 
            this.udDuration.AutoSize = false;
            this.udDuration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udDuration.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udDuration.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udDuration.Location = new System.Drawing.Point(88, 207);
            this.udDuration.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udDuration.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udDuration.MinimumSize = new System.Drawing.Size(0, 24);
            this.udDuration.Name = "udDuration";
            this.udDuration.NullableValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udDuration.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udDuration.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udDuration.RootElement.UseDefaultDisabledPaint = false;
            this.udDuration.Size = new System.Drawing.Size(140, 24);
            this.udDuration.TabIndex = 4;
            this.udDuration.TabStop = false;
            this.udDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udDuration.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udDuration.ThemeName = "CustomDarkTheme";
            this.udDuration.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udDuration.ValueChanged += new System.EventHandler(this.keyframe_changed);
            this.udDuration.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udDuration.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udDuration.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udDuration.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // label17
            // 
            this.label17.AutoSize = false;
            this.label17.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label17.Location = new System.Drawing.Point(14, 27);
            this.label17.Name = "label17";
            // 
            // 
            // 
            this.label17.RootElement.UseDefaultDisabledPaint = false;
            this.label17.Size = new System.Drawing.Size(60, 22);
            this.label17.TabIndex = 0;
            this.label17.Text = "X Position";
            this.label17.ThemeName = "CustomDarkTheme";
            // 
            // label18
            // 
            this.label18.AutoSize = false;
            this.label18.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label18.Location = new System.Drawing.Point(14, 150);
            this.label18.Name = "label18";
            // 
            // 
            // 
            this.label18.RootElement.UseDefaultDisabledPaint = false;
            this.label18.Size = new System.Drawing.Size(60, 18);
            this.label18.TabIndex = 0;
            this.label18.Text = "Width";
            this.label18.ThemeName = "CustomDarkTheme";
            // 
            // label19
            // 
            this.label19.AutoSize = false;
            this.label19.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label19.Location = new System.Drawing.Point(14, 57);
            this.label19.Name = "label19";
            // 
            // 
            // 
            this.label19.RootElement.UseDefaultDisabledPaint = false;
            this.label19.Size = new System.Drawing.Size(60, 22);
            this.label19.TabIndex = 0;
            this.label19.Text = "Y Position";
            this.label19.ThemeName = "CustomDarkTheme";
            // 
            // label3
            // 
            this.label3.AutoSize = false;
            this.label3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label3.Location = new System.Drawing.Point(14, 207);
            this.label3.Name = "label3";
            // 
            // 
            // 
            this.label3.RootElement.UseDefaultDisabledPaint = false;
            this.label3.Size = new System.Drawing.Size(60, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Duration";
            this.label3.ThemeName = "CustomDarkTheme";
            // 
            // uiContextMenu1
            // 
            this.uiContextMenu1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.chkAllContainer1,
            this.Separator1,
            this.chkLeftContainer1,
            this.chkRightContainer1,
            this.chkTopContainer1,
            this.chkBottomContainer1});
            this.uiContextMenu1.Key = "ContextSoftEdges";
            this.uiContextMenu1.UseThemes = Janus.Windows.UI.InheritableBoolean.True;
            this.uiContextMenu1.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.uiContextMenu1.Popup += new System.EventHandler(this.uiContextMenu1_Popup);
            // 
            // chkAllContainer1
            // 
            this.chkAllContainer1.Key = "chkAllContainer";
            this.chkAllContainer1.Name = "chkAllContainer1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // chkLeftContainer1
            // 
            this.chkLeftContainer1.Key = "chkLeftContainer";
            this.chkLeftContainer1.Name = "chkLeftContainer1";
            // 
            // chkRightContainer1
            // 
            this.chkRightContainer1.Key = "chkRightContainer";
            this.chkRightContainer1.Name = "chkRightContainer1";
            // 
            // chkTopContainer1
            // 
            this.chkTopContainer1.Key = "chkTopContainer";
            this.chkTopContainer1.Name = "chkTopContainer1";
            // 
            // chkBottomContainer1
            // 
            this.chkBottomContainer1.Key = "chkBottomContainer";
            this.chkBottomContainer1.Name = "chkBottomContainer1";
            // 
            // cmdMgr
            // 
            this.cmdMgr.BottomRebar = this.BottomRebar1;
            this.cmdMgr.ContainerControl = null;
            // 
            // cmdMgr.EditContextMenu
            // 
            this.cmdMgr.EditContextMenu.Key = "";
            this.cmdMgr.Id = new System.Guid("1032476e-f578-4955-a974-7de207a99cb4");
            this.cmdMgr.LeftRebar = this.LeftRebar1;
            this.cmdMgr.RightRebar = this.RightRebar1;
            this.cmdMgr.SettingsKey = "cmdMgr";
            this.cmdMgr.TopRebar = this.TopRebar1;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmdMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 734);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(240, 0);
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmdMgr;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 8);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 726);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmdMgr;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(240, 8);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 726);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandManager = this.cmdMgr;
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 8);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(240, 0);
            // 
            // groupBoxAttributes
            // 
            this.groupBoxAttributes.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBoxAttributes.Controls.Add(this.tabCropPan);
            this.groupBoxAttributes.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxAttributes.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F);
            this.groupBoxAttributes.HeaderText = "Attributes";
            this.groupBoxAttributes.Location = new System.Drawing.Point(0, 457);
            this.groupBoxAttributes.Name = "groupBoxAttributes";
            this.groupBoxAttributes.Size = new System.Drawing.Size(240, 276);
            this.groupBoxAttributes.TabIndex = 5;
            this.groupBoxAttributes.Text = "Attributes";
            this.groupBoxAttributes.ThemeName = "CustomDarkTheme";
            // 
            // tabCropPan
            // 
            this.tabCropPan.Controls.Add(this.tabCrop);
            this.tabCropPan.Controls.Add(this.tabPage1);
            this.tabCropPan.Controls.Add(this.tabPan);
            this.tabCropPan.Controls.Add(this.tabMotion);
            this.tabCropPan.Controls.Add(this.tabTransparency);
            this.tabCropPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCropPan.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.tabCropPan.Location = new System.Drawing.Point(2, 18);
            this.tabCropPan.Name = "tabCropPan";
            this.tabCropPan.SelectedPage = this.tabCrop;
            this.tabCropPan.Size = new System.Drawing.Size(236, 256);
            this.tabCropPan.TabIndex = 15;
            this.tabCropPan.ThemeName = "CustomDarkTheme";
            // 
            // tabCropPan.GetChildAt(0)
            // 
            ((Telerik.WinControls.UI.RadPageViewStripElement)(this.tabCropPan.GetChildAt(0))).StripButtons = ~Telerik.WinControls.UI.StripViewButtons.None;
            ((Telerik.WinControls.UI.RadPageViewStripElement)(this.tabCropPan.GetChildAt(0))).ItemFitMode = Telerik.WinControls.UI.StripViewItemFitMode.Fill;
            // 
            // tabCrop
            // 
            this.tabCrop.BackColor = System.Drawing.Color.Transparent;
            this.tabCrop.Controls.Add(this.chkCropReposition);
            this.tabCrop.Controls.Add(this.trkTopCrop);
            this.tabCrop.Controls.Add(this.label11);
            this.tabCrop.Controls.Add(this.label12);
            this.tabCrop.Controls.Add(this.trkLeftCrop);
            this.tabCrop.Controls.Add(this.trkBottomCrop);
            this.tabCrop.Controls.Add(this.label13);
            this.tabCrop.Controls.Add(this.trkRightCrop);
            this.tabCrop.Controls.Add(this.label14);
            this.tabCrop.Controls.Add(this.btnResetCrop);
            this.tabCrop.Controls.Add(this.udTopCrop);
            this.tabCrop.Controls.Add(this.udLeftCrop);
            this.tabCrop.Controls.Add(this.udBottomCrop);
            this.tabCrop.Controls.Add(this.udRightCrop);
            this.tabCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.tabCrop.ItemSize = new System.Drawing.SizeF(34F, 25F);
            this.tabCrop.Location = new System.Drawing.Point(5, 31);
            this.tabCrop.Name = "tabCrop";
            this.tabCrop.Size = new System.Drawing.Size(226, 220);
            this.tabCrop.Text = "Crop";
            // 
            // chkCropReposition
            // 
            this.chkCropReposition.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkCropReposition.Location = new System.Drawing.Point(9, 198);
            this.chkCropReposition.Name = "chkCropReposition";
            this.chkCropReposition.Size = new System.Drawing.Size(113, 19);
            this.chkCropReposition.TabIndex = 10;
            this.chkCropReposition.Text = "Reposition Window";
            this.chkCropReposition.ThemeName = "CustomDarkTheme";
            this.chkCropReposition.CheckStateChanged += new System.EventHandler(this.keyframe_changed);
            // 
            // trkTopCrop
            // 
            this.trkTopCrop.AutoSize = false;
            this.trkTopCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.trkTopCrop.Location = new System.Drawing.Point(10, 52);
            this.trkTopCrop.Maximum = 1000;
            this.trkTopCrop.Name = "trkTopCrop";
            this.trkTopCrop.Size = new System.Drawing.Size(215, 16);
            this.trkTopCrop.TabIndex = 2;
            this.trkTopCrop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkTopCrop.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkTopCrop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkTopCrop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // label11
            // 
            this.label11.AutoSize = false;
            this.label11.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label11.Location = new System.Drawing.Point(4, 32);
            this.label11.Name = "label11";
            // 
            // 
            // 
            this.label11.RootElement.UseDefaultDisabledPaint = false;
            this.label11.Size = new System.Drawing.Size(49, 22);
            this.label11.TabIndex = 0;
            this.label11.Text = "Top";
            this.label11.ThemeName = "CustomDarkTheme";
            // 
            // label12
            // 
            this.label12.AutoSize = false;
            this.label12.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label12.Location = new System.Drawing.Point(4, 74);
            this.label12.Name = "label12";
            // 
            // 
            // 
            this.label12.RootElement.UseDefaultDisabledPaint = false;
            this.label12.Size = new System.Drawing.Size(49, 22);
            this.label12.TabIndex = 0;
            this.label12.Text = "Left";
            this.label12.ThemeName = "CustomDarkTheme";
            // 
            // trkLeftCrop
            // 
            this.trkLeftCrop.AutoSize = false;
            this.trkLeftCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.trkLeftCrop.Location = new System.Drawing.Point(10, 94);
            this.trkLeftCrop.Maximum = 1000;
            this.trkLeftCrop.Name = "trkLeftCrop";
            this.trkLeftCrop.Size = new System.Drawing.Size(215, 16);
            this.trkLeftCrop.TabIndex = 4;
            this.trkLeftCrop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkLeftCrop.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkLeftCrop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkLeftCrop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // trkBottomCrop
            // 
            this.trkBottomCrop.AutoSize = false;
            this.trkBottomCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.trkBottomCrop.Location = new System.Drawing.Point(10, 138);
            this.trkBottomCrop.Maximum = 1000;
            this.trkBottomCrop.Name = "trkBottomCrop";
            this.trkBottomCrop.Size = new System.Drawing.Size(215, 16);
            this.trkBottomCrop.TabIndex = 6;
            this.trkBottomCrop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkBottomCrop.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkBottomCrop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkBottomCrop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // label13
            // 
            this.label13.AutoSize = false;
            this.label13.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label13.Location = new System.Drawing.Point(4, 116);
            this.label13.Name = "label13";
            // 
            // 
            // 
            this.label13.RootElement.UseDefaultDisabledPaint = false;
            this.label13.Size = new System.Drawing.Size(49, 22);
            this.label13.TabIndex = 0;
            this.label13.Text = "Bottom";
            this.label13.ThemeName = "CustomDarkTheme";
            // 
            // trkRightCrop
            // 
            this.trkRightCrop.AutoSize = false;
            this.trkRightCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.trkRightCrop.Location = new System.Drawing.Point(10, 178);
            this.trkRightCrop.Maximum = 1000;
            this.trkRightCrop.Name = "trkRightCrop";
            this.trkRightCrop.Size = new System.Drawing.Size(215, 16);
            this.trkRightCrop.TabIndex = 8;
            this.trkRightCrop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkRightCrop.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkRightCrop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkRightCrop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // label14
            // 
            this.label14.AutoSize = false;
            this.label14.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label14.Location = new System.Drawing.Point(4, 158);
            this.label14.Name = "label14";
            // 
            // 
            // 
            this.label14.RootElement.UseDefaultDisabledPaint = false;
            this.label14.Size = new System.Drawing.Size(49, 22);
            this.label14.TabIndex = 0;
            this.label14.Text = "Right";
            this.label14.ThemeName = "CustomDarkTheme";
            // 
            // btnResetCrop
            // 
            this.btnResetCrop.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnResetCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnResetCrop.Location = new System.Drawing.Point(0, 0);
            this.btnResetCrop.Name = "btnResetCrop";
            // 
            // 
            // 
            this.btnResetCrop.RootElement.UseDefaultDisabledPaint = false;
            this.btnResetCrop.Size = new System.Drawing.Size(226, 23);
            this.btnResetCrop.TabIndex = 0;
            this.btnResetCrop.Text = "Reset";
            this.btnResetCrop.ThemeName = "CustomDarkTheme";
            this.btnResetCrop.Click += new System.EventHandler(this.btnResetCrop_Click);
            // 
            // udTopCrop
            // 
            this.udTopCrop.AutoSize = false;
            this.udTopCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udTopCrop.DecimalPlaces = 3;
            this.udTopCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udTopCrop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udTopCrop.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udTopCrop.Location = new System.Drawing.Point(63, 28);
            this.udTopCrop.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTopCrop.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udTopCrop.MinimumSize = new System.Drawing.Size(0, 24);
            this.udTopCrop.Name = "udTopCrop";
            this.udTopCrop.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udTopCrop.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udTopCrop.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udTopCrop.RootElement.UseDefaultDisabledPaint = false;
            this.udTopCrop.Size = new System.Drawing.Size(158, 24);
            this.udTopCrop.TabIndex = 1;
            this.udTopCrop.TabStop = false;
            this.udTopCrop.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udTopCrop.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udTopCrop.ThemeName = "CustomDarkTheme";
            this.udTopCrop.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTopCrop.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udTopCrop.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udTopCrop.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udTopCrop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udTopCrop.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udLeftCrop
            // 
            this.udLeftCrop.AutoSize = false;
            this.udLeftCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udLeftCrop.DecimalPlaces = 3;
            this.udLeftCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udLeftCrop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udLeftCrop.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udLeftCrop.Location = new System.Drawing.Point(63, 70);
            this.udLeftCrop.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udLeftCrop.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udLeftCrop.MinimumSize = new System.Drawing.Size(0, 24);
            this.udLeftCrop.Name = "udLeftCrop";
            this.udLeftCrop.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udLeftCrop.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udLeftCrop.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udLeftCrop.RootElement.UseDefaultDisabledPaint = false;
            this.udLeftCrop.Size = new System.Drawing.Size(158, 24);
            this.udLeftCrop.TabIndex = 3;
            this.udLeftCrop.TabStop = false;
            this.udLeftCrop.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udLeftCrop.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udLeftCrop.ThemeName = "CustomDarkTheme";
            this.udLeftCrop.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udLeftCrop.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udLeftCrop.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udLeftCrop.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udLeftCrop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udLeftCrop.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udBottomCrop
            // 
            this.udBottomCrop.AutoSize = false;
            this.udBottomCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udBottomCrop.DecimalPlaces = 3;
            this.udBottomCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udBottomCrop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udBottomCrop.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udBottomCrop.Location = new System.Drawing.Point(63, 112);
            this.udBottomCrop.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udBottomCrop.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udBottomCrop.MinimumSize = new System.Drawing.Size(0, 24);
            this.udBottomCrop.Name = "udBottomCrop";
            this.udBottomCrop.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udBottomCrop.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udBottomCrop.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udBottomCrop.RootElement.UseDefaultDisabledPaint = false;
            this.udBottomCrop.Size = new System.Drawing.Size(158, 24);
            this.udBottomCrop.TabIndex = 5;
            this.udBottomCrop.TabStop = false;
            this.udBottomCrop.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udBottomCrop.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udBottomCrop.ThemeName = "CustomDarkTheme";
            this.udBottomCrop.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udBottomCrop.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udBottomCrop.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udBottomCrop.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udBottomCrop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udBottomCrop.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udRightCrop
            // 
            this.udRightCrop.AutoSize = false;
            this.udRightCrop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udRightCrop.DecimalPlaces = 3;
            this.udRightCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udRightCrop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udRightCrop.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udRightCrop.Location = new System.Drawing.Point(63, 154);
            this.udRightCrop.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udRightCrop.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udRightCrop.MinimumSize = new System.Drawing.Size(0, 24);
            this.udRightCrop.Name = "udRightCrop";
            this.udRightCrop.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udRightCrop.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udRightCrop.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udRightCrop.RootElement.UseDefaultDisabledPaint = false;
            this.udRightCrop.Size = new System.Drawing.Size(158, 24);
            this.udRightCrop.TabIndex = 7;
            this.udRightCrop.TabStop = false;
            this.udRightCrop.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udRightCrop.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udRightCrop.ThemeName = "CustomDarkTheme";
            this.udRightCrop.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udRightCrop.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udRightCrop.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udRightCrop.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udRightCrop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udRightCrop.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.trkAROffset);
            this.tabPage1.Controls.Add(this.label22);
            this.tabPage1.Controls.Add(this.btnARReset);
            this.tabPage1.Controls.Add(this.trkARTotal);
            this.tabPage1.Controls.Add(this.udAROffset);
            this.tabPage1.Controls.Add(this.pnlARTotal);
            this.tabPage1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.tabPage1.ItemSize = new System.Drawing.SizeF(30F, 25F);
            this.tabPage1.Location = new System.Drawing.Point(5, 31);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(226, 277);
            this.tabPage1.Text = "A/R";
            // 
            // trkAROffset
            // 
            this.trkAROffset.AutoSize = false;
            this.trkAROffset.LargeChange = 10;
            this.trkAROffset.Location = new System.Drawing.Point(2, 72);
            this.trkAROffset.Maximum = 20000;
            this.trkAROffset.Minimum = -20000;
            this.trkAROffset.Name = "trkAROffset";
            this.trkAROffset.Size = new System.Drawing.Size(226, 16);
            this.trkAROffset.TabIndex = 2;
            this.trkAROffset.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkAROffset.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkAROffset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkAROffset.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // label22
            // 
            this.label22.AutoSize = false;
            this.label22.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label22.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label22.Location = new System.Drawing.Point(14, 49);
            this.label22.Name = "label22";
            // 
            // 
            // 
            this.label22.RootElement.UseDefaultDisabledPaint = false;
            this.label22.Size = new System.Drawing.Size(36, 22);
            this.label22.TabIndex = 0;
            this.label22.Text = "Offset";
            this.label22.ThemeName = "CustomDarkTheme";
            // 
            // btnARReset
            // 
            this.btnARReset.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnARReset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnARReset.Location = new System.Drawing.Point(0, 0);
            this.btnARReset.Name = "btnARReset";
            // 
            // 
            // 
            this.btnARReset.RootElement.UseDefaultDisabledPaint = false;
            this.btnARReset.Size = new System.Drawing.Size(226, 23);
            this.btnARReset.TabIndex = 0;
            this.btnARReset.Text = "Reset";
            this.btnARReset.ThemeName = "CustomDarkTheme";
            this.btnARReset.Click += new System.EventHandler(this.btnARReset_Click);
            // 
            // trkARTotal
            // 
            this.trkARTotal.AutoSize = false;
            this.trkARTotal.LargeChange = 10;
            this.trkARTotal.Location = new System.Drawing.Point(2, 127);
            this.trkARTotal.Maximum = 20000;
            this.trkARTotal.Name = "trkARTotal";
            this.trkARTotal.Size = new System.Drawing.Size(226, 16);
            this.trkARTotal.TabIndex = 3;
            this.trkARTotal.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkARTotal.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkARTotal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkARTotal.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // udAROffset
            // 
            this.udAROffset.AutoSize = false;
            this.udAROffset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udAROffset.DecimalPlaces = 4;
            this.udAROffset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udAROffset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udAROffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.udAROffset.Location = new System.Drawing.Point(57, 47);
            this.udAROffset.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udAROffset.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udAROffset.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.udAROffset.MinimumSize = new System.Drawing.Size(0, 24);
            this.udAROffset.Name = "udAROffset";
            this.udAROffset.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udAROffset.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udAROffset.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udAROffset.RootElement.UseDefaultDisabledPaint = false;
            this.udAROffset.Size = new System.Drawing.Size(166, 24);
            this.udAROffset.TabIndex = 1;
            this.udAROffset.TabStop = false;
            this.udAROffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udAROffset.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udAROffset.ThemeName = "CustomDarkTheme";
            this.udAROffset.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udAROffset.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udAROffset.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udAROffset.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udAROffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udAROffset.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // pnlARTotal
            // 
            this.pnlARTotal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.pnlARTotal.Controls.Add(this.udARTotal);
            this.pnlARTotal.Controls.Add(this.lnkAdjustInputConfig);
            this.pnlARTotal.Controls.Add(this.lblInputConfigAR);
            this.pnlARTotal.Controls.Add(this.label23);
            this.pnlARTotal.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlARTotal.Location = new System.Drawing.Point(-4, 96);
            this.pnlARTotal.Name = "pnlARTotal";
            // 
            // 
            // 
            this.pnlARTotal.RootElement.UseDefaultDisabledPaint = false;
            this.pnlARTotal.Size = new System.Drawing.Size(237, 120);
            this.pnlARTotal.TabIndex = 9;
            this.pnlARTotal.ThemeName = "CustomDarkTheme";
            // 
            // udARTotal
            // 
            this.udARTotal.AutoSize = false;
            this.udARTotal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udARTotal.DecimalPlaces = 4;
            this.udARTotal.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udARTotal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udARTotal.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.udARTotal.Location = new System.Drawing.Point(61, 6);
            this.udARTotal.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udARTotal.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udARTotal.MinimumSize = new System.Drawing.Size(0, 24);
            this.udARTotal.Name = "udARTotal";
            this.udARTotal.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udARTotal.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udARTotal.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udARTotal.RootElement.UseDefaultDisabledPaint = false;
            this.udARTotal.Size = new System.Drawing.Size(166, 24);
            this.udARTotal.TabIndex = 0;
            this.udARTotal.TabStop = false;
            this.udARTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udARTotal.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udARTotal.ThemeName = "CustomDarkTheme";
            this.udARTotal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udARTotal.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udARTotal.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udARTotal.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udARTotal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udARTotal.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // lnkAdjustInputConfig
            // 
            this.lnkAdjustInputConfig.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.lnkAdjustInputConfig.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lnkAdjustInputConfig.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            this.lnkAdjustInputConfig.Location = new System.Drawing.Point(11, 80);
            this.lnkAdjustInputConfig.Name = "lnkAdjustInputConfig";
            this.lnkAdjustInputConfig.Size = new System.Drawing.Size(219, 23);
            this.lnkAdjustInputConfig.TabIndex = 1;
            this.lnkAdjustInputConfig.TabStop = true;
            this.lnkAdjustInputConfig.Text = "Adjust Input Config";
            this.lnkAdjustInputConfig.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lnkAdjustInputConfig.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(104)))), ((int)(((byte)(142)))));
            this.lnkAdjustInputConfig.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAdjustInputConfig_LinkClicked);
            // 
            // lblInputConfigAR
            // 
            this.lblInputConfigAR.AutoSize = false;
            this.lblInputConfigAR.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblInputConfigAR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblInputConfigAR.Location = new System.Drawing.Point(4, 51);
            this.lblInputConfigAR.Name = "lblInputConfigAR";
            // 
            // 
            // 
            this.lblInputConfigAR.RootElement.UseDefaultDisabledPaint = false;
            this.lblInputConfigAR.Size = new System.Drawing.Size(226, 22);
            this.lblInputConfigAR.TabIndex = 7;
            this.lblInputConfigAR.Text = "Input A/R: 1.333";
            this.lblInputConfigAR.TextAlignment = System.Drawing.ContentAlignment.BottomRight;
            this.lblInputConfigAR.ThemeName = "CustomDarkTheme";
            // 
            // label23
            // 
            this.label23.AutoSize = false;
            this.label23.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label23.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label23.Location = new System.Drawing.Point(18, 9);
            this.label23.Name = "label23";
            // 
            // 
            // 
            this.label23.RootElement.UseDefaultDisabledPaint = false;
            this.label23.Size = new System.Drawing.Size(37, 22);
            this.label23.TabIndex = 4;
            this.label23.Text = "Total";
            this.label23.ThemeName = "CustomDarkTheme";
            // 
            // tabPan
            // 
            this.tabPan.Controls.Add(this.btnResetPan);
            this.tabPan.Controls.Add(this.trkZoom);
            this.tabPan.Controls.Add(this.label10);
            this.tabPan.Controls.Add(this.label20);
            this.tabPan.Controls.Add(this.trkPanHorz);
            this.tabPan.Controls.Add(this.trkPanVert);
            this.tabPan.Controls.Add(this.label21);
            this.tabPan.Controls.Add(this.udZoom);
            this.tabPan.Controls.Add(this.udPanHorz);
            this.tabPan.Controls.Add(this.udPanVert);
            this.tabPan.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.tabPan.ItemSize = new System.Drawing.SizeF(63F, 25F);
            this.tabPan.Location = new System.Drawing.Point(5, 31);
            this.tabPan.Name = "tabPan";
            this.tabPan.Size = new System.Drawing.Size(226, 277);
            this.tabPan.Text = "Pan & Zoom";
            // 
            // btnResetPan
            // 
            this.btnResetPan.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnResetPan.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnResetPan.Location = new System.Drawing.Point(0, 0);
            this.btnResetPan.Name = "btnResetPan";
            // 
            // 
            // 
            this.btnResetPan.RootElement.UseDefaultDisabledPaint = false;
            this.btnResetPan.Size = new System.Drawing.Size(226, 23);
            this.btnResetPan.TabIndex = 1;
            this.btnResetPan.Text = "Reset";
            this.btnResetPan.ThemeName = "CustomDarkTheme";
            this.btnResetPan.Click += new System.EventHandler(this.btnResetPan_Click);
            // 
            // trkZoom
            // 
            this.trkZoom.AutoSize = false;
            this.trkZoom.Location = new System.Drawing.Point(3, 64);
            this.trkZoom.Maximum = 20000;
            this.trkZoom.Minimum = 1000;
            this.trkZoom.Name = "trkZoom";
            this.trkZoom.Size = new System.Drawing.Size(220, 16);
            this.trkZoom.TabIndex = 3;
            this.trkZoom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkZoom.Value = 1000;
            this.trkZoom.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkZoom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // label10
            // 
            this.label10.AutoSize = false;
            this.label10.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label10.Location = new System.Drawing.Point(8, 44);
            this.label10.Name = "label10";
            // 
            // 
            // 
            this.label10.RootElement.UseDefaultDisabledPaint = false;
            this.label10.Size = new System.Drawing.Size(39, 22);
            this.label10.TabIndex = 0;
            this.label10.Text = "Zoom";
            this.label10.ThemeName = "CustomDarkTheme";
            // 
            // label20
            // 
            this.label20.AutoSize = false;
            this.label20.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label20.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label20.Location = new System.Drawing.Point(8, 85);
            this.label20.Name = "label20";
            // 
            // 
            // 
            this.label20.RootElement.UseDefaultDisabledPaint = false;
            this.label20.Size = new System.Drawing.Size(65, 22);
            this.label20.TabIndex = 0;
            this.label20.Text = "Horizontal";
            this.label20.ThemeName = "CustomDarkTheme";
            // 
            // trkPanHorz
            // 
            this.trkPanHorz.AutoSize = false;
            this.trkPanHorz.Location = new System.Drawing.Point(3, 105);
            this.trkPanHorz.Maximum = 2048;
            this.trkPanHorz.Minimum = -2048;
            this.trkPanHorz.Name = "trkPanHorz";
            this.trkPanHorz.Size = new System.Drawing.Size(220, 16);
            this.trkPanHorz.TabIndex = 5;
            this.trkPanHorz.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkPanHorz.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkPanHorz.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkPanHorz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // trkPanVert
            // 
            this.trkPanVert.AutoSize = false;
            this.trkPanVert.Location = new System.Drawing.Point(3, 149);
            this.trkPanVert.Maximum = 2048;
            this.trkPanVert.Minimum = -2048;
            this.trkPanVert.Name = "trkPanVert";
            this.trkPanVert.Size = new System.Drawing.Size(220, 16);
            this.trkPanVert.TabIndex = 7;
            this.trkPanVert.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkPanVert.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkPanVert.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkPanVert.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // label21
            // 
            this.label21.AutoSize = false;
            this.label21.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label21.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label21.Location = new System.Drawing.Point(8, 129);
            this.label21.Name = "label21";
            // 
            // 
            // 
            this.label21.RootElement.UseDefaultDisabledPaint = false;
            this.label21.Size = new System.Drawing.Size(50, 22);
            this.label21.TabIndex = 0;
            this.label21.Text = "Vertical";
            this.label21.ThemeName = "CustomDarkTheme";
            // 
            // udZoom
            // 
            this.udZoom.AutoSize = false;
            this.udZoom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udZoom.DecimalPlaces = 3;
            this.udZoom.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udZoom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udZoom.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udZoom.Location = new System.Drawing.Point(80, 40);
            this.udZoom.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udZoom.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udZoom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udZoom.MinimumSize = new System.Drawing.Size(0, 24);
            this.udZoom.Name = "udZoom";
            this.udZoom.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udZoom.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udZoom.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udZoom.RootElement.UseDefaultDisabledPaint = false;
            this.udZoom.Size = new System.Drawing.Size(138, 24);
            this.udZoom.TabIndex = 2;
            this.udZoom.TabStop = false;
            this.udZoom.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udZoom.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udZoom.ThemeName = "CustomDarkTheme";
            this.udZoom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udZoom.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udZoom.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udZoom.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udZoom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udZoom.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udPanHorz
            // 
            this.udPanHorz.AutoSize = false;
            this.udPanHorz.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udPanHorz.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udPanHorz.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udPanHorz.Location = new System.Drawing.Point(80, 81);
            this.udPanHorz.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.udPanHorz.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udPanHorz.Minimum = new decimal(new int[] {
            2048,
            0,
            0,
            -2147483648});
            this.udPanHorz.MinimumSize = new System.Drawing.Size(0, 24);
            this.udPanHorz.Name = "udPanHorz";
            this.udPanHorz.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udPanHorz.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udPanHorz.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udPanHorz.RootElement.UseDefaultDisabledPaint = false;
            this.udPanHorz.Size = new System.Drawing.Size(138, 24);
            this.udPanHorz.TabIndex = 4;
            this.udPanHorz.TabStop = false;
            this.udPanHorz.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udPanHorz.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udPanHorz.ThemeName = "CustomDarkTheme";
            this.udPanHorz.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPanHorz.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udPanHorz.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udPanHorz.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udPanHorz.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udPanHorz.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // udPanVert
            // 
            this.udPanVert.AutoSize = false;
            this.udPanVert.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udPanVert.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udPanVert.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udPanVert.Location = new System.Drawing.Point(80, 125);
            this.udPanVert.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.udPanVert.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udPanVert.Minimum = new decimal(new int[] {
            2048,
            0,
            0,
            -2147483648});
            this.udPanVert.MinimumSize = new System.Drawing.Size(0, 24);
            this.udPanVert.Name = "udPanVert";
            this.udPanVert.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // 
            // 
            this.udPanVert.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udPanVert.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udPanVert.RootElement.UseDefaultDisabledPaint = false;
            this.udPanVert.Size = new System.Drawing.Size(138, 24);
            this.udPanVert.TabIndex = 6;
            this.udPanVert.TabStop = false;
            this.udPanVert.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udPanVert.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udPanVert.ThemeName = "CustomDarkTheme";
            this.udPanVert.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPanVert.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udPanVert.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udPanVert.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udPanVert.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udPanVert.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // tabMotion
            // 
            this.tabMotion.Controls.Add(this.pnlMotionOptions);
            this.tabMotion.Controls.Add(this.panel1);
            this.tabMotion.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.tabMotion.ItemSize = new System.Drawing.SizeF(45F, 25F);
            this.tabMotion.Location = new System.Drawing.Point(5, 31);
            this.tabMotion.Name = "tabMotion";
            this.tabMotion.Size = new System.Drawing.Size(226, 277);
            this.tabMotion.Text = "Motion";
            // 
            // pnlMotionOptions
            // 
            this.pnlMotionOptions.Controls.Add(this.zenrolioRadLabel1);
            this.pnlMotionOptions.Controls.Add(this.udEaseOut);
            this.pnlMotionOptions.Controls.Add(this.udEaseIn);
            this.pnlMotionOptions.Controls.Add(this.zenrolioRadLabel2);
            this.pnlMotionOptions.Controls.Add(this.trkEaseOut);
            this.pnlMotionOptions.Controls.Add(this.trkEaseIn);
            this.pnlMotionOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMotionOptions.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlMotionOptions.Location = new System.Drawing.Point(0, 52);
            this.pnlMotionOptions.Name = "pnlMotionOptions";
            // 
            // 
            // 
            this.pnlMotionOptions.RootElement.UseDefaultDisabledPaint = false;
            this.pnlMotionOptions.Size = new System.Drawing.Size(226, 225);
            this.pnlMotionOptions.TabIndex = 12;
            this.pnlMotionOptions.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel1
            // 
            this.zenrolioRadLabel1.AutoSize = false;
            this.zenrolioRadLabel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel1.Location = new System.Drawing.Point(7, 15);
            this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
            // 
            // 
            // 
            this.zenrolioRadLabel1.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel1.Size = new System.Drawing.Size(62, 22);
            this.zenrolioRadLabel1.TabIndex = 6;
            this.zenrolioRadLabel1.Text = "Ease In";
            this.zenrolioRadLabel1.ThemeName = "CustomDarkTheme";
            // 
            // udEaseOut
            // 
            this.udEaseOut.AutoSize = false;
            this.udEaseOut.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udEaseOut.DecimalPlaces = 3;
            this.udEaseOut.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udEaseOut.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udEaseOut.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udEaseOut.Location = new System.Drawing.Point(80, 54);
            this.udEaseOut.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udEaseOut.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udEaseOut.MinimumSize = new System.Drawing.Size(0, 24);
            this.udEaseOut.Name = "udEaseOut";
            this.udEaseOut.NullableValue = new decimal(new int[] {
            666,
            0,
            0,
            196608});
            // 
            // 
            // 
            this.udEaseOut.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udEaseOut.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udEaseOut.RootElement.UseDefaultDisabledPaint = false;
            this.udEaseOut.Size = new System.Drawing.Size(138, 24);
            this.udEaseOut.TabIndex = 10;
            this.udEaseOut.TabStop = false;
            this.udEaseOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udEaseOut.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udEaseOut.ThemeName = "CustomDarkTheme";
            this.udEaseOut.Value = new decimal(new int[] {
            666,
            0,
            0,
            196608});
            this.udEaseOut.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udEaseOut.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udEaseOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.udEaseOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // udEaseIn
            // 
            this.udEaseIn.AutoSize = false;
            this.udEaseIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udEaseIn.DecimalPlaces = 3;
            this.udEaseIn.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udEaseIn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udEaseIn.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udEaseIn.Location = new System.Drawing.Point(81, 11);
            this.udEaseIn.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udEaseIn.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udEaseIn.MinimumSize = new System.Drawing.Size(0, 24);
            this.udEaseIn.Name = "udEaseIn";
            this.udEaseIn.NullableValue = new decimal(new int[] {
            333,
            0,
            0,
            196608});
            // 
            // 
            // 
            this.udEaseIn.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udEaseIn.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udEaseIn.RootElement.UseDefaultDisabledPaint = false;
            this.udEaseIn.Size = new System.Drawing.Size(138, 24);
            this.udEaseIn.TabIndex = 7;
            this.udEaseIn.TabStop = false;
            this.udEaseIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udEaseIn.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udEaseIn.ThemeName = "CustomDarkTheme";
            this.udEaseIn.Value = new decimal(new int[] {
            333,
            0,
            0,
            196608});
            this.udEaseIn.ValueChanged += new System.EventHandler(this.upDown_changed);
            this.udEaseIn.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.udEaseIn.Enter += new System.EventHandler(this.OnEditorEnter);
            this.udEaseIn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.udEaseIn.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // zenrolioRadLabel2
            // 
            this.zenrolioRadLabel2.AutoSize = false;
            this.zenrolioRadLabel2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel2.Location = new System.Drawing.Point(6, 58);
            this.zenrolioRadLabel2.Name = "zenrolioRadLabel2";
            // 
            // 
            // 
            this.zenrolioRadLabel2.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel2.Size = new System.Drawing.Size(57, 22);
            this.zenrolioRadLabel2.TabIndex = 9;
            this.zenrolioRadLabel2.Text = "Ease Out";
            this.zenrolioRadLabel2.ThemeName = "CustomDarkTheme";
            // 
            // trkEaseOut
            // 
            this.trkEaseOut.AutoSize = false;
            this.trkEaseOut.Location = new System.Drawing.Point(3, 78);
            this.trkEaseOut.Maximum = 1000;
            this.trkEaseOut.Name = "trkEaseOut";
            this.trkEaseOut.Size = new System.Drawing.Size(220, 16);
            this.trkEaseOut.TabIndex = 11;
            this.trkEaseOut.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkEaseOut.Value = 666;
            this.trkEaseOut.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkEaseOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkEaseOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // trkEaseIn
            // 
            this.trkEaseIn.AutoSize = false;
            this.trkEaseIn.Location = new System.Drawing.Point(4, 35);
            this.trkEaseIn.Maximum = 1000;
            this.trkEaseIn.Name = "trkEaseIn";
            this.trkEaseIn.Size = new System.Drawing.Size(220, 16);
            this.trkEaseIn.TabIndex = 8;
            this.trkEaseIn.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkEaseIn.Value = 333;
            this.trkEaseIn.ValueChanged += new System.EventHandler(this.slider_changed);
            this.trkEaseIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_mousedown);
            this.trkEaseIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_mouseup);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkUseDefaultMotionSettings);
            this.panel1.Controls.Add(this.btnResetMotion);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            // 
            // 
            // 
            this.panel1.RootElement.UseDefaultDisabledPaint = false;
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panel1.Size = new System.Drawing.Size(226, 52);
            this.panel1.TabIndex = 4;
            this.panel1.ThemeName = "CustomDarkTheme";
            // 
            // chkUseDefaultMotionSettings
            // 
            this.chkUseDefaultMotionSettings.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkUseDefaultMotionSettings.Location = new System.Drawing.Point(12, 28);
            this.chkUseDefaultMotionSettings.Name = "chkUseDefaultMotionSettings";
            this.chkUseDefaultMotionSettings.Size = new System.Drawing.Size(120, 19);
            this.chkUseDefaultMotionSettings.TabIndex = 2;
            this.chkUseDefaultMotionSettings.Text = "Use System Defaults";
            this.chkUseDefaultMotionSettings.ThemeName = "CustomDarkTheme";
            this.chkUseDefaultMotionSettings.CheckStateChanged += new System.EventHandler(this.keyframe_changed);
            // 
            // btnResetMotion
            // 
            this.btnResetMotion.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnResetMotion.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnResetMotion.Location = new System.Drawing.Point(0, 0);
            this.btnResetMotion.Name = "btnResetMotion";
            // 
            // 
            // 
            this.btnResetMotion.RootElement.UseDefaultDisabledPaint = false;
            this.btnResetMotion.Size = new System.Drawing.Size(226, 23);
            this.btnResetMotion.TabIndex = 1;
            this.btnResetMotion.Text = "Reset";
            this.btnResetMotion.ThemeName = "CustomDarkTheme";
            this.btnResetMotion.Click += new System.EventHandler(this.btnResetMotion_Click);
            // 
            // tabTransparency
            // 
            this.tabTransparency.Controls.Add(this.trkTransparency);
            this.tabTransparency.Controls.Add(this.btnTransparencyReset);
            this.tabTransparency.ItemSize = new System.Drawing.SizeF(63F, 25F);
            this.tabTransparency.Location = new System.Drawing.Point(5, 31);
            this.tabTransparency.Name = "tabTransparency";
            this.tabTransparency.Size = new System.Drawing.Size(226, 277);
            this.tabTransparency.Text = "Transparency";
            // 
            // trkTransparency
            // 
            this.trkTransparency.BackColor = System.Drawing.Color.Transparent;
            this.trkTransparency.DecimalPlaces = 0;
            this.trkTransparency.Dock = System.Windows.Forms.DockStyle.Top;
            this.trkTransparency.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.trkTransparency.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.trkTransparency.Increment = 1F;
            this.trkTransparency.LabelText = "Transparency";
            this.trkTransparency.Location = new System.Drawing.Point(0, 23);
            this.trkTransparency.Maximum = 255F;
            this.trkTransparency.Minimum = 0F;
            this.trkTransparency.Name = "trkTransparency";
            this.trkTransparency.Size = new System.Drawing.Size(226, 48);
            this.trkTransparency.TabIndex = 5;
            this.trkTransparency.Value = 0F;
            this.trkTransparency.UpDownKeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditorKeypress);
            this.trkTransparency.ValueChanged += new System.EventHandler(this.keyframe_changed);
            this.trkTransparency.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.trkTransparency.Enter += new System.EventHandler(this.OnEditorEnter);
            this.trkTransparency.Leave += new System.EventHandler(this.OnEditorLeave);
            // 
            // btnTransparencyReset
            // 
            this.btnTransparencyReset.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTransparencyReset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnTransparencyReset.Location = new System.Drawing.Point(0, 0);
            this.btnTransparencyReset.Name = "btnTransparencyReset";
            // 
            // 
            // 
            this.btnTransparencyReset.RootElement.UseDefaultDisabledPaint = false;
            this.btnTransparencyReset.Size = new System.Drawing.Size(226, 23);
            this.btnTransparencyReset.TabIndex = 2;
            this.btnTransparencyReset.Text = "Reset";
            this.btnTransparencyReset.ThemeName = "CustomDarkTheme";
            this.btnTransparencyReset.Click += new System.EventHandler(this.btnResetTransparency_Click);
            // 
            // chkSoftBottom
            // 
            this.chkSoftBottom.BackColor = System.Drawing.Color.Transparent;
            this.chkSoftBottom.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkSoftBottom.Location = new System.Drawing.Point(16, 1124);
            this.chkSoftBottom.Name = "chkSoftBottom";
            this.chkSoftBottom.Size = new System.Drawing.Size(58, 19);
            this.chkSoftBottom.TabIndex = 10;
            this.chkSoftBottom.Tag = "bottom";
            this.chkSoftBottom.Text = "Bottom";
            this.chkSoftBottom.ThemeName = "CustomDarkTheme";
            // 
            // chkSoftTop
            // 
            this.chkSoftTop.BackColor = System.Drawing.Color.Transparent;
            this.chkSoftTop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkSoftTop.Location = new System.Drawing.Point(16, 1095);
            this.chkSoftTop.Name = "chkSoftTop";
            this.chkSoftTop.Size = new System.Drawing.Size(41, 19);
            this.chkSoftTop.TabIndex = 10;
            this.chkSoftTop.Tag = "top";
            this.chkSoftTop.Text = "Top";
            this.chkSoftTop.ThemeName = "CustomDarkTheme";
            // 
            // chkSoftRight
            // 
            this.chkSoftRight.BackColor = System.Drawing.Color.Transparent;
            this.chkSoftRight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkSoftRight.Location = new System.Drawing.Point(16, 1066);
            this.chkSoftRight.Name = "chkSoftRight";
            this.chkSoftRight.Size = new System.Drawing.Size(48, 19);
            this.chkSoftRight.TabIndex = 10;
            this.chkSoftRight.Tag = "right";
            this.chkSoftRight.Text = "Right";
            this.chkSoftRight.ThemeName = "CustomDarkTheme";
            // 
            // chkSoftLeft
            // 
            this.chkSoftLeft.BackColor = System.Drawing.Color.Transparent;
            this.chkSoftLeft.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkSoftLeft.Location = new System.Drawing.Point(16, 1037);
            this.chkSoftLeft.Name = "chkSoftLeft";
            this.chkSoftLeft.Size = new System.Drawing.Size(42, 19);
            this.chkSoftLeft.TabIndex = 10;
            this.chkSoftLeft.Tag = "left";
            this.chkSoftLeft.Text = "Left";
            this.chkSoftLeft.ThemeName = "CustomDarkTheme";
            // 
            // chkSoftAll
            // 
            this.chkSoftAll.BackColor = System.Drawing.Color.Transparent;
            this.chkSoftAll.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkSoftAll.Location = new System.Drawing.Point(16, 1008);
            this.chkSoftAll.Name = "chkSoftAll";
            this.chkSoftAll.Size = new System.Drawing.Size(35, 19);
            this.chkSoftAll.TabIndex = 10;
            this.chkSoftAll.Tag = "all";
            this.chkSoftAll.Text = "All";
            this.chkSoftAll.ThemeName = "CustomDarkTheme";
            // 
            // chkAllContainer
            // 
            this.chkAllContainer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ControlContainer;
            this.chkAllContainer.Control = this.chkSoftAll;
            this.chkAllContainer.Key = "chkAllContainer";
            this.chkAllContainer.Name = "chkAllContainer";
            // 
            // chkLeftContainer
            // 
            this.chkLeftContainer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ControlContainer;
            this.chkLeftContainer.Control = this.chkSoftLeft;
            this.chkLeftContainer.Key = "chkLeftContainer";
            this.chkLeftContainer.Name = "chkLeftContainer";
            // 
            // chkRightContainer
            // 
            this.chkRightContainer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ControlContainer;
            this.chkRightContainer.Control = this.chkSoftRight;
            this.chkRightContainer.Key = "chkRightContainer";
            this.chkRightContainer.Name = "chkRightContainer";
            // 
            // chkTopContainer
            // 
            this.chkTopContainer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ControlContainer;
            this.chkTopContainer.Control = this.chkSoftTop;
            this.chkTopContainer.Key = "chkTopContainer";
            this.chkTopContainer.Name = "chkTopContainer";
            // 
            // chkBottomContainer
            // 
            this.chkBottomContainer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ControlContainer;
            this.chkBottomContainer.Control = this.chkSoftBottom;
            this.chkBottomContainer.Key = "chkBottomContainer";
            this.chkBottomContainer.Name = "chkBottomContainer";
            // 
            // KeyFrameEditor
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.Controls.Add(this.chkSoftBottom);
            this.Controls.Add(this.chkSoftTop);
            this.Controls.Add(this.chkSoftRight);
            this.Controls.Add(this.chkSoftLeft);
            this.Controls.Add(this.chkSoftAll);
            this.Controls.Add(this.groupBoxAttributes);
            this.Controls.Add(this.groupBoxClone);
            this.Controls.Add(this.groupBoxSizeAndPosition);
            this.Controls.Add(this.LeftRebar1);
            this.Controls.Add(this.RightRebar1);
            this.Controls.Add(this.TopRebar1);
            this.Controls.Add(this.BottomRebar1);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Name = "KeyFrameEditor";
            this.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.Size = new System.Drawing.Size(240, 734);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxClone)).EndInit();
            this.groupBoxClone.ResumeLayout(false);
            this.groupBoxClone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbCloneOffset1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCloneOffset1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbCloneOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbCloneMirror)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbCloneOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCloneOffset1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSizeAndPosition)).EndInit();
            this.groupBoxSizeAndPosition.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbArLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputAbsoluteX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputAbsoluteY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelAbsoluteX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelAbsoluteY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udYPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAttributes)).EndInit();
            this.groupBoxAttributes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabCropPan)).EndInit();
            this.tabCropPan.ResumeLayout(false);
            this.tabCrop.ResumeLayout(false);
            this.tabCrop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCropReposition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkTopCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkLeftCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBottomCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkRightCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResetCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTopCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLeftCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBottomCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRightCrop)).EndInit();
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trkAROffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnARReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkARTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udAROffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlARTotal)).EndInit();
            this.pnlARTotal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udARTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInputConfigAR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).EndInit();
            this.tabPan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnResetPan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkPanHorz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkPanVert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPanHorz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPanVert)).EndInit();
            this.tabMotion.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMotionOptions)).EndInit();
            this.pnlMotionOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEaseOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEaseIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseDefaultMotionSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResetMotion)).EndInit();
            this.tabTransparency.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnTransparencyReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSoftAll)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Every report funnels through here. It raises nothing while updating is set or when
        /// nobody listens, and it clears editing so the next push can rewrite the boxes.
        /// </summary>
        protected void keyframe_changed(object sender, EventArgs e)
        {
            if (KeyFrameChanged != null && !updating)
            {
                editing = false;
                KeyFrameChanged(this, e);

            }
        }

        /// <summary>
        /// Marks a drag, so slider_changed copies slider values into the boxes and PushToControls
        /// leaves the controls alone.
        /// </summary>
        private void slider_mousedown(object sender, MouseEventArgs e)
        {
            EditingSliders = true;
        }

        /// <summary>
        /// Ends the drag and reports once, even if the slider did not move.
        /// </summary>
        private void slider_mouseup(object sender, MouseEventArgs e)
        {
            EditingSliders = false;
            keyframe_changed(this, EventArgs.Empty);
        }

        private void OnEditorLeave(object sender, EventArgs e)
        {
            editing = false;
        }

        /// <summary>
        /// Focus in a box counts as editing until it leaves or a change is reported.
        /// </summary>
        private void OnEditorEnter(object sender, EventArgs e)
        {
            editing = true;
        }

        /// <summary>
        /// Only user typing counts; text written during a push arrives with updating set.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            if (!updating)
                editing = true;
        }

        private void OnEditorKeypress(object sender, KeyPressEventArgs e)
        {
            // Return moves focus to the group box, so the box's Leave clears editing.
            if (e.KeyChar == '\r')
                groupBoxSizeAndPosition.Focus();
        }

        /// <summary>
        /// Turns a typed pixel X back into the relative position. Example: frame width 1920, layer
        /// width 960, pixel 480 gives ((480 + 480) × 2) / 1920 - 1 = 0, the center. It uses the
        /// stored frame's width rather than the width box, and writing the position box reports
        /// through that box's handler.
        /// </summary>
        private void AbsoluteXValueChanged(object sender, EventArgs e)
        {
            if (updating || _pixelSpace == null)
                return;

            var widthOrHeight = (decimal) _pixelSpace.Rect.Width;
            var position = inputAbsoluteX.Value;
            var width = _keyframe.HSize;
            var x = ConvertAbsoluteToRelative(position, widthOrHeight, width);
            // The result is clamped to the position box's range, ±5 in the designer, before it is
            // assigned.
            if (x > udHPos.Maximum)
                x = udHPos.Maximum;
            else if (x < udHPos.Minimum)
                x = udHPos.Minimum;
            udHPos.Value = x;
        }

        private void AbsoluteYValueChanged(object sender, EventArgs e)
        {
            // Also needs a positive total ratio, since the layer height comes from dividing the
            // width by it.
            if (updating || _pixelSpace == null || TotalAspectRatio <= 0f)
                return;
            var widthOrHeight = (decimal) _pixelSpace.Rect.Height;
            var position = inputAbsoluteY.Value;
            // Example: width 1920 over 1.7778 gives height 1080; in a 1080 px frame, pixel 0 maps
            // to ((540 + 0) × 2) / 1080 - 1 = 0.
            var height = (int) Math.Round(_keyframe.HSize/TotalAspectRatio);
            var y = ConvertAbsoluteToRelative(position, widthOrHeight, height);
            if (y > udYPos.Maximum)
                y = udYPos.Maximum;
            else if (y < udYPos.Minimum)
                y = udYPos.Minimum;
            udYPos.Value = y;
        }


        /// <summary>
        /// Maps a dragged slider to its box. Most values are divided by 1000, e.g. crop slider 250
        /// gives 0.25, while pan values pass through. Writing the box fires upDown_changed, which
        /// syncs the slider back and raises keyframe_changed.
        /// </summary>
        private void updateTextboxFromSlider(ZenrolioTrackBar ZenrolioTrackBar)
        {
            if (ZenrolioTrackBar == trkTopCrop)
            {
                udTopCrop.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkRightCrop)
            {
                udRightCrop.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkBottomCrop)
            {
                udBottomCrop.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkLeftCrop)
            {
                udLeftCrop.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkPanVert)
            {
                udPanVert.Value = ZenrolioTrackBar.Value;
            }
            else if (ZenrolioTrackBar == trkPanHorz)
            {
                udPanHorz.Value = ZenrolioTrackBar.Value;
            }
            else if (ZenrolioTrackBar == trkZoom)
            {
                udZoom.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset1)
            {
                udCloneOffset1.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset2)
            {
                udCloneOffset2.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset3)
            {
                udCloneOffset3.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset4)
            {
                udCloneOffset4.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkAROffset)
            {
                udAROffset.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkARTotal)
            {
                // The offset is first taken from the total box's current value. The total box
                // write that follows fires updateSliderFromTextbox, which derives the offset again
                // from the new total. Example: input 1.3333 and slider 1778 end with total 1.778
                // and offset 0.4447.
                udAROffset.Value = udARTotal.Value - (decimal)_aspectRatio;
                updateSliderFromTextbox(udAROffset);
                udARTotal.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkEaseIn)
            {
                udEaseIn.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkEaseOut)
            {
                udEaseOut.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
        }

        /// <summary>
        /// Maps a box to its slider by multiplying by 1000 and truncating, e.g. an aspect-ratio
        /// offset of 0.4447 gives 444. The slider moves raise slider_changed, which does nothing
        /// unless a drag is on, so box and slider do not echo each other.
        /// </summary>
        private void updateSliderFromTextbox(ZenrolioSpinEditorValueWrapper upDown)
        {
            if (upDown == udTopCrop)
            {
                trkTopCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udLeftCrop)
            {
                trkLeftCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udRightCrop)
            {
                trkRightCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udBottomCrop)
            {
                trkBottomCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udPanVert)
            {
                trkPanVert.Value = (int) upDown.Value;
            }
            else if (upDown == udPanHorz)
            {
                trkPanHorz.Value = (int) upDown.Value;
            }
            else if (upDown == udZoom)
            {
                trkZoom.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udCloneOffset1)
            {
                trkCloneOffset1.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udCloneOffset2)
            {
                trkCloneOffset2.Value = (int)(upDown.Value * 1000);
            }
            else if (upDown == udCloneOffset3)
            {
                trkCloneOffset3.Value = (int)(upDown.Value * 1000);
            }
            else if (upDown == udCloneOffset4)
            {
                trkCloneOffset4.Value = (int)(upDown.Value * 1000);
            }
            else if (upDown == udAROffset)
            {
                trkAROffset.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udARTotal)
            {
                // The offset follows the total: input 1.7778 and total 2.0 give offset 0.2222,
                // offset slider 222 and total slider 2000. Writing the offset box also runs that
                // box's own handler.
                udAROffset.Value = udARTotal.Value - (decimal)_aspectRatio;
                trkAROffset.Value = (int)(udAROffset.Value * 1000);
                trkARTotal.Value = (int) (udARTotal.Value*1000);
            }
            else if (upDown == udEaseIn)
            {
                trkEaseIn.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udEaseOut)
            {
                trkEaseOut.Value = (int) (upDown.Value*1000);
            }
            // Raised after every sync, even when the sender matched no branch; updating keeps it
            // silent during pushes.
            keyframe_changed(upDown, EventArgs.Empty);
        }

        private void btnResetCrop_Click(object sender, EventArgs e)
        {
            // Each write reports through upDown_changed, and one more report follows.
            udLeftCrop.Value = udLeftCrop.Minimum;
            udTopCrop.Value = udTopCrop.Minimum;
            udBottomCrop.Value = udBottomCrop.Minimum;
            udRightCrop.Value = udRightCrop.Minimum;

            keyframe_changed(this, EventArgs.Empty);
        }

        private void btnResetPan_Click(object sender, EventArgs e)
        {
            udPanHorz.Value = 0;
            udPanVert.Value = 0;
            // Zoom goes to its box minimum, 1 in the designer.
            udZoom.Value = udZoom.Minimum;

            keyframe_changed(this, EventArgs.Empty);
        }

        private void slider_changed(object sender, EventArgs e)
        {
            var slider = sender as ZenrolioTrackBar;
            // Acts only during a drag or wheel step, so slider moves made in code are not copied
            // back into the boxes.
            if (EditingSliders && slider != null) updateTextboxFromSlider(slider);
        }

        private void upDown_changed(object sender, EventArgs e)
        {
            // A sender that is not a spin editor arrives as null; it matches no branch but still
            // reports.
            updateSliderFromTextbox(sender as ZenrolioSpinEditorValueWrapper);
        }

        private void rbCloneMode_Changed(object sender, EventArgs e)
        {
            // Rows show only in Offset mode and only for as many offsets as the stored frame has;
            // the count comes from the stored frame, not the boxes.
            bool cloneMode = rbCloneOffset.IsChecked;
            int cloneCount = _keyframe?.CloneOffsets?.Length ?? 0;
            for (int i = 0; i < _cloneOffsetControls.Count; ++i)
            {
                var triple = _cloneOffsetControls[i];
                triple.Item1.Visible = cloneMode && cloneCount > i;
                triple.Item2.Visible = cloneMode && cloneCount > i;
                triple.Item3.Visible = cloneMode && cloneCount > i;
            }

            int groupHeight = DefaultCloneGroupHeight;
            if (cloneMode)
            {
                // Each row adds 40 px: three offsets give 48 + 120 = 168, and four give 208, the
                // designer height.
                groupHeight += cloneCount * 40;
            }

            groupBoxClone.Height = groupHeight;
            // Silent during construction and pushes, since updating is set then.
            keyframe_changed(sender, e);
        }

        private void btnARReset_Click(object sender, EventArgs e)
        {
            // The box write already moves the slider through its handler; the slider is also set
            // directly.
            udAROffset.Value = 0;
            trkAROffset.Value = 0;
            keyframe_changed(sender, e);
        }

        private void lnkAdjustInputConfig_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnInputConfigLinkClicked();
        }

        private void subscribeAllZenrolioTrackBarWheelEventsToHandler(Control parent)
        {
            // Any control with children is searched, and only childless ZenrolioTrackBar controls
            // get the handler.
            foreach (Control c in parent.Controls)
            {
                if(c.Controls !=null && c.Controls.Count>0)
                    subscribeAllZenrolioTrackBarWheelEventsToHandler(c);
                else
                {
                    if(c is ZenrolioTrackBar)
                        c.MouseWheel += KeyFrameEditor_MouseWheel;
                }
            }
        }

        private void KeyFrameEditor_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // updating keeps the box write and its echo from reporting; EditingSliders is
                // forced on so slider_changed copies the slider into its box.
                updating = true;
                bool oldEditingSliders = EditingSliders;
                EditingSliders = true;
                slider_changed(sender, e);
                EditingSliders = oldEditingSliders;
            }
            finally
            {
                // Clears updating and reports the wheel step as one change.
                updating = false;
                keyframe_changed(sender, EventArgs.Empty);
            }
        }

        private void chkSoftness_changed(object sender, EventArgs e)
        {
            // Returns for any sender that is not a UICheckBox, and while a box is being typed in.
            var uiCheckBox = sender as UICheckBox;
            if (uiCheckBox == null || editing)
                return;
            bool isChecked = uiCheckBox.Checked;
            string tag = uiCheckBox.Tag.ToString();
            // The Tag names the edge; all sets every edge box to the same state.
            if (tag == "all")
            {
                chkSoftAll.Checked = isChecked;
            }

            if (tag == "left" || tag == "all")
            {
                chkSoftLeft.Checked = isChecked;
            }

            if (tag == "right" || tag == "all")
            {
                chkSoftRight.Checked = isChecked;
            }

            if (tag == "top" || tag == "all")
            {
                chkSoftTop.Checked = isChecked;
            }

            if (tag == "bottom" || tag == "all")
            {
                chkSoftBottom.Checked = isChecked;
            }

            // The report comes before the boxes are redrawn from _keyframe. A subscriber that
            // pushes the edited frame back has therefore refreshed _keyframe before the redraw;
            // otherwise the redraw shows the stored edges.
            keyframe_changed(sender, e);
            updateSoftEdgeCheckBoxes(_keyframe);
        }

        private void uiContextMenu1_Popup(object sender, EventArgs e)
        {
            // The menu shows the stored frame's edges each time it opens.
            updateSoftEdgeCheckBoxes(_keyframe);
        }

        private void sanityCheckAspectRatioOffset(KeyFrame kf)
        {
            // Example: input 1.3333 with offset -1.3 totals 0.0333, below 0.05, so the offset
            // becomes 0.05 - 1.3333 = -1.2833. With the input ratio unknown, 0 or less, the offset
            // is kept.
            if (_aspectRatio > 0f && _aspectRatio + kf.AspectRatioOffset < 0.05f)
                kf.AspectRatioOffset = 0.05f - _aspectRatio;
        }

        /// <summary>
        /// This writes the boxes. The track bars follow through the handlers attached to those
        /// boxes.
        /// </summary>
        private void btnResetMotion_Click(object sender, EventArgs e)
        {
            // The defaults come from a KeyFrame constructed with the editor and kept for its
            // lifetime.
            udEaseIn.Value = (decimal)_defaultKf.EaseIn;
            udEaseOut.Value = (decimal)_defaultKf.EaseOut;

            keyframe_changed(null, EventArgs.Empty);
        }

        private void btnResetTransparency_Click(object sender, EventArgs e)
        {
            // The selector's ValueChanged is wired to keyframe_changed as well.
            trkTransparency.Value = _defaultKf.Transparency;

            keyframe_changed(null, EventArgs.Empty);
        }

        public void FinishUp()
        {
            // Lets the next push overwrite the boxes even if focus never left one.
            editing = false;
        }

        private int ConvertRelativeToPixel(float position, float widthOrHeight, int offset)
        {
            // Maps a relative position, -1 to 1 across the frame, to the pixel of the layer's left
            // or top edge: the center pixel minus half the size by integer division. Example:
            // position 0.5, frame 1920, size 960 give round(1.5 × 1920 / 2) - 480 = 960.
            int pixel = (int) Math.Round((1f + position)*widthOrHeight/2f) - (offset/2);
            return pixel;
        }

        private decimal ConvertAbsoluteToRelative(decimal position, decimal widthOrHeight, int offset)
        {
            // Inverse of ConvertRelativeToPixel with the same integer halving: pixel 960, frame
            // 1920, size 960 give ((480 + 960) × 2) / 1920 - 1 = 0.5.
            decimal relative = ((offset / 2 + position)*2)/widthOrHeight - 1.0M;
            return relative;
        }


        private void udWidth_ValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // With the lock off, the input ratio known and both sizes positive, the new width sets
            // the ratio and the height stays.
            if (!tbArLock.IsChecked && _aspectRatio > 0 && udWidth.Value > 0 && udHeight.Value > 0)
            {
                // Example: input 1.7778, width 2000 and height 1080 give ratio 1.8519 and offset
                // 0.0741; a ratio below 0.05 is raised to 0.05.
                float ar = Math.Max((float)Math.Round(udWidth.Value / udHeight.Value, 4), 0.05f);
                decimal correctingOffset = (decimal)(ar - _aspectRatio);
                // Set so the offset or width write below reports nothing; the single report comes
                // at the end.
                updating = true;
                // As for the height, an offset outside the offset box range is not applied; the
                // width reverts to the value implied by the height and the total ratio.
                if (correctingOffset == correctingOffset.Constrain(udAROffset.Minimum, udAROffset.Maximum))
                    udAROffset.Value = correctingOffset;
                else
                    udWidth.Value = (int) Math.Round(((int)udHeight.Value*TotalAspectRatio));
                updating = false;
            }
            else
            {
                // Otherwise the height is implied. If it would pass the height maximum, the width
                // is pulled back: maximum 1080 and total 1.7778 turn a width of 4000 (height 2250)
                // into 1920.
                int height =
                    (TotalAspectRatio > 0) ? (int) Math.Round(((int)udWidth.Value/TotalAspectRatio)) : 0;
                if (height > udHeight.Maximum)
                {
                    updating = true;
                    udWidth.Value = (int) Math.Round(((int)udHeight.Maximum*TotalAspectRatio));
                    updating = false;
                }
            }

            // Reports even when nothing above changed the frame.
            keyframe_changed(sender, e);
        }

        private void udHeight_ValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            // Locked: the width follows the height, e.g. 1080 × 1.7778 gives 1920. The width write
            // runs udWidth_ValueChanged, which reports; this handler raises nothing itself.
            if (tbArLock.IsChecked)
            {
                int width = (int) Math.Round(((int)udHeight.Value*TotalAspectRatio));
                if (width > udWidth.Maximum)
                {
                    // When the implied width passes its maximum, the height is pulled back from
                    // the current width instead, silently.
                    updating = true;
                    udHeight.Value = (int) Math.Round(((int)udWidth.Value/TotalAspectRatio));
                    updating = false;
                }
                else
                    udWidth.Value = width;
            }
            else if (udHeight.Value <= 0)
                udWidth.Value = 0;
            else if (_aspectRatio > 0)
            {
                // Unlocked: the height sets the ratio. Width 1920 over height 1200 gives 1.6 and
                // offset 1.6 - 1.7778 = -0.1778, written without updating so the offset box
                // reports it.
                float ar = udHeight.Value > 0 ? (float)Math.Round(udWidth.Value / udHeight.Value, 4) : 0f;
                ar = Math.Max(ar, 0.05f);
                decimal correctingOffset = (decimal) (ar - _aspectRatio);

                // Out of range, the height goes back to the one implied by the stored frame's
                // width and the total ratio.
                if (correctingOffset ==
                    correctingOffset.Constrain(udAROffset.Minimum, udAROffset.Maximum))
                    udAROffset.Value = correctingOffset;
                else if (_keyframe != null)
                    udHeight.Value = TotalAspectRatio > 0 ? (int) (Math.Round((_keyframe.HSize / TotalAspectRatio))) : 0;
            }
        }

        private void tbArLock_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            // The tooltip text follows the lock state.
            if (tbArLock.IsChecked)
                toolTip.SetToolTip(tbArLock, "Aspect Ratio Locked");
            else
                toolTip.SetToolTip(tbArLock, "Aspect Ratio Not Locked");
        }

        #region Designer fields

        /// <summary>
        /// Filled in by InitializeComponent; the components container is handed to the command
        /// manager and the tooltip.
        /// </summary>
        private System.ComponentModel.Container components;
        private Telerik.WinControls.UI.RadGroupBox groupBoxClone;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lbCloneOffset4;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lbCloneOffset3;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lbCloneOffset2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lbCloneOffset1;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udCloneOffset4;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udCloneOffset3;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udCloneOffset2;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udCloneOffset1;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkCloneOffset4;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton rbCloneOffset;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkCloneOffset3;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton rbCloneMirror;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkCloneOffset2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton rbCloneOff;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkCloneOffset1;
        private Telerik.WinControls.UI.RadGroupBox groupBoxSizeAndPosition;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadToggleButton tbArLock;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udHeight;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel3;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper inputAbsoluteX;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper inputAbsoluteY;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel labelAbsoluteX;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel labelAbsoluteY;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udHPos;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udWidth;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udYPos;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udDuration;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label17;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label18;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label19;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label3;
        private Janus.Windows.UI.CommandBars.UIContextMenu uiContextMenu1;
        private Janus.Windows.UI.CommandBars.UICommand chkAllContainer1;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand chkLeftContainer1;
        private Janus.Windows.UI.CommandBars.UICommand chkRightContainer1;
        private Janus.Windows.UI.CommandBars.UICommand chkTopContainer1;
        private Janus.Windows.UI.CommandBars.UICommand chkBottomContainer1;
        private Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Telerik.WinControls.UI.RadGroupBox groupBoxAttributes;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPageView tabCropPan;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage tabCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkCropReposition;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkTopCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label11;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label12;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkLeftCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkBottomCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label13;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkRightCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label14;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnResetCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udTopCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udLeftCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udBottomCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udRightCrop;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage tabPage1;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkAROffset;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label22;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnARReset;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkARTotal;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udAROffset;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel pnlARTotal;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udARTotal;
        private Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel lnkAdjustInputConfig;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblInputConfigAR;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label23;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage tabPan;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnResetPan;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkZoom;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label10;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label20;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkPanHorz;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkPanVert;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label21;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udZoom;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udPanHorz;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udPanVert;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage tabMotion;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel pnlMotionOptions;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel1;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udEaseOut;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udEaseIn;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel2;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkEaseOut;
        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar trkEaseIn;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel panel1;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkUseDefaultMotionSettings;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnResetMotion;
        private Telerik.WinControls.UI.RadPageViewPage tabTransparency;
        private ZenrolioTrackBarUpDownSelector trkTransparency;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnTransparencyReset;
        private Telerik.WinControls.RadThemeManager radThemeManager1;
        private Telerik.WinControls.RadToolTip toolTip;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkSoftBottom;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkSoftTop;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkSoftRight;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkSoftLeft;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkSoftAll;
        private Janus.Windows.UI.CommandBars.UICommand chkAllContainer;
        private Janus.Windows.UI.CommandBars.UICommand chkLeftContainer;
        private Janus.Windows.UI.CommandBars.UICommand chkRightContainer;
        private Janus.Windows.UI.CommandBars.UICommand chkTopContainer;
        private Janus.Windows.UI.CommandBars.UICommand chkBottomContainer;
        private Vista.Controls.Themes.CustomDarkTheme customDarkTheme1;

        #endregion
    }
}
