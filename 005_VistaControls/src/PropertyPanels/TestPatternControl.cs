/*
 * A WinForms panel for choosing a test pattern category and type, setting overlay options and
 * colors, previewing the result, and raising events to apply, clear or save it. In bitmap mode,
 * categories come from the TestPatternCategory enum and a preview is rendered. In hardware mode,
 * the caller supplies the type list and the bitmap-only controls are hidden. Control changes are
 * copied into the shared _tp object, and choosing a type pushes _tp back into the controls. The
 * editing flag mutes handlers while the code itself changes lists or values.
 */
using FenvoRix;
using Vista.Extensions;
using Vista.Diagnostics;
using Janus.Windows.EditControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Extensions;
using Vista.Controls.Generic;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels;

public class TestPatternControl : UserControl
{
    private TableLayoutPanel mainPanel;
    private UIGroupBox optionsGroupBox;
    private ZenrolioRadCheckBox ckbCenterX;
    private ZenrolioRadCheckBox ckbGrid;
    private ZenrolioRadCheckBox ckbOutline;
    private ZenrolioRadCheckBox ckbCenterCirle;
    protected ZenrolioRadButton btnClear;
    protected ZenrolioRadButton btnLoad;
    private ZenrolioRadDropDownList cbPattern;
    private ZenrolioRadLabel lblName;
    private ZenrolioRadLabel lblPattern;
    private ZenrolioRadDropDownList cbPatternType;
    private PictureBox pictureBox1;
    private ZenrolioRadLabel lblBackground;
    private Telerik.WinControls.UI.RadColorBox btnBgColor;
    protected ZenrolioRadButton btnSaveToStillList;
    private Telerik.WinControls.UI.RadColorBox btnFgColor;
    private ZenrolioRadLabel lblForeground;
    private FlowLayoutPanel buttonsPanel;
    private TableLayoutPanel optionsPanel;
    private ZenrolioRadCheckBox ckbAnimation;
    public event Action LoadTestPattern;
    public event Action ClearTestPattern;
    public event Action<string> SaveTestPattern;
    public event EventHandler<FenvoRix.FileAddedEventArgs> RequestDataObjectChangedForFileAddedEvent;

    /// <summary>
    /// False by default, so a new control behaves as hardware mode until SetBitmapTPG is called.
    /// </summary>
    public bool IsBitmapTPG { get; private set; }
    public bool ShowClearButton = false;
    /// <summary>
    /// Type list used in hardware mode; only SetHardwareTPG assigns it.
    /// </summary>
    IEnumerable<TestPatternType> _supportedHardwareTPG;

    private TestPatternGenerator _tpGenerator = new TestPatternGenerator();
    private FenvoRix.TestPatterns.TestPattern _tp = new FenvoRix.TestPatterns.TestPattern();  // the test pattern displayed with the selected values
    /// <summary>
    /// While true, every change handler returns at once; it is set around each list rebuild and
    /// programmatic value copy.
    /// </summary>
    private bool editing = false;
    private bool _isStereoscopicVisible = false;
    /// <summary>
    /// List last loaded into cbPatternType; UpdateTypes skips the rebuild when the new list is
    /// sequence-equal to it, so the current selection survives.
    /// </summary>
    private IEnumerable<TestPatternType> _currentTestPatterns = Enumerable.Empty<TestPatternType>();

    /// <summary>
    /// Controls shown only in bitmap mode; UpdateTPGControls sets their Visible from IsBitmapTPG.
    /// </summary>
    private List<Control> _bitmapTPGControls = new List<Control>();

    private SystemMgrClient _smc;

    private System.ComponentModel.Container components = null;

