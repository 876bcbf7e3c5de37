/*
 * Edits one effect and its keyframes in a four-group explorer bar. The group keys "effectName",
 * "keyframes", "keyframe" and "motion" are set up in InitializeComponent and looked up by string
 * elsewhere. Changes from the base class (OnInfoBaseChanged, OnDataObjectChanged) pick the effect
 * into current, and pushToControls copies it into the controls while updating is set. User edits
 * go the other way through setFromControls, which rebuilds an Effect from the keyframe list and
 * the controls. It raises an EffectEditInfo and sends the effect to the system manager with
 * AddEffect. The Editing and updating flags keep these two paths from feeding each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Diagnostics;
using Janus.Windows.ExplorerBar;
using Vista.Net;
using FenvoRix;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.SystemManager.Net;
using Vista.SystemManager;
               
namespace Vista.Controls.PropertyPanels
{
    public class EffectPropertyPanel : PropertyPanelBase, IControlPropertyInfoProvider, IControl
    {
        /// <summary>
        /// Reads the layer from whichever of the two info types is loaded, and gives -1 for any
        /// other info. Callers treat -1 as "no layer", which hides the keyframe groups and blocks
        /// inserting keyframes.
        /// </summary>
        public int LayerID
        {
            get
            {
                if (infoObject is EffectInfo)
                {
                    return (infoObject as EffectInfo).LayerID;
                }
                else if (infoObject is EffectEditInfo)
                {
                    return (infoObject as EffectEditInfo).LayerID;
                }
                else
                    return -1;
            }
        }

        /// <summary>
        /// Falls back to MixerBus.Program when the info is neither effect type, so callers always
        /// get a usable bus.
        /// </summary>
        public MixerBus Bus
        {
            get
            {
                if (infoObject is EffectInfo)
                    return (infoObject as EffectInfo).Bus;
                else if (infoObject is EffectEditInfo)
                    return (infoObject as EffectEditInfo).Bus;
                else
                    return MixerBus.Program;
            }
        }

        /// <summary>
        /// The selected keyframe index taken from the info object, or -1 when there is none.
        /// pushToControls uses it to pick the list row and to fill the motion controls.
        /// </summary>
        public int CurrentKeyFrame
        {
            get
            {
                if (infoObject is EffectInfo)
                {
                    return (infoObject as EffectInfo).Index;
                }
                else if (infoObject is EffectEditInfo)
                {
                    return (infoObject as EffectEditInfo).Index;
                }
                else
                    return -1;
            }
        }

        public int EffectID
        {
            get
            {
                if (infoObject is EffectInfo)
                {
                    return (infoObject as EffectInfo).ID;
                }
                else if (infoObject is EffectEditInfo)
                {
                    return (infoObject as EffectEditInfo).ID;
                }
                else
                    return -1;
            }
        }

        /// <summary>
        /// The getter reports whether the "keyframe" group is visible. The setter always shows the
        /// "effectName" group and always hides the "keyframes" list group. Every other group is
        /// hidden when value is true and shown when it is false.
        /// </summary>
        public bool ShowEffectNameOnly
        {
            get
            {
                return explorerBar.Groups["keyframe"].Visible;
            }
            set
            {
                foreach (ExplorerBarGroup grp in explorerBar.Groups)
                {
                    if (grp.Key == "effectName")
                        grp.Visible = true;
                    else
                        if (grp.Key == "keyframes")
                            grp.Visible = false;
                        else
                            grp.Visible = !value;
                }
            }
        }

        /// <summary>
        /// Set while the left button is held on a motion trackbar. During that time setFromControls
        /// raises the info object but does not call AddEffect.
        /// </summary>
        private bool mouseDown = false;
        /// <summary>
        /// The effect being shown. It is null when no effect resolves, and pushToControls then
        /// disables the bar.
        /// </summary>
        private FenvoRix.Effect current;
        /// <summary>
        /// Set while pushToControls, or an insert, writes into the controls. setFromControls and
        /// the list selection handler ignore control events raised during that time.
        /// </summary>
        private bool updating;
        #region Contructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public EffectPropertyPanel()
        {
            InitializeComponent();

            // Each CalcType value goes into both combos with its own value attached.
            // pushToControls selects by SelectedValue, and setFromControls casts SelectedValue
            // back to CalcType.
            foreach( CalcType ct in Enum.GetValues(typeof(CalcType)) )
            {
                this.cbMotionType.Items.Add( new Telerik.WinControls.UI.RadListDataItem( ct.ToString(), ct) );
                this.cbSpeedType.Items.Add(new Telerik.WinControls.UI.RadListDataItem(ct.ToString(), ct));
            }
        }
       
        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);
        }

        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;      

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

        #region Designer code
        ZenrolioUiExplorerBar explorerBar;
        ExplorerBarContainerControl explorerBarContainerControl1;
        ExplorerBarContainerControl explorerBarContainerControl2;
        ZenrolioRadLabel label1;
        Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl3;
        ZenrolioRadDropDownList cbMotionType;
        ZenrolioRadLabel label2;
        ZenrolioRadLabel label3;
        ZenrolioRadDropDownList cbSpeedType;
        ZenrolioRadCheckBox chkLoop;
        ListView lvKeyframes;
        ZenrolioRadButton btnAddKeyframe;
        ZenrolioRadButton btnRemove;
        System.Windows.Forms.ColumnHeader colID;
        System.Windows.Forms.ColumnHeader colName;
        ZenrolioRadPanel panel1;
        ZenrolioRadTextBox txtName;
        ZenrolioRadLabel label5;
        ZenrolioRadLabel label6;
        ZenrolioRadLabel label7;
        ZenrolioRadLabel label8;
        CommonControls.KeyFrameEditor keyFrameEditor;
        ZenrolioRadLabel label10;
        ZenrolioRadPanel panel2;
        ZenrolioTrackBar trkTension;
        ZenrolioTrackBar trkContinuity;
        ZenrolioTrackBar trkBias;
        ZenrolioTrackBar trkEaseOut;
        ZenrolioTrackBar trkEaseIn;
        ZenrolioSpinEditorValueWrapper udEaseIn;
        ZenrolioSpinEditorValueWrapper udEaseOut;
        ZenrolioSpinEditorValueWrapper udTension;
        ZenrolioSpinEditorValueWrapper udContinuity;
        ZenrolioSpinEditorValueWrapper udBias;
        Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl4;
        #endregion

        /// <summary>
        /// Builds the layout and wires the events. The ValueChanged, Leave and CheckStateChanged
        /// handlers set here are what push user edits into setFromControls.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup3 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup4 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.chkLoop = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.cbMotionType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.txtName = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbSpeedType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.explorerBarContainerControl3 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.lvKeyframes = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.btnAddKeyframe = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.btnRemove = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.explorerBarContainerControl2 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.keyFrameEditor = new Vista.Controls.PropertyPanels.CommonControls.KeyFrameEditor();
            this.explorerBarContainerControl4 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.panel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.trkContinuity = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.trkBias = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.trkEaseOut = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.trkEaseIn = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.trkTension = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.udEaseIn = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udEaseOut = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udTension = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udContinuity = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udBias = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label8 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label7 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label5 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label6 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label10 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBar = new Vista.Controls.ControlBaseClasses.ZenrolioUiExplorerBar();
            this.explorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMotionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSpeedType)).BeginInit();
            this.explorerBarContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddKeyframe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRemove)).BeginInit();
            this.explorerBarContainerControl2.SuspendLayout();
            this.explorerBarContainerControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkContinuity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkTension)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.BackColor = System.Drawing.Color.White;
            this.explorerBarContainerControl1.Controls.Add(this.chkLoop);
            this.explorerBarContainerControl1.Controls.Add(this.cbMotionType);
            this.explorerBarContainerControl1.Controls.Add(this.txtName);
            this.explorerBarContainerControl1.Controls.Add(this.label1);
            this.explorerBarContainerControl1.Controls.Add(this.label2);
            this.explorerBarContainerControl1.Controls.Add(this.label3);
            this.explorerBarContainerControl1.Controls.Add(this.cbSpeedType);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(7, 47);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(234, 108);
            this.explorerBarContainerControl1.TabIndex = 1;
            // 
            // chkLoop
            // 
            this.chkLoop.BackColor = System.Drawing.Color.Transparent;
            this.chkLoop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkLoop.Location = new System.Drawing.Point(80, 86);
            this.chkLoop.Name = "chkLoop";
            this.chkLoop.Size = new System.Drawing.Size(46, 19);
            this.chkLoop.TabIndex = 3;
            this.chkLoop.Text = "Loop";
            this.chkLoop.ThemeName = "CustomDarkTheme";
            this.chkLoop.CheckStateChanged += new System.EventHandler(this.edit_complete);
            // 
            // cbMotionType
            // 
            this.cbMotionType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cbMotionType.AutoSize = false;
            this.cbMotionType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbMotionType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbMotionType.Location = new System.Drawing.Point(80, 32);
            this.cbMotionType.Name = "cbMotionType";
            // 
            // 
            // 
            this.cbMotionType.RootElement.UseDefaultDisabledPaint = false;
            this.cbMotionType.Size = new System.Drawing.Size(148, 23);
            this.cbMotionType.TabIndex = 2;
            this.cbMotionType.ThemeName = "CustomDarkTheme";
            this.cbMotionType.SelectedValueChanged += new System.EventHandler(this.edit_complete);
            // 
            // txtName
            // 
            this.txtName.AcceptsReturn = true;
            this.txtName.AcceptsTab = true;
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtName.AutoSize = false;
            this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtName.Location = new System.Drawing.Point(80, 4);
            this.txtName.Name = "txtName";
            // 
            // 
            // 
            this.txtName.RootElement.UseDefaultDisabledPaint = false;
            this.txtName.Size = new System.Drawing.Size(148, 23);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "New Effect";
            this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtName.ThemeName = "CustomDarkTheme";
            this.txtName.Enter += new System.EventHandler(this.edit_begin);
            this.txtName.Leave += new System.EventHandler(this.edit_complete);
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            // 
            // 
            // 
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(40, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label2.Location = new System.Drawing.Point(4, 32);
            this.label2.Name = "label2";
            // 
            // 
            // 
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(33, 22);
            this.label2.TabIndex = 0;
            this.label2.Text = "Path";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // label3
            // 
            this.label3.AutoSize = false;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label3.Location = new System.Drawing.Point(4, 60);
            this.label3.Name = "label3";
            // 
            // 
            // 
            this.label3.RootElement.UseDefaultDisabledPaint = false;
            this.label3.Size = new System.Drawing.Size(42, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Speed";
            this.label3.ThemeName = "CustomDarkTheme";
            // 
            // cbSpeedType
            // 
            this.cbSpeedType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cbSpeedType.AutoSize = false;
            this.cbSpeedType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbSpeedType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbSpeedType.Location = new System.Drawing.Point(80, 60);
            this.cbSpeedType.Name = "cbSpeedType";
            // 
            // 
            // 
            this.cbSpeedType.RootElement.UseDefaultDisabledPaint = false;
            this.cbSpeedType.Size = new System.Drawing.Size(148, 23);
            this.cbSpeedType.TabIndex = 2;
            this.cbSpeedType.ThemeName = "CustomDarkTheme";
            this.cbSpeedType.SelectedValueChanged += new System.EventHandler(this.edit_complete);
            // 
            // explorerBarContainerControl3
            // 
            this.explorerBarContainerControl3.BackColor = System.Drawing.Color.White;
            this.explorerBarContainerControl3.Controls.Add(this.lvKeyframes);
            this.explorerBarContainerControl3.Controls.Add(this.panel1);
            this.explorerBarContainerControl3.Location = new System.Drawing.Point(9, 80);
            this.explorerBarContainerControl3.Name = "explorerBarContainerControl3";
            this.explorerBarContainerControl3.Size = new System.Drawing.Size(190, 168);
            this.explorerBarContainerControl3.TabIndex = 3;
            // 
            // lvKeyframes
            // 
            this.lvKeyframes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colName});
            this.lvKeyframes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvKeyframes.FullRowSelect = true;
            this.lvKeyframes.GridLines = true;
            this.lvKeyframes.HideSelection = false;
            this.lvKeyframes.Location = new System.Drawing.Point(0, 40);
            this.lvKeyframes.MultiSelect = false;
            this.lvKeyframes.Name = "lvKeyframes";
            this.lvKeyframes.Size = new System.Drawing.Size(190, 128);
            this.lvKeyframes.TabIndex = 1;
            this.lvKeyframes.UseCompatibleStateImageBehavior = false;
            this.lvKeyframes.View = System.Windows.Forms.View.Details;
            this.lvKeyframes.SelectedIndexChanged += new System.EventHandler(this.lvKeyframes_SelectedIndexChanged);
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 30;
            // 
            // colName
            // 
            this.colName.Text = "Keyframe Name";
            this.colName.Width = 135;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnAddKeyframe);
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            // 
            // 
            // 
            this.panel1.RootElement.UseDefaultDisabledPaint = false;
            this.panel1.Size = new System.Drawing.Size(190, 40);
            this.panel1.TabIndex = 0;
            this.panel1.ThemeName = "CustomDarkTheme";
            // 
            // btnAddKeyframe
            // 
            this.btnAddKeyframe.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnAddKeyframe.Location = new System.Drawing.Point(8, 8);
            this.btnAddKeyframe.Name = "btnAddKeyframe";
            // 
            // 
            // 
            this.btnAddKeyframe.RootElement.UseDefaultDisabledPaint = false;
            this.btnAddKeyframe.Size = new System.Drawing.Size(64, 23);
            this.btnAddKeyframe.TabIndex = 0;
            this.btnAddKeyframe.Text = "Insert";
            this.btnAddKeyframe.ThemeName = "CustomDarkTheme";
            this.btnAddKeyframe.Click += new System.EventHandler(this.btnAddKeyframe_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnRemove.Location = new System.Drawing.Point(113, 8);
            this.btnRemove.Name = "btnRemove";
            // 
            // 
            // 
            this.btnRemove.RootElement.UseDefaultDisabledPaint = false;
            this.btnRemove.Size = new System.Drawing.Size(64, 23);
            this.btnRemove.TabIndex = 0;
            this.btnRemove.Text = "Remove";
            this.btnRemove.ThemeName = "CustomDarkTheme";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // explorerBarContainerControl2
            // 
            this.explorerBarContainerControl2.Controls.Add(this.keyFrameEditor);
            this.explorerBarContainerControl2.Location = new System.Drawing.Point(7, 193);
            this.explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            this.explorerBarContainerControl2.Size = new System.Drawing.Size(234, 768);
            this.explorerBarContainerControl2.TabIndex = 2;
            // 
            // keyFrameEditor
            // 
            this.keyFrameEditor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.keyFrameEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.keyFrameEditor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.keyFrameEditor.Location = new System.Drawing.Point(0, 0);
            this.keyFrameEditor.Name = "keyFrameEditor";
            this.keyFrameEditor.Size = new System.Drawing.Size(234, 768);
            this.keyFrameEditor.TabIndex = 2;
            this.keyFrameEditor.KeyFrameChanged += new System.EventHandler(this.keyframe_edited);
            // 
            // explorerBarContainerControl4
            // 
            this.explorerBarContainerControl4.BackColor = System.Drawing.Color.White;
            this.explorerBarContainerControl4.Controls.Add(this.panel2);
            this.explorerBarContainerControl4.Location = new System.Drawing.Point(7, 999);
            this.explorerBarContainerControl4.Name = "explorerBarContainerControl4";
            this.explorerBarContainerControl4.Size = new System.Drawing.Size(194, 250);
            this.explorerBarContainerControl4.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.panel2.Controls.Add(this.trkContinuity);
            this.panel2.Controls.Add(this.trkBias);
            this.panel2.Controls.Add(this.trkEaseOut);
            this.panel2.Controls.Add(this.trkEaseIn);
            this.panel2.Controls.Add(this.trkTension);
            this.panel2.Controls.Add(this.udEaseIn);
            this.panel2.Controls.Add(this.udEaseOut);
            this.panel2.Controls.Add(this.udTension);
            this.panel2.Controls.Add(this.udContinuity);
            this.panel2.Controls.Add(this.udBias);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            // 
            // 
            // 
            this.panel2.RootElement.UseDefaultDisabledPaint = false;
            this.panel2.Size = new System.Drawing.Size(194, 250);
            this.panel2.TabIndex = 3;
            this.panel2.ThemeName = "CustomDarkTheme";
            // 
            // trkContinuity
            // 
            this.trkContinuity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.trkContinuity.AutoSize = false;
            this.trkContinuity.LargeChange = 100;
            this.trkContinuity.Location = new System.Drawing.Point(8, 180);
            this.trkContinuity.Maximum = 5000;
            this.trkContinuity.Minimum = -5000;
            this.trkContinuity.Name = "trkContinuity";
            this.trkContinuity.Size = new System.Drawing.Size(180, 16);
            this.trkContinuity.TabIndex = 2;
            this.trkContinuity.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkContinuity.ValueChanged += new System.EventHandler(this.motionZenrolioTrackBar_Edited);
            this.trkContinuity.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mousedown);
            this.trkContinuity.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mouseUp);
            // 
            // trkBias
            // 
            this.trkBias.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.trkBias.AutoSize = false;
            this.trkBias.LargeChange = 100;
            this.trkBias.Location = new System.Drawing.Point(8, 230);
            this.trkBias.Maximum = 5000;
            this.trkBias.Minimum = -5000;
            this.trkBias.Name = "trkBias";
            this.trkBias.Size = new System.Drawing.Size(180, 16);
            this.trkBias.TabIndex = 2;
            this.trkBias.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkBias.ValueChanged += new System.EventHandler(this.motionZenrolioTrackBar_Edited);
            this.trkBias.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mousedown);
            this.trkBias.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mouseUp);
            // 
            // trkEaseOut
            // 
            this.trkEaseOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.trkEaseOut.AutoSize = false;
            this.trkEaseOut.LargeChange = 100;
            this.trkEaseOut.Location = new System.Drawing.Point(8, 80);
            this.trkEaseOut.Maximum = 1000;
            this.trkEaseOut.Name = "trkEaseOut";
            this.trkEaseOut.Size = new System.Drawing.Size(180, 16);
            this.trkEaseOut.TabIndex = 2;
            this.trkEaseOut.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkEaseOut.Value = 666;
            this.trkEaseOut.ValueChanged += new System.EventHandler(this.motionZenrolioTrackBar_Edited);
            this.trkEaseOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mousedown);
            this.trkEaseOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mouseUp);
            // 
            // trkEaseIn
            // 
            this.trkEaseIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.trkEaseIn.AutoSize = false;
            this.trkEaseIn.LargeChange = 100;
            this.trkEaseIn.Location = new System.Drawing.Point(8, 32);
            this.trkEaseIn.Maximum = 1000;
            this.trkEaseIn.Name = "trkEaseIn";
            this.trkEaseIn.Size = new System.Drawing.Size(180, 16);
            this.trkEaseIn.TabIndex = 2;
            this.trkEaseIn.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkEaseIn.Value = 333;
            this.trkEaseIn.ValueChanged += new System.EventHandler(this.motionZenrolioTrackBar_Edited);
            this.trkEaseIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mousedown);
            this.trkEaseIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mouseUp);
            // 
            // trkTension
            // 
            this.trkTension.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.trkTension.AutoSize = false;
            this.trkTension.LargeChange = 100;
            this.trkTension.Location = new System.Drawing.Point(8, 130);
            this.trkTension.Maximum = 5000;
            this.trkTension.Minimum = -5000;
            this.trkTension.Name = "trkTension";
            this.trkTension.Size = new System.Drawing.Size(180, 16);
            this.trkTension.TabIndex = 2;
            this.trkTension.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkTension.ValueChanged += new System.EventHandler(this.motionZenrolioTrackBar_Edited);
            this.trkTension.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mousedown);
            this.trkTension.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZenrolioTrackBar_mouseUp);
            // 
            // udEaseIn
            // 
            this.udEaseIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.udEaseIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udEaseIn.DecimalPlaces = 3;
            this.udEaseIn.Font = new System.Drawing.Font("Roboto Condensed", 9F);
            this.udEaseIn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udEaseIn.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udEaseIn.Location = new System.Drawing.Point(72, 5);
            this.udEaseIn.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udEaseIn.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udEaseIn.Name = "udEaseIn";
            this.udEaseIn.NullableValue = new decimal?(new decimal(new int[] {
            0,
            0,
            0,
            0}));
            this.udEaseIn.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udEaseIn.Size = new System.Drawing.Size(116, 24);
            this.udEaseIn.TabIndex = 1;
            this.udEaseIn.TabStop = false;
            this.udEaseIn.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udEaseIn.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udEaseIn.ThemeName = "CustomDarkTheme";
            this.udEaseIn.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udEaseIn.ValueChanged += new System.EventHandler(this.motionUpDown_Edited);
            // 
            // udEaseOut
            // 
            this.udEaseOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.udEaseOut.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udEaseOut.DecimalPlaces = 3;
            this.udEaseOut.Font = new System.Drawing.Font("Roboto Condensed", 9F);
            this.udEaseOut.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udEaseOut.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udEaseOut.Location = new System.Drawing.Point(72, 52);
            this.udEaseOut.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udEaseOut.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udEaseOut.Name = "udEaseOut";
            this.udEaseOut.NullableValue = new decimal?(new decimal(new int[] {
            0,
            0,
            0,
            0}));
            this.udEaseOut.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udEaseOut.Size = new System.Drawing.Size(116, 24);
            this.udEaseOut.TabIndex = 1;
            this.udEaseOut.TabStop = false;
            this.udEaseOut.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udEaseOut.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udEaseOut.ThemeName = "CustomDarkTheme";
            this.udEaseOut.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udEaseOut.ValueChanged += new System.EventHandler(this.motionUpDown_Edited);
            // 
            // udTension
            // 
            this.udTension.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.udTension.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udTension.DecimalPlaces = 3;
            this.udTension.Font = new System.Drawing.Font("Roboto Condensed", 9F);
            this.udTension.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udTension.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udTension.Location = new System.Drawing.Point(72, 102);
            this.udTension.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udTension.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.udTension.Name = "udTension";
            this.udTension.NullableValue = new decimal?(new decimal(new int[] {
            0,
            0,
            0,
            0}));
            this.udTension.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udTension.Size = new System.Drawing.Size(116, 24);
            this.udTension.TabIndex = 1;
            this.udTension.TabStop = false;
            this.udTension.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udTension.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udTension.ThemeName = "CustomDarkTheme";
            this.udTension.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTension.ValueChanged += new System.EventHandler(this.motionUpDown_Edited);
            // 
            // udContinuity
            // 
            this.udContinuity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.udContinuity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udContinuity.DecimalPlaces = 3;
            this.udContinuity.Font = new System.Drawing.Font("Roboto Condensed", 9F);
            this.udContinuity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udContinuity.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udContinuity.Location = new System.Drawing.Point(72, 152);
            this.udContinuity.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udContinuity.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.udContinuity.Name = "udContinuity";
            this.udContinuity.NullableValue = new decimal?(new decimal(new int[] {
            0,
            0,
            0,
            0}));
            this.udContinuity.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udContinuity.Size = new System.Drawing.Size(116, 24);
            this.udContinuity.TabIndex = 1;
            this.udContinuity.TabStop = false;
            this.udContinuity.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udContinuity.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udContinuity.ThemeName = "CustomDarkTheme";
            this.udContinuity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udContinuity.ValueChanged += new System.EventHandler(this.motionUpDown_Edited);
            // 
            // udBias
            // 
            this.udBias.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.udBias.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udBias.DecimalPlaces = 3;
            this.udBias.Font = new System.Drawing.Font("Roboto Condensed", 9F);
            this.udBias.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udBias.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udBias.Location = new System.Drawing.Point(72, 202);
            this.udBias.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udBias.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.udBias.Name = "udBias";
            this.udBias.NullableValue = new decimal?(new decimal(new int[] {
            0,
            0,
            0,
            0}));
            this.udBias.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udBias.Size = new System.Drawing.Size(116, 24);
            this.udBias.TabIndex = 1;
            this.udBias.TabStop = false;
            this.udBias.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udBias.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udBias.ThemeName = "CustomDarkTheme";
            this.udBias.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udBias.ValueChanged += new System.EventHandler(this.motionUpDown_Edited);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = false;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label8.Location = new System.Drawing.Point(8, 205);
            this.label8.Name = "label8";
            // 
            // 
            // 
            this.label8.RootElement.UseDefaultDisabledPaint = false;
            this.label8.Size = new System.Drawing.Size(31, 22);
            this.label8.TabIndex = 0;
            this.label8.Text = "Bias";
            this.label8.ThemeName = "CustomDarkTheme";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = false;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label7.Location = new System.Drawing.Point(8, 155);
            this.label7.Name = "label7";
            // 
            // 
            // 
            this.label7.RootElement.UseDefaultDisabledPaint = false;
            this.label7.Size = new System.Drawing.Size(64, 22);
            this.label7.TabIndex = 0;
            this.label7.Text = "Continuity";
            this.label7.ThemeName = "CustomDarkTheme";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = false;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label5.Location = new System.Drawing.Point(8, 55);
            this.label5.Name = "label5";
            // 
            // 
            // 
            this.label5.RootElement.UseDefaultDisabledPaint = false;
            this.label5.Size = new System.Drawing.Size(57, 22);
            this.label5.TabIndex = 0;
            this.label5.Text = "Ease Out";
            this.label5.ThemeName = "CustomDarkTheme";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = false;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label6.Location = new System.Drawing.Point(8, 105);
            this.label6.Name = "label6";
            // 
            // 
            // 
            this.label6.RootElement.UseDefaultDisabledPaint = false;
            this.label6.Size = new System.Drawing.Size(51, 22);
            this.label6.TabIndex = 0;
            this.label6.Text = "Tension";
            this.label6.ThemeName = "CustomDarkTheme";
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.label10.AutoSize = false;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label10.Location = new System.Drawing.Point(8, 8);
            this.label10.Name = "label10";
            // 
            // 
            // 
            this.label10.RootElement.UseDefaultDisabledPaint = false;
            this.label10.Size = new System.Drawing.Size(48, 22);
            this.label10.TabIndex = 0;
            this.label10.Text = "Ease In";
            this.label10.ThemeName = "CustomDarkTheme";
            // 
            // explorerBar
            // 
            this.explorerBar.BackgroundFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.explorerBar.BackgroundFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar.BorderStyle = Janus.Windows.ExplorerBar.BorderStyle.None;
            this.explorerBar.Controls.Add(this.explorerBarContainerControl2);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl3);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl4);
            this.explorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerBar.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            explorerBarGroup1.Container = true;
            explorerBarGroup1.ContainerControl = this.explorerBarContainerControl1;
            explorerBarGroup1.ContainerHeight = 109;
            explorerBarGroup1.Key = "effectName";
            explorerBarGroup1.Text = "Effect";
            explorerBarGroup2.Container = true;
            explorerBarGroup2.ContainerControl = this.explorerBarContainerControl3;
            explorerBarGroup2.ContainerHeight = 169;
            explorerBarGroup2.Expanded = false;
            explorerBarGroup2.Key = "keyframes";
            explorerBarGroup2.Text = "Keyframes";
            explorerBarGroup2.Visible = false;
            explorerBarGroup3.Container = true;
            explorerBarGroup3.ContainerControl = this.explorerBarContainerControl2;
            explorerBarGroup3.ContainerHeight = 769;
            explorerBarGroup3.Key = "keyframe";
            explorerBarGroup3.Text = "KeyFrame Look";
            explorerBarGroup4.Container = true;
            explorerBarGroup4.ContainerControl = this.explorerBarContainerControl4;
            explorerBarGroup4.ContainerHeight = 251;
            explorerBarGroup4.Expanded = false;
            explorerBarGroup4.Key = "motion";
            explorerBarGroup4.Text = "Keyframe Motion";
            this.explorerBar.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            explorerBarGroup1,
            explorerBarGroup2,
            explorerBarGroup3,
            explorerBarGroup4});
            this.explorerBar.GroupsStateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.explorerBar.GroupsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar.Location = new System.Drawing.Point(0, 0);
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.Size = new System.Drawing.Size(248, 1280);
            this.explorerBar.TabIndex = 0;
            this.explorerBar.Text = "explorerBar";
            this.explorerBar.ThemedAreas = Janus.Windows.ExplorerBar.ThemedArea.None;
            this.explorerBar.TopMargin = 20;
            // 
            // EffectPropertyPanel
            // 
            this.Controls.Add(this.explorerBar);
            this.Name = "EffectPropertyPanel";
            this.Size = new System.Drawing.Size(248, 1280);
            this.explorerBarContainerControl1.ResumeLayout(false);
            this.explorerBarContainerControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMotionType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSpeedType)).EndInit();
            this.explorerBarContainerControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnAddKeyframe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRemove)).EndInit();
            this.explorerBarContainerControl2.ResumeLayout(false);
            this.explorerBarContainerControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trkContinuity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkEaseIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkTension)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void btnAddKeyframe_Click(object sender, EventArgs e)
        {
            // Inserting needs both an effect and a layer, because the fallback keyframe is read
            // from that layer.
            if (current == null || LayerID == -1) return;

            // Setting updating blocks the list's selection events during the insert.
            // It is cleared just before pushToControls, which skips its work while updating is set.
            updating = true;
            FenvoRix.KeyFrame kf = new FenvoRix.KeyFrame();
            int position = 0;
            // With a selected row, the new keyframe copies that row and goes right after it: a
            // selection at index 2 inserts at 3. With no selection, it copies the layer's current
            // keyframe and goes first.
            if (this.lvKeyframes.SelectedItems.Count > 0)
            {
                kf.CopyFrom(this.lvKeyframes.SelectedItems[0].Tag as KeyFrame);
                position = this.lvKeyframes.SelectedIndices[0] + 1;
            }
            else
            {
                kf.CopyFrom(this.smc.GetKeyframeFromLayer(this.smc.CurrentAccessType,Bus, LayerID));
                position = 0;
            }

            this.current.KeyFrames.Insert(position, kf);
            // Makes the new keyframe the current one before the effect is stored, so the refresh
            // that follows selects and shows it.
            this.OnPropertyInfoClicked(new EffectEditInfo(position, this.current, this.LayerID));
            this.smc.AddEffect(this.smc.CurrentAccessType,this.current);
            updating = false;
            this.pushToControls();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Reads SelectedIndices[0] again on each pass, because every removal shifts the
            // remaining indices.
            while (this.lvKeyframes.SelectedIndices.Count > 0)
                this.lvKeyframes.Items.Remove(this.lvKeyframes.Items[this.lvKeyframes.SelectedIndices[0]]);

            // The removal reaches the effect only here: setFromControls rebuilds the keyframe list
            // from the rows left in the list view.
            this.setFromControls(false);
        }

        private void lvKeyframes_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = -1;
            if (this.lvKeyframes.SelectedIndices == null || this.lvKeyframes.SelectedIndices.Count > 0)
                index = this.lvKeyframes.SelectedIndices[0];
            
            // Selection changes caused by pushToControls, by an edit in progress, or by a panel
            // with no layer are ignored. Only a user's row pick raises a new EffectEditInfo.
            if (!this.updating && !this.Editing && this.LayerID != -1 && index!=-1)
                this.OnPropertyInfoClicked(new EffectEditInfo(index, this.current, this.LayerID));
        }

        /// <summary>
        /// Builds an EffectInfo from the selected row, named after the current info object, and
        /// hands it to the base event. It does nothing when there is no info object or no row is
        /// selected.
        /// </summary>
        protected void OnPropertyInfoClicked()
        {
            if (this.infoObject == null || this.lvKeyframes.SelectedIndices.Count == 0)
                return;

            int index = this.lvKeyframes.SelectedIndices[0];
            EffectInfo info = new EffectInfo(this.infoObject.Name, index, this.EffectID);
            info.LayerID = this.LayerID;

            base.OnPropertyInfoClicked(info);
        }

        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(sender, e);

            // Reacts only when the change mask includes effects. The effect is then fetched again
            // by ID, so edits made elsewhere appear here.
            if ( (e.ChangeTypes & DataTypes.Effects)>0)
            {
                if (this.smc != null && EffectID != -1)
                    current = this.smc.GetEffect(this.smc.CurrentAccessType,EffectID);
                else
                    current = null;

                this.pushToControls();
            }
        }
        #endregion
        #region property panel interface
        protected override void OnInfoBaseChanged()
        {
            try
            {
                base.OnInfoBaseChanged();

                // An EffectEditInfo carries its own effect object. An EffectInfo only has an ID,
                // so the effect is looked up through the system manager.
                if( this.infoObject is EffectEditInfo )
                {
                    this.current = (infoObject as EffectEditInfo).Effect;
                }
                else if ( this.infoObject is EffectInfo && this.EffectID != -1 && this.smc != null)
                {
                    current = this.smc.GetEffect(smc.CurrentAccessType, this.EffectID);
                }
                else
                    current = null;
                
                this.pushToControls();
            }
            catch (Exception ex)
            {
                // Failures are logged rather than rethrown, so a bad info object leaves the panel
                // as it is.
                TraceQueue.Warn(this, "Exception updating Effect Property Panel: " + ex.Message);
            }
        }

        private void pushToControls()
        {
            // With no effect the panel falls back to the name-only layout and is disabled. This
            // happens before the Editing check, so it applies even during an edit.
            if (this.infoObject == null || this.current == null)
            {
                //we have no input effect
                this.ShowEffectNameOnly = true;
                this.explorerBar.Enabled = false;
                return;
            }

            // Skipped while the user is editing, so typed text is not overwritten. Also skipped
            // while already updating, which stops re-entry from control events.
            if (this.Editing || this.updating)
                return;
                        
            try
            {
                // Setting the controls below fires their change events. updating makes
                // setFromControls and the selection handler return early, so filling the panel
                // does not write the effect back.
                this.updating = true;

                this.explorerBar.Enabled = true;

                this.explorerBar.Groups["effectName"].Text = "Effect (" + this.current.Name + ")";
                this.txtName.Text = this.current.Name;
                this.cbMotionType.SelectedValue = this.current.MotionType;
                this.cbSpeedType.SelectedValue = this.current.SpeedType;
                this.chkLoop.Checked = this.current.IsLoop;

                // With no layer, only the effect name group stays visible.
                this.ShowEffectNameOnly = this.LayerID == -1;

                this.lvKeyframes.BeginUpdate();
                this.lvKeyframes.Items.Clear();
                for (int i = 0; i < current.KeyFrames.Count; i++)
                {
                    KeyFrame kf = (KeyFrame)current.KeyFrames[i];
                    // Rows are numbered from 1 while the list indices start at 0. Each row's Tag
                    // holds the effect's keyframe object, and setFromControls later collects
                    // keyframes from these Tags.
                    ListViewItem item = new ListViewItem((i + 1).ToString());
                    item.Tag = kf;
                    item.SubItems.Add("Keyframe " + (i + 1).ToString());
                    if (i == this.CurrentKeyFrame)
                        item.Selected = true;

                    lvKeyframes.Items.Add(item);
                }
                this.lvKeyframes.EndUpdate();

                if (this.CurrentKeyFrame < lvKeyframes.Items.Count && this.CurrentKeyFrame >= 0)
                    this.lvKeyframes.Items[this.CurrentKeyFrame].Selected = true;

                if (CurrentKeyFrame >= 0 && CurrentKeyFrame < current.KeyFrames.Count)
                {
                    this.explorerBar.Groups["keyframe"].Enabled = true;
                    KeyFrame kf = new KeyFrame((KeyFrame)current.KeyFrames[CurrentKeyFrame]);
                    // Trackbars hold the value times 1000 as an int, with the fraction cut off: a
                    // Bias of 0.25 gives 250. The spin editors take the value directly.
                    trkBias.Value = (int)(kf.Bias * 1000);
                    udBias.Value = (decimal)kf.Bias;
                    trkContinuity.Value = (int)(kf.Cont * 1000);
                    udContinuity.Value = (decimal)kf.Cont;

                    trkEaseIn.Value = (int)(kf.EaseIn * 1000);
                    udEaseIn.Value = (decimal)kf.EaseIn;
                    trkEaseOut.Value = (int)(kf.EaseOut * 1000);
                    udEaseOut.Value = (decimal)kf.EaseOut;
                    trkTension.Value = (int)(kf.Tension * 1000);
                    udTension.Value = (decimal)kf.Tension;

                    keyFrameEditor.KeyFrame = new KeyFrame(kf);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception pushing effect to controls: " + ex.Message );
            }
            finally
            {
                // Cleared in finally, so a failed refresh does not leave later edits blocked.
                updating = false;
            }
        }

        private void setFromControls(bool dontUpdateKeyframeListInEffect)
        {
            // Ignores control events raised while pushToControls is filling the panel, and needs
            // the system manager to send anything.
            if (this.smc == null || this.infoObject == null || updating) return;

            try
            {
                // Marks an edit in progress so that data-change callbacks arriving during
                // AddEffect do not refresh the controls mid-write.
                Editing = true;
                FenvoRix.Effect ef = new FenvoRix.Effect();
                //create an effect to hold the keyframes
                for (int i = 0; i < lvKeyframes.Items.Count; i++)
                    ef.KeyFrames.Add((KeyFrame)lvKeyframes.Items[i].Tag);

                if (ef == null)
                    return;

                // The name, path type, speed type and loop flag are read from the controls on
                // every call, whatever control triggered it.
                ef.ID = this.EffectID;
                ef.Name = this.txtName.Text;
                ef.MotionType = (CalcType)this.cbMotionType.SelectedValue;
                ef.SpeedType = (CalcType)this.cbSpeedType.SelectedValue;
                ef.IsLoop = this.chkLoop.Checked;

                if (!dontUpdateKeyframeListInEffect)
                {
                    //now set the keyframe that we're currently editing.  
                    if (infoObject.Index >= 0 && infoObject.Index < ef.KeyFrames.Count)
                    {
                        // KeyFrame is a reference type, so this kf is the object stored in the
                        // row's Tag. Changing it also changes the row, and the keyframe held by
                        // current when the rows came from pushToControls.
                        KeyFrame kf = (KeyFrame)ef.KeyFrames[this.CurrentKeyFrame];
                        //subtle issue: we need to update the keyframe even if updating = true.
                        kf.CopyFrom(this.keyFrameEditor.KeyFrame);
                        // Applied after the editor copy, so the motion spin values override any
                        // matching fields from the editor.
                        kf.Bias = (float)this.udBias.Value;
                        kf.Cont = (float)this.udContinuity.Value;
                        kf.EaseIn = (float)this.udEaseIn.Value;
                        kf.EaseOut = (float)this.udEaseOut.Value;
                        kf.Tension = (float)this.udTension.Value;
                    }
                }

                // Always raised so that listeners see the new values during a drag. The system
                // manager is updated only once no trackbar or editor slider is being dragged.
                OnPropertyInfoClicked(new EffectEditInfo(this.CurrentKeyFrame, ef, this.LayerID));
                //if this is not a KF Effect, we need to push, otherwise we just need
                //to update the info objects so that the mixer updates
                if (!this.mouseDown && !this.keyFrameEditor.EditingSliders)
                    //push control changes onto system manager
                    this.smc.AddEffect(this.smc.CurrentAccessType,ef);
            }
            catch (Exception e)
            {
                // Errors are logged, and Editing is still cleared in finally. A null SelectedValue
                // in either combo ends up here through the cast.
                TraceQueue.Warn(this, "Exception setting from effect property panel: " + e.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        protected override void OnDrawingDataUpdate(object sender, DrawingData e)
        {
            base.OnDrawingDataUpdate(sender, e);

            EffectInfo info = this.infoObject as EffectInfo;

            // Live drawing data goes to the keyframe editor only for an EffectInfo, and only when
            // no edit or refresh is running.
            if (this.Editing || this.updating || info == null)
                return;

            //update the keyframe editor from the drawing data of our layer
            foreach (DrawingKeyFrame key in e.DrawingKeyFrames.Values)
                if (key.LayerID == info.LayerID)
                {
                    // Takes the first drawing keyframe whose layer matches and ignores the rest.
                    this.keyFrameEditor.KeyFrame = new KeyFrame(key.KeyFrame);
                    break;
                }
        }

        private void edit_begin(object sender, EventArgs e)
        {
            // Wired to the name box's Enter event. It stops pushToControls from replacing the text
            // while the user types.
            Editing = true;
        }

        private void edit_complete(object sender, EventArgs e)
        {
            // Cleared here as well as in setFromControls. When setFromControls returns early, such
            // as with no system manager, Editing would otherwise stay set and block every refresh.
            Editing = false;
            this.setFromControls(false);
        }

        private void keyframe_edited(object sender, EventArgs e)
        {
            // Sends the editor's keyframe straight to the layer on the current bus, then stores it
            // in the effect through setFromControls.
            if (smc != null)
                this.smc.ApplyKeyFrame(this.smc.CurrentAccessType, Bus, this.LayerID,
                    this.keyFrameEditor.KeyFrame, false);

            Editing = false;
            this.setFromControls(false);
        }
        #endregion
        #region Motion ControlBaseClasses event handlers
        private void ZenrolioTrackBar_mousedown(object sender, MouseEventArgs e)
        {
            // Only the left button counts as a drag. The release below clears the flag for any
            // button.
            if ((e.Button & MouseButtons.Left)==MouseButtons.Left)
                mouseDown = true;
        }

        private void ZenrolioTrackBar_mouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;

            // During the drag, AddEffect was held back. This call sends the final values to the
            // system manager.
            this.setFromControls(false);
        }
        
        private void motionZenrolioTrackBar_Edited(object sender, EventArgs e)
        {
            // Converts back by dividing by 1000: trkTension at 1500 gives 1.5. Setting the spin
            // editor raises motionUpDown_Edited, and that is how trackbar changes reach
            // setFromControls.
            if (sender == trkBias)
                udBias.Value = (decimal)(trkBias.Value / 1000.0f);
            else if (sender == trkContinuity)
                udContinuity.Value = (decimal)(trkContinuity.Value / 1000.0f);
            else if (sender == trkEaseIn)
                udEaseIn.Value = (decimal)(trkEaseIn.Value / 1000.0f);
            else if (sender == trkEaseOut)
                udEaseOut.Value = (decimal)(trkEaseOut.Value / 1000.0f);
            else if (sender == trkTension)
                udTension.Value = (decimal)(trkTension.Value / 1000.0f);
        }

        private void motionUpDown_Edited(object sender, EventArgs e)
        {
            // Keeps the trackbar in step, at 1000 times the value with the fraction cut off: 1.25
            // gives 1250. Setting it raises motionZenrolioTrackBar_Edited, which writes the same
            // value back to the spin editor.
            if (sender == udBias)
                trkBias.Value = (int)(udBias.Value * 1000);
            else if (sender == udContinuity)
                trkContinuity.Value = (int)(udContinuity.Value * 1000);
            else if (sender == udEaseIn)
                trkEaseIn.Value = (int)(udEaseIn.Value * 1000);
            else if (sender == udEaseOut)
                trkEaseOut.Value = (int)(udEaseOut.Value * 1000);
            else if (sender == udTension)
                trkTension.Value = (int)(udTension.Value * 1000);

            // Runs for every spin change, including those set by pushToControls. The updating
            // guard in setFromControls drops those.
            this.setFromControls(false);
        }
        #endregion
    }
}
