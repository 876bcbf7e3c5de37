/*
 * Lets an operator pick a test pattern by category and type, toggle drawing options and preview
 * it, then renders the pattern to bitmap files that a SystemMgrClient loads as stills onto layers,
 * outputs or DX4 channels. The constructor fills the category combo from the generator's defaults.
 * Picking a category refills the type combo, and picking a type copies that default into the
 * shared generator and its flags into the checkboxes. Option changes write back into the generator
 * and redraw the preview. The Load and Clear buttons only raise events; the host then calls the
 * public Load or Clear methods, and the Load methods set the image folder from the client before
 * saving.
 */
namespace Vista.Controls.PropertyPanels
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows.Forms;
	using FenvoRix;
	using Vista.SystemManager.Net;
	using Vista.Diagnostics;

	public class TestPattern : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Counter shared by both save overloads so successive files get different names; each
		/// overload wraps it to 0 once it passes 10, so file names are reused in a cycle.
		/// </summary>
		private int lastFileID = 0;
		/// <summary>
		/// Destination folder for saved pattern files, set from the client's ImageFolder at the
		/// start of each Load method; both save overloads build their path from it.
		/// </summary>
		private string imageFolder;

		#region events
		/// <summary>
		/// Raised by the Load button and nothing more; loading happens only when a handler calls
		/// one of the LoadTestPatternOn methods.
		/// </summary>
		public event EventHandler LoadTestPattern;
		public event EventHandler ClearTestPattern;
		#endregion

		#region members
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox2;
		private Janus.Windows.EditControls.UICheckBox ckbCenterX;
		private Janus.Windows.EditControls.UICheckBox ckbGrid;
		private Janus.Windows.EditControls.UICheckBox ckbOutline;
		private Janus.Windows.EditControls.UICheckBox ckbCenterCirle;
		protected Janus.Windows.EditControls.UIButton btnClear;
		protected Janus.Windows.EditControls.UIButton btnLoad;
		private Janus.Windows.EditControls.UIComboBox cbPattern;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblPattern;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox4;
		private Janus.Windows.EditControls.UIComboBox cbPatternType;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.EditControls.UIColorButton btnBgColor;
		private Janus.Windows.EditControls.UICheckBox ckbSmallCircles;

		public bool ShowClearButton = false;

		/// <summary>
		/// Single generator that the option controls edit and that supplies both the preview bitmap
		/// and every saved file.
		/// </summary>
		private TestPatternGenerator tpg = null;
		public TestPatternGenerator TPG
		{
			get { return tpg; }
		}
		/// <summary>
		/// Starts true so selection and check events raised while the constructor fills the combos
		/// are ignored; handlers return early while it is true, and code that sets controls
		/// programmatically raises it so those values are not fed back into the generator.
		/// </summary>
		private bool editing = true;

		private System.ComponentModel.Container components = null;
		#endregion members

		#region construction and destruction
		public TestPattern()
		{
			InitializeComponent();
			
			tpg = new TestPatternGenerator();

			// Load up the combo boxes.
			var types = tpg.GetDefaults();
			// Collects each distinct category once, in the order first seen among the defaults.
			var categories = new System.Collections.ArrayList();
			foreach(TestPatternGeneratorDefault test in types)
			{
				if(!categories.Contains(test.Category))
				{
					categories.Add(test.Category);
				}
			}

			cbPattern.Items.Clear();
			foreach (TestPatternDefaultCategory cat in categories)
			{
				cbPattern.Items.Add(cat.ToString(), cat);
			}

			// This selection does not reach updateNames through the handler because editing is
			// still true, hence the explicit call below.
			cbPattern.SelectedIndex = 0;

			// updateNames releases editing before selecting the first type, so that selection runs
			// the type handler and applies the default to the generator and preview.
			updateNames();
			cbPatternType.SelectedIndex = 0;

			editing = false;
		}
		#endregion construction and destruction

		#region actions
		public void SetSize(int width, int height)
		{
			// Only a real size change regenerates the preview; calling with the current size does
			// nothing.
			if(tpg.HSize != width || tpg.VSize != height)
			{
				tpg.HSize = width;
				tpg.VSize = height;

				updatePictureBox();
			}
		}

		public void SetSmallCircles(int hSpacing, int vSpacing, int diameter)
		{
			if(tpg.CircleHSpacing != hSpacing ||
				tpg.CircleVSpacing != vSpacing ||
				tpg.CircleSize != diameter)
			{
				tpg.CircleHSpacing = hSpacing;
				tpg.CircleSize = diameter;
				tpg.CircleVSpacing = vSpacing;

				updatePictureBox();
			}
		}

		/// <summary>
		/// Clear any test pattern on the given layer.
		/// </summary>
		public void ClearTestPatternOnLayer(SystemMgrClient smc, int layerID)
		{
			// ClearStill takes a list of layers, so the single ID is wrapped in a one-element
			// list.
			smc.ClearStill(smc.CurrentAccessType, new System.Collections.Generic.List<int>(new int[] { layerID }));
		}
		/// <summary>
		/// Clear any test pattern on any output overlapped by the pixel space.
		/// </summary>
		public void ClearTestPatternOnPixelSpace(SystemMgrClient smc, PixelSpace ps)
		{
			// Plain outputs are cleared whole; for DX4 outputs only the channels whose rectangles
			// touch the pixel space are cleared, the same channel test used when loading.
			var outputs = getOutputsIntersecting(smc, ps);

			foreach (int outputID in outputs.Keys)
			{
				if (outputs[outputID] is OutputConfig)
				{
					smc.ClearStillOnOutput(smc.CurrentAccessType, outputID);
				}
				else if (outputs[outputID] is OutputConfigDX4)
				{
					var outputChannels = ((OutputConfigDX4)outputs[outputID]).GetOutputRects();
					foreach (int channel in outputChannels.Keys)
					{
						var r = outputChannels[channel];
						if (ps.IsTouching(r))
						{
							smc.ClearStillOnDX4Output(smc.CurrentAccessType, outputID, channel);
						}
					}
				}
			}
		}
		/// <summary>
		/// Clear any test pattern on the given output.
		/// </summary>
		public void ClearTestPatternOnOutput(SystemMgrClient smc, int outputID)
		{
			smc.ClearStillOnOutput(smc.CurrentAccessType, outputID);
		}
		/// <summary>
		/// Clear any test pattern on the given output.
		/// </summary>
		public void ClearTestPatternOnDX4Output(SystemMgrClient smc, int outputID, int channelID)
		{
			smc.ClearStillOnDX4Output(smc.CurrentAccessType, outputID, channelID);
		}
		/// <summary>
		/// Load a test pattern onto the given layer.
		/// </summary>
		public void LoadTestPatternOnLayer(SystemMgrClient smc, MixerBus bus, int layerID)
		{
			// Must be set before saveTPGToNextFile, which builds the file path from it.
			imageFolder = smc.ImageFolder;

			// An empty path means the delete or render failed and was already traced, so nothing
			// is loaded.
			string file = saveTPGToNextFile();
			if (string.IsNullOrEmpty(file))
			{
				return;
			}

			smc.LoadStillOnLayer(smc.CurrentAccessType, bus, layerID, file);
		}
		/// <summary>
		/// Load a test pattern onto any output touched by the Pixel Space.
		/// </summary>
		public void LoadTestPatternOnPixelSpace(SystemMgrClient smc, PixelSpace ps)
		{
			imageFolder = smc.ImageFolder;

			segmentFileToOutputs(smc, ps);
		}
		/// <summary>
		/// Load a test pattern onto the given output.
		/// </summary>
		public void LoadTestPatternOnOutput(SystemMgrClient smc, int outputID)
		{
			imageFolder = smc.ImageFolder;

			string file = saveTPGToNextFile();
			if(string.IsNullOrEmpty(file))
			{
				return;
			}

			// Only a CricketLE config is checked for rotation; the saved file is rotated in place
			// before loading so the still matches the output's rotation.
			var outCfg = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, outputID) as OutputConfigCricketLE;
			if(outCfg != null && outCfg.Rotation != RotationMode.Off)
			{
				rotateImage(file, outCfg.Rotation);
			}

			smc.LoadStillOnOutput(smc.CurrentAccessType, outputID, file);
		}
		/// <summary>
		/// Load a test pattern onto the given channel of a DX4 output.
		/// </summary>
		public void LoadTestPatternOnDX4Output(SystemMgrClient smc, int outputID, int channelID)
		{
			imageFolder = smc.ImageFolder;
			string file = saveTPGToNextFile();
			smc.LoadStillOnDX4Output(smc.CurrentAccessType, outputID, channelID, file);
		}

		/// <summary>
		/// Rotates an image file in place. The bytes are read into a memory stream first, so
		/// Image.FromStream does not keep the file open while Save writes back to the same path.
		/// Rotate90 and Rotate180 map directly; any other mode that is not Off is treated as 270.
		/// Failures are traced, not thrown.
		/// </summary>
		private void rotateImage(string imageFile, RotationMode rotate)
		{
			if (string.IsNullOrEmpty(imageFile) || !File.Exists(imageFile) || rotate == RotationMode.Off)
			{
				return;
			}

			try
			{
				using (var ms = new MemoryStream(File.ReadAllBytes(imageFile)))
				using (var img = Image.FromStream(ms))
				{
					RotateFlipType rotation;
					if (rotate == RotationMode.Rotate90)
					{
						rotation = RotateFlipType.Rotate90FlipNone;
					}
					else if (rotate == RotationMode.Rotate180)
					{
						rotation = RotateFlipType.Rotate180FlipNone;
					}
					else
					{
						rotation = RotateFlipType.Rotate270FlipNone;
					}
					img.RotateFlip(rotation);
					img.Save(imageFile);
				}
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Failed to rotate image file: " + ex.Message,
					TracingLevel.Critical, this);
			}
		}

		/// <summary>
		/// Rebuilds the preview from the generator's full bitmap, scaled by the aspect-ratio
		/// helper. The previous image is disposed before it is replaced, so each redraw releases
		/// its GDI resources. When the box is under 50 pixels in either dimension, a fixed 190 by
		/// 168 target is used instead.
		/// </summary>
		private void updatePictureBox()
		{
			if(pictureBox1.Image != null)
			{
				pictureBox1.Image.Dispose();
				pictureBox1.Image = null;
			}

			// With no pattern type chosen, the preview is left empty.
			if(cbPatternType.SelectedItem == null)
			{
				return;
			}

			try
			{
				using(Bitmap bmp = tpg.GetBitmap())
				{
					string text;
					if (pictureBox1.Width < 50 || pictureBox1.Height < 50)
					{
						pictureBox1.Image = ThumbnailManager.GetARAdjustedImage(bmp, 190, 168, out text, true);
					}
					else
					{
						pictureBox1.Image = ThumbnailManager.GetARAdjustedImage(bmp, pictureBox1.Width, pictureBox1.Height, out text, true);
					}
					
				}
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception updating testpattern bitmap: " + ex.Message,
					TracingLevel.Critical, this);
			}
		}

		/// <summary>
		/// Refills the type combo with the defaults of the selected category. editing is held true
		/// during the refill so clearing and adding items does not trigger the type handler, then
		/// released so the final SelectedIndex = 0 applies the first default.
		/// </summary>
		private void updateNames()
		{
			if(cbPattern.SelectedItem == null)
			{
				return;
			}

			editing = true;
			TestPatternDefaultCategory cat;
			cat = ((TestPatternDefaultCategory)cbPattern.SelectedItem.Value);

			var defaults = tpg.GetDefaults(cat);

			cbPatternType.Items.Clear();
			foreach(TestPatternGeneratorDefault def in defaults)
			{
				cbPatternType.Items.Add(def.Name, def);
			}
			editing = false;

			cbPatternType.SelectedIndex = 0;
		}

		#endregion actions

		#region controls
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Layout built by the designer: each checkbox and the colour button are wired to
		/// optionChanged, the two combos to their selection handlers, and the picture box resize to
		/// a preview redraw.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestPattern));
			this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			this.uiGroupBox2 = new Janus.Windows.EditControls.UIGroupBox();
			this.btnBgColor = new Janus.Windows.EditControls.UIColorButton();
			this.label1 = new System.Windows.Forms.Label();
			this.ckbCenterX = new Janus.Windows.EditControls.UICheckBox();
			this.ckbGrid = new Janus.Windows.EditControls.UICheckBox();
			this.ckbOutline = new Janus.Windows.EditControls.UICheckBox();
			this.ckbCenterCirle = new Janus.Windows.EditControls.UICheckBox();
			this.ckbSmallCircles = new Janus.Windows.EditControls.UICheckBox();
			this.btnClear = new Janus.Windows.EditControls.UIButton();
			this.btnLoad = new Janus.Windows.EditControls.UIButton();
			this.cbPattern = new Janus.Windows.EditControls.UIComboBox();
			this.lblName = new System.Windows.Forms.Label();
			this.lblPattern = new System.Windows.Forms.Label();
			this.uiGroupBox4 = new Janus.Windows.EditControls.UIGroupBox();
			this.cbPatternType = new Janus.Windows.EditControls.UIComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).BeginInit();
			this.uiGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox2)).BeginInit();
			this.uiGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// uiGroupBox1
			// 
			this.uiGroupBox1.Controls.Add(this.uiGroupBox2);
			this.uiGroupBox1.Controls.Add(this.btnClear);
			this.uiGroupBox1.Controls.Add(this.btnLoad);
			this.uiGroupBox1.Controls.Add(this.cbPattern);
			this.uiGroupBox1.Controls.Add(this.lblName);
			this.uiGroupBox1.Controls.Add(this.lblPattern);
			this.uiGroupBox1.Controls.Add(this.uiGroupBox4);
			this.uiGroupBox1.Controls.Add(this.cbPatternType);
			this.uiGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.uiGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.uiGroupBox1.Name = "uiGroupBox1";
			this.uiGroupBox1.Size = new System.Drawing.Size(185, 197);
			this.uiGroupBox1.TabIndex = 21;
			this.uiGroupBox1.Text = "Test Pattern Generator";
			this.uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			// 
			// uiGroupBox2
			// 
			this.uiGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.uiGroupBox2.Controls.Add(this.btnBgColor);
			this.uiGroupBox2.Controls.Add(this.label1);
			this.uiGroupBox2.Controls.Add(this.ckbCenterX);
			this.uiGroupBox2.Controls.Add(this.ckbGrid);
			this.uiGroupBox2.Controls.Add(this.ckbOutline);
			this.uiGroupBox2.Controls.Add(this.ckbCenterCirle);
			this.uiGroupBox2.Controls.Add(this.ckbSmallCircles);
			this.uiGroupBox2.Location = new System.Drawing.Point(5, 104);
			this.uiGroupBox2.Name = "uiGroupBox2";
			this.uiGroupBox2.Size = new System.Drawing.Size(175, 88);
			this.uiGroupBox2.TabIndex = 3;
			this.uiGroupBox2.Text = "Options";
			this.uiGroupBox2.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			// 
			// btnBgColor
			// 
			this.btnBgColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBgColor.ColorPicker.BorderStyle = Janus.Windows.UI.BorderStyle.None;
			this.btnBgColor.ColorPicker.Location = new System.Drawing.Point(0, 0);
			this.btnBgColor.ColorPicker.Name = "";
			this.btnBgColor.ColorPicker.Size = new System.Drawing.Size(100, 100);
			this.btnBgColor.ColorPicker.TabIndex = 0;
			this.btnBgColor.Location = new System.Drawing.Point(80, 60);
			this.btnBgColor.Name = "btnBgColor";
			this.btnBgColor.SelectedColor = System.Drawing.Color.Black;
			this.btnBgColor.Size = new System.Drawing.Size(91, 23);
			this.btnBgColor.TabIndex = 6;
			this.btnBgColor.Text = "(Custom)";
			this.btnBgColor.MoreColorsButtonClick += new System.EventHandler(this.btnBgColor_MoreColorsButtonClick);
			this.btnBgColor.SelectedColorChanged += new System.EventHandler(this.optionChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.Location = new System.Drawing.Point(7, 65);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Background:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ckbCenterX
			// 
			this.ckbCenterX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ckbCenterX.Location = new System.Drawing.Point(105, 35);
			this.ckbCenterX.Name = "ckbCenterX";
			this.ckbCenterX.Size = new System.Drawing.Size(65, 15);
			this.ckbCenterX.TabIndex = 4;
			this.ckbCenterX.Text = "Center X";
			this.ckbCenterX.CheckedChanged += new System.EventHandler(this.optionChanged);
			// 
			// ckbGrid
			// 
			this.ckbGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ckbGrid.Location = new System.Drawing.Point(105, 21);
			this.ckbGrid.Name = "ckbGrid";
			this.ckbGrid.Size = new System.Drawing.Size(50, 15);
			this.ckbGrid.TabIndex = 2;
			this.ckbGrid.Text = "Grid";
			this.ckbGrid.CheckedChanged += new System.EventHandler(this.optionChanged);
			// 
			// ckbOutline
			// 
			this.ckbOutline.Location = new System.Drawing.Point(10, 21);
			this.ckbOutline.Name = "ckbOutline";
			this.ckbOutline.Size = new System.Drawing.Size(60, 15);
			this.ckbOutline.TabIndex = 1;
			this.ckbOutline.Text = "Outline";
			this.ckbOutline.CheckedChanged += new System.EventHandler(this.optionChanged);
			// 
			// ckbCenterCirle
			// 
			this.ckbCenterCirle.Location = new System.Drawing.Point(10, 35);
			this.ckbCenterCirle.Name = "ckbCenterCirle";
			this.ckbCenterCirle.Size = new System.Drawing.Size(65, 15);
			this.ckbCenterCirle.TabIndex = 3;
			this.ckbCenterCirle.Text = "Center 0";
			this.ckbCenterCirle.CheckedChanged += new System.EventHandler(this.optionChanged);
			// 
			// ckbSmallCircles
			// 
			this.ckbSmallCircles.Location = new System.Drawing.Point(10, 49);
			this.ckbSmallCircles.Name = "ckbSmallCircles";
			this.ckbSmallCircles.Size = new System.Drawing.Size(96, 15);
			this.ckbSmallCircles.TabIndex = 5;
			this.ckbSmallCircles.Text = "Small Circles";
			this.ckbSmallCircles.Visible = false;
			this.ckbSmallCircles.CheckedChanged += new System.EventHandler(this.optionChanged);
			// 
			// btnClear
			// 
			this.btnClear.Image = ((System.Drawing.Image)(resources.GetObject("btnClear.Image")));
			this.btnClear.Location = new System.Drawing.Point(8, 16);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(70, 23);
			this.btnClear.TabIndex = 4;
			this.btnClear.Text = "Clear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLoad.Image = ((System.Drawing.Image)(resources.GetObject("btnLoad.Image")));
			this.btnLoad.Location = new System.Drawing.Point(107, 16);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(70, 23);
			this.btnLoad.TabIndex = 5;
			this.btnLoad.Text = "Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// cbPattern
			// 
			this.cbPattern.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.cbPattern.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cbPattern.Location = new System.Drawing.Point(55, 52);
			this.cbPattern.Name = "cbPattern";
			this.cbPattern.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cbPattern.Size = new System.Drawing.Size(120, 20);
			this.cbPattern.TabIndex = 1;
			this.cbPattern.SelectedIndexChanged += new System.EventHandler(this.cbPattern_SelectedIndexChanged);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(17, 81);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(35, 14);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Type";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPattern
			// 
			this.lblPattern.Location = new System.Drawing.Point(7, 53);
			this.lblPattern.Name = "lblPattern";
			this.lblPattern.Size = new System.Drawing.Size(45, 15);
			this.lblPattern.TabIndex = 0;
			this.lblPattern.Text = "Pattern";
			this.lblPattern.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// uiGroupBox4
			// 
			this.uiGroupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.uiGroupBox4.Location = new System.Drawing.Point(5, 136);
			this.uiGroupBox4.Name = "uiGroupBox4";
			this.uiGroupBox4.Size = new System.Drawing.Size(175, 30);
			this.uiGroupBox4.TabIndex = 21;
			this.uiGroupBox4.Text = "Options";
			// 
			// cbPatternType
			// 
			this.cbPatternType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.cbPatternType.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cbPatternType.Location = new System.Drawing.Point(55, 79);
			this.cbPatternType.Name = "cbPatternType";
			this.cbPatternType.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cbPatternType.Size = new System.Drawing.Size(120, 20);
			this.cbPatternType.TabIndex = 2;
			this.cbPatternType.SelectedIndexChanged += new System.EventHandler(this.cbPatternType_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 197);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(185, 147);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 20;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.SizeChanged += new System.EventHandler(this.pictureBox1_SizeChanged);
			// 
			// TestPattern
			// 
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.uiGroupBox1);
			this.Name = "TestPattern";
			this.Size = new System.Drawing.Size(185, 344);
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).EndInit();
			this.uiGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox2)).EndInit();
			this.uiGroupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void cbPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(editing)
			{
				return;
			}

			updateNames();
		}

		private void cbPatternType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(editing)
			{
				return;
			}

			// Show this type
			TestPatternGeneratorDefault type;
			// The item's Value holds the default object added in updateNames.
			type = (TestPatternGeneratorDefault)cbPatternType.SelectedItem.Value;
			tpg.SetToDefault(type);

			// Push the settings to the controls.
			pushOptionsToControls();

			updatePictureBox();
		}

		/// <summary>
		/// Copies every option control into the generator in one pass, whichever control raised the
		/// event, then redraws the preview.
		/// </summary>
		private void optionChanged(object sender, EventArgs e)
		{
			if(editing)
			{
				return;
			}

			tpg.IsCircleEnabled = this.ckbSmallCircles.Checked;
			tpg.IsGridEnabled = this.ckbOutline.Checked;
			tpg.IsXEnabled = this.ckbCenterX.Checked;
			tpg.IsCenterCircleEnabled = this.ckbCenterCirle.Checked;
			tpg.IsGridEnabled = this.ckbGrid.Checked;
			tpg.BackgroundColor = this.btnBgColor.SelectedColor;

			updatePictureBox();
		}

		private void pushOptionsToControls()
		{
			editing = true;
			ckbSmallCircles.Checked = tpg.IsCircleEnabled;
			ckbOutline.Checked = tpg.IsGridEnabled;
			ckbCenterX.Checked = tpg.IsXEnabled;
			ckbCenterCirle.Checked = tpg.IsCenterCircleEnabled;
			ckbGrid.Checked = tpg.IsGridEnabled;

			editing = false;
		}

		/// <summary>
		/// Save the current TestPatternGen output to a bitmap and return
		/// the full path to the new file. Return empty string on error.
		/// </summary>
		private string saveTPGToNextFile()
		{
			// Keep track of which TPGs we have created.
			string file = string.Format("TPG{0}.bmp", ++lastFileID);
			file = Path.Combine(imageFolder, file);
			// Example: with lastFileID at 10, the increment gives TPG11.bmp and the counter resets
			// to 0, so the next call writes TPG1.bmp; this overload cycles TPG1 to TPG11.
			if (lastFileID > 10)
			{
				lastFileID = 0;
			}

			// If the file exists already (> 10 TPGs were generated) and delete it
			// if we can.
			try
			{
				if (File.Exists(file))
				{
					var attrs = File.GetAttributes(file);
					// File.Delete refuses read-only files, so that flag is cleared first.
					if ((attrs & FileAttributes.ReadOnly) > 0)
					{
						attrs &= ~FileAttributes.ReadOnly;
						File.SetAttributes(file, attrs);
					}

					File.Delete(file);
				}
			}
			catch (Exception ex)
			{
				TraceQueue.Trace(String.Format("{0} deleting test pattern file: {1}", ex.GetType().Name, file),
					TracingLevel.Critical, this);
				// An empty string tells callers to skip loading.
				return "";
			}

			// Save the file to our file.
			try
			{
				using (Bitmap bmp = tpg.GetBitmap())
				{
					// The outline is drawn only on saved files, never on the preview.
					if(this.ckbOutline.Checked)
					{
						addOutline(bmp);
					}
					bmp.Save(file, ImageFormat.Bmp);
					return file; //success
				}
			}
			catch (Exception ex)
			{
				TraceQueue.Trace(String.Format("{0} generating test pattern file: {1}", ex.GetType().Name, file),
					TracingLevel.Critical, this);
				return "";
			}
		}

		/// <summary>
		/// Setting SelectedColor raises SelectedColorChanged, which is wired to optionChanged, so
		/// the generator and preview take the chosen colour; cancelling the dialog leaves the
		/// colour unchanged.
		/// </summary>
		private void btnBgColor_MoreColorsButtonClick(object sender, EventArgs e)
		{
			// Show the Windows color picker
			ColorDialog dlg = new ColorDialog();
			dlg.Color = this.btnBgColor.SelectedColor;
			dlg.FullOpen = true;

			var rt = dlg.ShowDialog(this.ParentForm);
			if(rt == DialogResult.OK)
			{
				this.btnBgColor.SelectedColor = dlg.Color;
			}
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			// The null check covers the case where no host has subscribed.
			if(ClearTestPattern != null)
				ClearTestPattern(this, EventArgs.Empty);
		}

		private void btnLoad_Click(object sender, EventArgs e)
		{
			if(LoadTestPattern != null)
				LoadTestPattern(this, EventArgs.Empty);
		}

		/// <summary>
		/// Draw a dotted outline around the bitmap
		/// </summary>
		private void addOutline(Bitmap b)
		{
			if(b == null)
			{
				return;
			}

			using(var pen = new Pen(tpg.GridColor, 1.0f))
			{
				using(Graphics g = Graphics.FromImage(b))
				{
					// Width - 1 and Height - 1 keep the one-pixel rectangle inside the bitmap: for
					// 1920 by 1080 it runs from (0,0) to (1919,1079). The pen uses the generator's
					// grid colour.
					g.DrawRectangle(pen, 0, 0, b.Width - 1, b.Height - 1);
				}
			}
		}

		/// <summary>
		/// Take the (potentially really big) test pattern and project it onto all outputs.
		/// </summary>
		private void segmentFileToOutputs(SystemMgrClient smc, PixelSpace ps)
		{
			// Figure out what outputs are covered.
			var outputs = getOutputsIntersecting(smc, ps);

			// We just need to crop the image.
			foreach (int outputID in outputs.Keys)
			{
				// Crop it to the pixelspace 
				if (outputs[outputID] is OutputConfigCricketLE)
				{
					// Tested before the plain OutputConfig branch, so a config matching both takes
					// this rotation-aware path.
					var cfg = (OutputConfigCricketLE)outputs[outputID];
					var r = cfg.GetOutputRect();
					// Shifts the output rectangle by the pixel space's top-left so it indexes into
					// the pattern bitmap; for example, an output at X 3840 in a space starting at
					// 1920 is cut from X 1920.
					r.X -= ps.Rect.Left;
					r.Y -= ps.Rect.Top;
					var file = this.saveTPGToNextFile(r);
					if (cfg.Rotation != RotationMode.Off)
					{
						this.rotateImage(file, cfg.Rotation);
					}
					smc.LoadStillOnOutput(smc.CurrentAccessType, outputID, file);
				}
				else if (outputs[outputID] is OutputConfig)
				{
					var r = (OutputConfig)outputs[outputID];
					// The output's active area (HStart, VStart, HActive, VActive), shifted by the
					// same pixel-space offset, is the crop.
					var newr = new Rectangle(r.HStart - ps.Rect.Left, r.VStart - ps.Rect.Top, r.HActive, r.VActive);
					var file = this.saveTPGToNextFile(newr);
					smc.LoadStillOnOutput(smc.CurrentAccessType, outputID, file);
				}
				else if (outputs[outputID] is OutputConfigDX4)
				{
					var outputChannels = ((OutputConfigDX4)outputs[outputID]).GetOutputRects();
					foreach(int channel in outputChannels.Keys)
					{
						var r = outputChannels[channel];
						// Only channels that touch the space get a file; other channels on the
						// same output are left alone.
						if(ps.IsTouching(r))
						{
							var newr = new Rectangle(r.X - ps.Rect.Left, r.Y - ps.Rect.Top, r.Width, r.Height);
							var file = this.saveTPGToNextFile(newr);
							smc.LoadStillOnDX4Output(smc.CurrentAccessType, outputID, channel, file);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a list of outputs, with their configs, that overlap the pixelspace.
		/// For DX4 this is a more complicated calculation.
		/// </summary>
		private SortedList getOutputsIntersecting(SystemMgrClient smc, PixelSpace ps)
		{
			// Keys are output IDs from 0 to the client's count minus one, kept in ascending order.
			// A plain output counts only when its mode is Normal or it is stereoscopic, and its
			// active rectangle touches the space. A DX4 output is added once, at its first
			// touching channel; the break avoids the exception SortedList.Add throws on a
			// duplicate key.
			var retval = new SortedList();
			var olist = smc.GetOutputCount(smc.CurrentAccessType);
			for (int outputID = 0; outputID < olist; outputID++)
			{
				var oc = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, outputID);
				if(oc is OutputConfig)
				{
					var o = (OutputConfig)oc;
					if (o != null && (o.Mode == OutputMode.Normal || o.Stereoscopic))
					{
						var outputRect = new Rectangle(o.HStart, o.VStart, o.HActive, o.VActive);
						if (ps.IsTouching(outputRect))
						{
							retval.Add(outputID, o);
						}
					}
				}
				else if(oc is OutputConfigDX4)
				{
					var o = ((OutputConfigDX4)oc);
					// Have to get the individual channel outputs.
					var outputChannels = o.GetOutputRects();
					foreach(var outputRect in outputChannels.Values)
					{
						if (ps.IsTouching(outputRect))
						{
							retval.Add(outputID, o);
							break;
						}
					}

				}
			}
			return retval;
		}

		/// <summary>
		/// Save the current TestPatternGen output to a bitmap and return
		/// the full path to the new file.
		/// This saves a subrectangle of the test pattern.
		/// </summary>
		private string saveTPGToNextFile(Rectangle src)
		{
			// This overload uses the counter before incrementing it and does not delete an
			// existing file; with lastFileID at 10 it writes TPG10.bmp and resets to 0, so its
			// names run TPG0 to TPG10. The path is joined by plain concatenation, so imageFolder
			// needs its trailing separator, and exceptions are not caught here.
			Bitmap bmp = tpg.GetBitmap(src);
			var file = imageFolder + "TPG" + this.lastFileID + ".bmp";

			if (this.ckbOutline.Checked)
			{
				addOutline(bmp);
			}

			bmp.Save(file, ImageFormat.Bmp);
			bmp.Dispose();
			bmp = null;

			lastFileID++;
			if (lastFileID > 10)
			{
				lastFileID = 0;
			}

			return file;
		}

		/// <summary>
		/// Redraws on every resize so the scaled preview follows the docked picture box.
		/// </summary>
		private void pictureBox1_SizeChanged(object sender, EventArgs e)
		{
			this.updatePictureBox();
		}
	}
	#endregion controls
}