    public TestPatternControl()
    {
        // IsBitmapTPG is still false here, so UpdateCategories returns at once and UpdateTypes
        // reads the still-unset hardware list.
        editing = true;  // disables event handlers because we are initializing controls

        InitializeComponent();

        _bitmapTPGControls.Add(lblPattern);
        _bitmapTPGControls.Add(cbPattern);
        _bitmapTPGControls.Add(ckbOutline);
        _bitmapTPGControls.Add(ckbGrid);
        _bitmapTPGControls.Add(ckbCenterCirle);
        _bitmapTPGControls.Add(ckbCenterX);
        _bitmapTPGControls.Add(lblForeground);
        _bitmapTPGControls.Add(btnFgColor);
        UpdateCategories();  // updates the list of pattern categories (e.g, Geometric, Color, etc.)
        UpdateTypes();  // updates the list of test pattern types (e.g., Main, Convergence::Crosshatch, etc.)

        editing = false;  // enables event handlers
    }

    public void SetBitmapTPG()
    {
        IsBitmapTPG = true;
        UpdateTPGControls();
    }

    public void SetHardwareTPG(IEnumerable<TestPatternType> supportedHardwareTPG)
    {
        IsBitmapTPG = false;
        _supportedHardwareTPG = supportedHardwareTPG;
        UpdateTPGControls();
    }

    /// <summary>
    /// Visibility is set before the lists are rebuilt and the height is recomputed last, so the
    /// height reflects only the rows now visible.
    /// </summary>
    private void UpdateTPGControls()
    {
        _bitmapTPGControls.ForEach(c => c.Visible = IsBitmapTPG);
        // Animation is offered only in hardware mode, but GetTestPatternData reads this checkbox
        // in either mode.
        ckbAnimation.Visible = !IsBitmapTPG;
        UpdateCategories();  // updates the list of pattern categories (e.g, Geometric, Color, etc.)
        UpdateTypes();  // updates the list of test pattern types (e.g., Main, Convergence::Crosshatch, etc.)
        UpdateHeight();
    }

    public void SetStereoscopicMode(bool visible)
    {
        // Rebuilds only on an actual change; in hardware mode UpdateCategories returns immediately
        // and the flag just affects the next bitmap rebuild.
        if (_isStereoscopicVisible != visible)
        {
            _isStereoscopicVisible = visible;
            UpdateCategories();  // updates the list of pattern categories (e.g, Geometric, Color, etc.)
        }
    }

    private void UpdateCategories()
    {
        if (!IsBitmapTPG)
            return;
        // Both selections are captured before Clear empties the list.
        object selectedCategory = cbPattern.SelectedValue;
        int previousTypeIndex = cbPatternType.SelectedIndex;
        editing = true;  // disables event handlers because we are updating this list ourselves
        cbPattern.Items.Clear();
        foreach (TestPatternCategory category in Enum.GetValues(typeof(TestPatternCategory)))
        {
            // Stereoscopic is listed only after SetStereoscopicMode(true).
            if (category == TestPatternCategory.Stereoscopic && !_isStereoscopicVisible)
                continue;

            // order is the same as the TestPatternCategory enum
            cbPattern.Items.Add(new Telerik.WinControls.UI.RadListDataItem(category.GetDescription(), category));
        }
        // The previous category is restored only if it is still in the rebuilt list, for example
        // when stereoscopic mode turns off while Stereoscopic was selected.
        if (selectedCategory != null && cbPattern.Items.Any(i => selectedCategory.Equals(i.Value)))
        {
            cbPattern.SelectedValue = selectedCategory;  // keep the previous selection if it still exists
            cbPatternType.SelectedIndex = previousTypeIndex;  // try to keep the same type selection
        }

        // Cleared before the fallback so that selecting index 0 runs
        // cbPattern_SelectedIndexChanged, which loads that category's types.
        editing = false;
        if (cbPattern.SelectedItem == null)
            cbPattern.SelectedIndex = 0;
    }

    private void UpdateTypes()
    {
        IEnumerable<TestPatternType> patterns = null;
        if (IsBitmapTPG)
        {
            if (cbPattern.SelectedItem?.Value is TestPatternCategory category)
            {
                patterns = category.GetTypes();
            }
        }
        else
        {
            patterns = _supportedHardwareTPG;
        }

        // For example, switching between two categories whose GetTypes yield the same sequence
        // leaves the type list and its selection untouched.
        if (patterns.IsNullOrEmpty() || patterns.SequenceEqual(_currentTestPatterns))
            return;

        editing = true;  // disables event handlers because we are updating this list ourselves
        _currentTestPatterns = patterns;
        // Read before Clear removes the items, so the same type can be reselected afterwards.
        var prevPattern = cbPatternType.SelectedValue.CastOrDefault(TestPatternType.Main);
        cbPatternType.Items.Clear();
        foreach (TestPatternType t in patterns)
            cbPatternType.Items.Add(new Telerik.WinControls.UI.RadListDataItem(t.GetDescription(), t));
        // Cleared before the selection is set so cbPatternType_SelectedIndexChanged runs and
        // refreshes _tp and the preview.
        editing = false;

        // For example, if the previous type is absent from the new list, the first entry is
        // selected instead.
        if (_currentTestPatterns.Contains(prevPattern))  // try to set the same value that was previously selected before the items were replaced
            cbPatternType.SelectedValue = prevPattern;
        else
            cbPatternType.SelectedIndex = 0;
    }

    void UpdateHeight()
    {
        // The group box is sized to the auto-sized options panel plus 6 px and the control to the
        // main panel plus 3 px, so hiding rows shrinks the whole control.
        optionsGroupBox.Height = optionsPanel.Bottom + 6;
        Height = mainPanel.Bottom + 3;
    }

    private void updatePictureBox()
    {
        if (pictureBox1.Image != null)
        {
            // The old image is disposed before it is replaced, so each redraw releases the
            // previous bitmap.
            pictureBox1.Image.Dispose();
            pictureBox1.Image = null;
        }

        //Don't draw the pattern if its not selected
        if (cbPatternType.SelectedItem == null)
        {
            return;
        }

        try
        {
            // Rendered at 1080x720 and scaled into the box by Zoom mode; the generator's bitmap is
            // disposed once converted, and the converted Bitmap stays with the PictureBox.
            using (var skbmp = _tpGenerator.GetBitmap(_tp, 1080, 720))
            {
                Bitmap bmp = skbmp.ToBitmap();
                pictureBox1.Image = bmp;
            }
        }
        catch (Exception ex)
        {
            // A rendering failure is only logged, leaving the preview empty.
            TraceQueue.Warn(this, ex, "Exception updating test pattern bitmap: " + ex.Message);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            components?.Dispose();

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            mainPanel = new System.Windows.Forms.TableLayoutPanel();
            optionsGroupBox = new Janus.Windows.EditControls.UIGroupBox();
            optionsPanel = new System.Windows.Forms.TableLayoutPanel();
            btnBgColor = new Telerik.WinControls.UI.RadColorBox();
            btnFgColor = new Telerik.WinControls.UI.RadColorBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            cbPattern = new ZenrolioRadDropDownList();
            lblName = new ZenrolioRadLabel();
            cbPatternType = new ZenrolioRadDropDownList();
            ckbOutline = new ZenrolioRadCheckBox();
            ckbGrid = new ZenrolioRadCheckBox();
            ckbCenterCirle = new ZenrolioRadCheckBox();
            ckbCenterX = new ZenrolioRadCheckBox();
            ckbAnimation = new ZenrolioRadCheckBox();
            lblBackground = new ZenrolioRadLabel();
            lblForeground = new ZenrolioRadLabel();
            btnClear = new ZenrolioRadButton();
            btnLoad = new ZenrolioRadButton();
            btnSaveToStillList = new ZenrolioRadButton();
            lblPattern = new ZenrolioRadLabel();
            mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(optionsGroupBox)).BeginInit();
            optionsGroupBox.SuspendLayout();
            optionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(btnBgColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(btnFgColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cbPattern)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lblName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbPatternType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ckbOutline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ckbGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ckbCenterCirle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ckbCenterX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ckbAnimation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lblBackground)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lblForeground)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(btnClear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(btnLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(btnSaveToStillList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lblPattern)).BeginInit();
            SuspendLayout();
            // 
            // mainPanel
            // 
            mainPanel.AutoSize = true;
            mainPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mainPanel.ColumnCount = 2;
            mainPanel.ColumnStyles.Add(new ColumnStyle());
            mainPanel.ColumnStyles.Add(new ColumnStyle());
            mainPanel.Controls.Add(cbPattern, 1, 0);
            mainPanel.Controls.Add(lblName, 0, 1);
            mainPanel.Controls.Add(cbPatternType, 1, 1);
            mainPanel.Controls.Add(optionsGroupBox, 0, 2);
            mainPanel.Controls.Add(pictureBox1, 0, 3);
            mainPanel.Controls.Add(buttonsPanel, 0, 4);
            mainPanel.Controls.Add(lblPattern, 0, 0);
            mainPanel.Dock = DockStyle.Top;
            mainPanel.Font = new Font("Microsoft Sans Serif", 8.75F);
            mainPanel.ForeColor = Color.FromArgb(224, 224, 224);
            mainPanel.Location = new Point(0, 6);
            mainPanel.Name = "mainPanel";
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.Size = new Size(210, 345);
            mainPanel.TabIndex = 21;
            // 
            // optionsGroupBox
            // 
            optionsGroupBox.BorderColor = Color.FromArgb(112, 112, 112);
            mainPanel.SetColumnSpan(optionsGroupBox, 2);
            optionsGroupBox.Controls.Add(optionsPanel);
            optionsGroupBox.Font = new Font("Microsoft Sans Serif", 8.75F);
            optionsGroupBox.Location = new Point(3, 61);
            optionsGroupBox.Name = "optionsGroupBox";
            optionsGroupBox.Size = new Size(237, 155);
            optionsGroupBox.TabIndex = 3;
            optionsGroupBox.Text = "Options";
            optionsGroupBox.UseThemes = false;
            optionsGroupBox.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.VS2005;
            // 
            // optionsPanel
            // 
            optionsPanel.AutoSize = true;
            optionsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            optionsPanel.ColumnCount = 2;
            optionsPanel.ColumnStyles.Add(new ColumnStyle());
            optionsPanel.ColumnStyles.Add(new ColumnStyle());
            optionsPanel.Controls.Add(ckbOutline, 0, 0);
            optionsPanel.Controls.Add(ckbGrid, 1, 0);
            optionsPanel.Controls.Add(ckbCenterCirle, 0, 1);
            optionsPanel.Controls.Add(ckbCenterX, 1, 1);
            optionsPanel.Controls.Add(ckbAnimation, 0, 2);
            optionsPanel.Controls.Add(lblBackground, 0, 3);
            optionsPanel.Controls.Add(btnBgColor, 1, 3);
            optionsPanel.Controls.Add(lblForeground, 0, 4);
            optionsPanel.Controls.Add(btnFgColor, 1, 4);
            optionsPanel.Dock = DockStyle.Top;
            optionsPanel.Location = new Point(3, 20);
            optionsPanel.Name = "optionsPanel";
            optionsPanel.RowCount = 5;
            optionsPanel.RowStyles.Add(new RowStyle());
            optionsPanel.RowStyles.Add(new RowStyle());
            optionsPanel.RowStyles.Add(new RowStyle());
            optionsPanel.RowStyles.Add(new RowStyle());
            optionsPanel.RowStyles.Add(new RowStyle());
            optionsPanel.Size = new Size(231, 128);
            optionsPanel.TabIndex = 9;
            // 
            // btnBgColor
            // 
            btnBgColor.Location = new Point(75, 75);
            btnBgColor.Name = "btnBgColor";
            btnBgColor.Size = new Size(148, 21);
            btnBgColor.TabIndex = 6;
            btnBgColor.ThemeName = "VisualStudio2012Dark";
            btnBgColor.Value = Color.Black;
            btnBgColor.ValueChanged += optionChanged;
            // 
            // btnFgColor
            // 
            btnFgColor.Location = new Point(75, 103);
            btnFgColor.Name = "btnFgColor";
            btnFgColor.Size = new Size(148, 21);
            btnFgColor.TabIndex = 8;
            btnFgColor.ThemeName = "VisualStudio2012Dark";
            btnFgColor.Value = Color.White;
            btnFgColor.ValueChanged += optionChanged;
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = Color.Black;
            mainPanel.SetColumnSpan(pictureBox1, 2);
            pictureBox1.Location = new Point(3, 222);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(240, 160);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 20;
            pictureBox1.TabStop = false;
            pictureBox1.SizeChanged += pictureBox1_SizeChanged;
            // 
            // buttonsPanel
            // 
            mainPanel.SetColumnSpan(buttonsPanel, 2);
            buttonsPanel.Controls.Add(btnClear);
            buttonsPanel.Controls.Add(btnLoad);
            buttonsPanel.Controls.Add(btnSaveToStillList);
            buttonsPanel.Location = new Point(0, 385);
            buttonsPanel.Margin = new Padding(0);
            buttonsPanel.Name = "buttonsPanel";
            buttonsPanel.Size = new Size(240, 29);
            buttonsPanel.TabIndex = 22;
            // 
            // cbPattern
            // 
            cbPattern.AutoSize = false;
            cbPattern.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            cbPattern.Font = new Font("Roboto Condensed", 8.75F);
            cbPattern.Location = new Point(58, 3);
            cbPattern.MaximumSize = new Size(1000, 23);
            cbPattern.MinimumSize = new Size(0, 23);
            cbPattern.Name = "cbPattern";
            // 
            // 
            // 
            cbPattern.RootElement.UseDefaultDisabledPaint = false;
            cbPattern.RightToLeft = RightToLeft.No;
            cbPattern.Size = new Size(171, 23);
            cbPattern.TabIndex = 1;
            cbPattern.ThemeName = "CustomDarkTheme";
            cbPattern.SelectedIndexChanged += cbPattern_SelectedIndexChanged;
            // 
            // lblName
            // 
            lblName.AutoSize = false;
            lblName.Font = new Font("Roboto Condensed", 8.75F);
            lblName.ForeColor = Color.FromArgb(224, 224, 224);
            lblName.Location = new Point(3, 32);
            lblName.Name = "lblName";
            // 
            // 
            // 
            lblName.RootElement.UseDefaultDisabledPaint = false;
            lblName.Size = new Size(34, 22);
            lblName.TabIndex = 0;
            lblName.Text = "Type:";
            lblName.ThemeName = "CustomDarkTheme";
            // 
            // cbPatternType
            // 
            cbPatternType.AutoSize = false;
            cbPatternType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            cbPatternType.Font = new Font("Roboto Condensed", 8.75F);
            cbPatternType.Location = new Point(58, 32);
            cbPatternType.MaximumSize = new Size(1000, 23);
            cbPatternType.MinimumSize = new Size(0, 23);
            cbPatternType.Name = "cbPatternType";
            // 
            // 
            // 
            cbPatternType.RootElement.UseDefaultDisabledPaint = false;
            cbPatternType.RightToLeft = RightToLeft.No;
            cbPatternType.Size = new Size(171, 23);
            cbPatternType.TabIndex = 2;
            cbPatternType.ThemeName = "CustomDarkTheme";
            cbPatternType.SelectedIndexChanged += cbPatternType_SelectedIndexChanged;
            // 
            // ckbOutline
            // 
            ckbOutline.Font = new Font("Roboto Condensed", 8.75F);
            ckbOutline.Location = new Point(3, 3);
            ckbOutline.Name = "ckbOutline";
            ckbOutline.Size = new Size(56, 19);
            ckbOutline.TabIndex = 1;
            ckbOutline.Text = "Outline";
            ckbOutline.ThemeName = "CustomDarkTheme";
            ckbOutline.CheckStateChanged += optionChanged;
            // 
            // ckbGrid
            // 
            ckbGrid.Font = new Font("Roboto Condensed", 8.75F);
            ckbGrid.Location = new Point(75, 3);
            ckbGrid.Name = "ckbGrid";
            ckbGrid.Size = new Size(43, 19);
            ckbGrid.TabIndex = 2;
            ckbGrid.Text = "Grid";
            ckbGrid.ThemeName = "CustomDarkTheme";
            ckbGrid.CheckStateChanged += optionChanged;
            // 
            // ckbCenterCirle
            // 
            ckbCenterCirle.Font = new Font("Roboto Condensed", 8.75F);
            ckbCenterCirle.Location = new Point(3, 28);
            ckbCenterCirle.Name = "ckbCenterCirle";
            ckbCenterCirle.Size = new Size(62, 19);
            ckbCenterCirle.TabIndex = 3;
            ckbCenterCirle.Text = "Center 0";
            ckbCenterCirle.ThemeName = "CustomDarkTheme";
            ckbCenterCirle.CheckStateChanged += optionChanged;
            // 
            // ckbCenterX
            // 
            ckbCenterX.Font = new Font("Roboto Condensed", 8.75F);
            ckbCenterX.Location = new Point(75, 28);
            ckbCenterX.Name = "ckbCenterX";
            ckbCenterX.Size = new Size(63, 19);
            ckbCenterX.TabIndex = 4;
            ckbCenterX.Text = "Center X";
            ckbCenterX.ThemeName = "CustomDarkTheme";
            ckbCenterX.CheckStateChanged += optionChanged;
            // 
            // ckbAnimation
            // 
            ckbAnimation.Font = new Font("Roboto Condensed", 8.75F);
            ckbAnimation.Location = new Point(3, 53);
            ckbAnimation.Name = "ckbAnimation";
            ckbAnimation.Size = new Size(59, 16);
            ckbAnimation.TabIndex = 1;
            ckbAnimation.Text = "Animation";
            ckbAnimation.ThemeName = "CustomDarkTheme";
            ckbAnimation.CheckStateChanged += optionChanged;
            // 
            // lblBackground
            // 
            lblBackground.AutoSize = false;
            lblBackground.Font = new Font("Roboto Condensed", 8.75F);
            lblBackground.ForeColor = Color.FromArgb(224, 224, 224);
            lblBackground.Location = new Point(3, 78);
            lblBackground.Margin = new Padding(3, 6, 3, 3);
            lblBackground.Name = "lblBackground";
            // 
            // 
            // 
            lblBackground.RootElement.UseDefaultDisabledPaint = false;
            lblBackground.Size = new Size(66, 19);
            lblBackground.TabIndex = 0;
            lblBackground.Text = "Background:";
            lblBackground.ThemeName = "CustomDarkTheme";
            // 
            // lblForeground
            // 
            lblForeground.AutoSize = false;
            lblForeground.Font = new Font("Roboto Condensed", 8.75F);
            lblForeground.ForeColor = Color.FromArgb(224, 224, 224);
            lblForeground.Location = new Point(3, 106);
            lblForeground.Margin = new Padding(3, 6, 3, 3);
            lblForeground.Name = "lblForeground";
            // 
            // 
            // 
            lblForeground.RootElement.UseDefaultDisabledPaint = false;
            lblForeground.Size = new Size(66, 19);
            lblForeground.TabIndex = 7;
            lblForeground.Text = "Foreground:";
            lblForeground.ThemeName = "CustomDarkTheme";
            // 
            // btnClear
            // 
            btnClear.Anchor = AnchorStyles.Left;
            btnClear.Font = new Font("Roboto Condensed", 8.75F);
            btnClear.Location = new Point(3, 3);
            btnClear.Name = "btnClear";
            // 
            // 
            // 
            btnClear.RootElement.UseDefaultDisabledPaint = false;
            btnClear.Size = new Size(64, 23);
            btnClear.TabIndex = 4;
            btnClear.Text = "Clear";
            btnClear.ThemeName = "CustomDarkTheme";
            btnClear.Click += btnClear_Click;
            // 
            // btnLoad
            // 
            btnLoad.Anchor = AnchorStyles.Top;
            btnLoad.Font = new Font("Roboto Condensed", 8.75F);
            btnLoad.Location = new Point(73, 3);
            btnLoad.Name = "btnLoad";
            // 
            // 
            // 
            btnLoad.RootElement.UseDefaultDisabledPaint = false;
            btnLoad.Size = new Size(64, 23);
            btnLoad.TabIndex = 5;
            btnLoad.Text = "Apply";
            btnLoad.ThemeName = "CustomDarkTheme";
            btnLoad.Click += btnLoad_Click;
            // 
            // btnSaveToStillList
            // 
            btnSaveToStillList.Anchor = AnchorStyles.Right;
            btnSaveToStillList.Font = new Font("Roboto Condensed", 8.75F);
            btnSaveToStillList.Location = new Point(143, 3);
            btnSaveToStillList.Name = "btnSaveToStillList";
            // 
            // 
            // 
            btnSaveToStillList.RootElement.UseDefaultDisabledPaint = false;
            btnSaveToStillList.Size = new Size(93, 23);
            btnSaveToStillList.TabIndex = 22;
            btnSaveToStillList.Text = "Save To Still List";
            btnSaveToStillList.ThemeName = "CustomDarkTheme";
            btnSaveToStillList.Click += BtnSaveToStillListClicked;
            // 
            // lblPattern
            // 
            lblPattern.AutoSize = false;
            lblPattern.Font = new Font("Roboto Condensed", 8.75F);
            lblPattern.ForeColor = Color.FromArgb(224, 224, 224);
            lblPattern.Location = new Point(3, 3);
            lblPattern.Name = "lblPattern";
            // 
            // 
            // 
            lblPattern.RootElement.UseDefaultDisabledPaint = false;
            lblPattern.Size = new Size(49, 22);
            lblPattern.TabIndex = 0;
            lblPattern.Text = "Pattern:";
            lblPattern.ThemeName = "CustomDarkTheme";
            // 
            // TestPatternControl
            // 
            BackColor = Color.Transparent;
            Controls.Add(mainPanel);
            Name = "TestPatternControl";
            Padding = new Padding(0, 6, 0, 0);
            Size = new Size(252, 432);
            mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(optionsGroupBox)).EndInit();
            optionsGroupBox.ResumeLayout(false);
            optionsGroupBox.PerformLayout();
            optionsPanel.ResumeLayout(false);
            optionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(btnBgColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(btnFgColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(cbPattern)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lblName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cbPatternType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ckbOutline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ckbGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ckbCenterCirle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ckbCenterX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ckbAnimation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lblBackground)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lblForeground)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(btnClear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(btnLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(btnSaveToStillList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lblPattern)).EndInit();
            ResumeLayout(false);
            PerformLayout();

    }
    #endregion

    private void cbPattern_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
    {
        if (!editing)
        {
            UpdateTypes();
        }
    }

    private void cbPatternType_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
    {
        // Ignored during programmatic updates or when no TestPatternType value is selected.
        if (editing || !(cbPatternType.SelectedValue is TestPatternType t))
            return;

        // For example, in hardware mode the background color row appears only for the Color type,
        // and the foreground row never does.
        bool showColorBox = IsBitmapTPG || t == TestPatternType.Color;
        lblBackground.Visible = showColorBox;
        btnBgColor.Visible = showColorBox;
        lblForeground.Visible = IsBitmapTPG;
        btnFgColor.Visible = IsBitmapTPG;

        // The type is set first; pushOptionsToControls then shows _tp's values without triggering
        // optionChanged, and the preview and height follow.
        _tp.Type = t.ToTestPatternType();
        pushOptionsToControls();
        updatePictureBox();
        UpdateHeight();
    }

    /// <summary>
    /// Copies every option control into _tp, not just the one that changed, then redraws the
    /// preview.
    /// </summary>
    private void optionChanged(object sender, EventArgs e)
    {
        if (editing)
            return;

        // ckbAnimation also routes here but is not copied into _tp; GetTestPatternData reads it
        // directly.
        _tp.IsOutlineEnabled = ckbOutline.Checked;
        _tp.IsXEnabled = ckbCenterX.Checked;
        _tp.IsCenterCircleEnabled = ckbCenterCirle.Checked;
        _tp.IsGridEnabled = ckbGrid.Checked;
        _tp.BackgroundColor = btnBgColor.Value.ToCDSColor();
        _tp.ForegroundColor = btnFgColor.Value.ToCDSColor();

        updatePictureBox();
    }

    /// <summary>
    /// Snapshot of _tp plus the animation checkbox, converted to the data-layer type for callers
    /// that apply or store the pattern.
    /// </summary>
    public TestPatternData GetTestPatternData() => new TestPatternData
    {
        Type = _tp.Type.ToDataTestPatternType(),
        BackgroundColor = _tp.BackgroundColor.Value,
        ForegroundColor = _tp.ForegroundColor.Value,
        IsXEnabled = _tp.IsXEnabled,
        IsCirclesEnabled = _tp.IsCirclesEnabled,
        IsCenterCircleEnabled = _tp.IsCenterCircleEnabled,
        IsOutlineEnabled = _tp.IsOutlineEnabled,
        IsGridEnabled = _tp.IsGridEnabled,
        IsAnimationEnabled = ckbAnimation.Checked,
    };

    private void pushOptionsToControls()
    {
        // Without this, each Checked or Value setter would run optionChanged and overwrite _tp
        // with half-updated control values.
        editing = true;  // disables event handlers because we are updating the controls ourselves
        ckbOutline.Checked = _tp.IsOutlineEnabled;
        ckbCenterX.Checked = _tp.IsXEnabled;
        ckbCenterCirle.Checked = _tp.IsCenterCircleEnabled;
        ckbGrid.Checked = _tp.IsGridEnabled;
        btnBgColor.Value = _tp.BackgroundColor.ToDrawingColor();
        btnFgColor.Value = _tp.ForegroundColor.ToDrawingColor();
        editing = false;  // enables event handlers
    }

    private void btnClear_Click(object sender, EventArgs e)
    {
        ClearTestPattern?.Invoke();
    }

    private void btnLoad_Click(object sender, EventArgs e)
    {
        LoadTestPattern?.Invoke();
    }
    private void BtnSaveToStillListClicked(object sender, EventArgs e)
    {
        // Does nothing until Startup supplies a client, or after Shutdown clears it.
        if (_smc == null) return;
        using (var dlg = new DialogInput()
        {
            UserInput = _smc.GetSuggestedTestPatternFileName(_smc.CurrentAccessType)
        })
        {
            // SaveTestPattern is raised only when the dialog returns OK with a non-empty name; the
            // name is pre-filled with the client's suggestion.
            if (dlg.ShowDialog(this) == DialogResult.OK
                && dlg.UserInput.IsNotNullOrEmpty())
                SaveTestPattern?.Invoke(dlg.UserInput);
        }
    }

    private void pictureBox1_SizeChanged(object sender, EventArgs e)
    {
        // The preview is re-rendered whenever the box is resized.
        updatePictureBox();
    }

    protected virtual void OnRequestDataObjectChangedForStillsEvent(string fileName)
    {
        // Wraps the file name in FileAddedEventArgs with the flag set to true.
        RequestDataObjectChangedForFileAddedEvent?.FireEvent(this, new FenvoRix.FileAddedEventArgs(fileName, true));
    }

    /// <summary>
    /// Stores the client used by the save button; Shutdown clears it again.
    /// </summary>
    public void Startup(Vista.SystemManager.Net.SystemMgrClient smc)
    {
        this._smc = smc;
    }

    public void Shutdown()
    {
        this._smc = null;
    }
}
