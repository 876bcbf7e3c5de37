using Vista.Drawing;
using Vista.Extensions;
using Vista.Diagnostics;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using System.Collections.Generic;

namespace Vista.Controls.PropertyPanels
{
	public class FrameConfigPanel : PropertyPanelBase
	{
		#region Private Data Fields
		SortedList<int, FrameConfig> frameConfigs;
		#endregion

		#region Private Property
		/// <summary>
		/// Null unless the info object is a FrameConfigInfo and configs are loaded.
		/// </summary>
		FrameConfig current
		{ get
			{
				if (infoObject is FrameConfigInfo fci)
				{
					int id = fci.FrameID;
					if (frameConfigs != null)
						return frameConfigs[id];
				}
				return null;
			} 
		}
		#endregion

		#region Construction
		public FrameConfigPanel()
		{
			InitializeComponent();
			InitializePanelStartState(zenrolioRadScrollablePanel1.PanelContainer);
		}
		#endregion

		protected override void OnInfoBaseChanged()
		{
			base.OnInfoBaseChanged();
			// Without smc the previously loaded configs are kept.
			if(smc!=null)
				frameConfigs = smc.GetFrameConfigs(smc.CurrentAccessType);
			pushToControls();
		}

		#region Private Methods
		protected void pushToControls()
		{
			// Writing control values raises ValueChanged, which calls setFromControls. The Editing
			// flag turns those calls into no-ops so loading values does not save them back.
			if (Editing)
				return;
			try
			{
				Editing = true;
				FrameConfig fc = current;
				if (fc == null)
				{
					Enabled = false;
					return;
				}
				UpdateMinMaxOfMasterFrameId(fc.ID);			//must be before setting master frame

				Enabled = true;
				txtIPAddress.Text = fc.IPAddress;
				txtModel.Text = fc.Model.GetDescription();
				udFrameID.Value = fc.ID;
				udMasterFrame.Value = fc.RenewMasterFrameID;
				udHeight.Value = fc.FrameAOR.Height;
				udWidth.Value = fc.FrameAOR.Width;
				udX.Value = fc.FrameAOR.X;
				udY.Value = fc.FrameAOR.Y;
				
				propertyGrid.SelectedObject = new FrameConfigPropertyWrapper(fc);
			}
			catch (Exception ex)
			{ TraceQueue.Warn(this, "Exception pushing frame config to controls: " + ex.Message); }
			finally
			{ Editing = false; }
		}


		/// <summary>
		/// The master frame's range is the highest renew-master ID below this frame up to this
		/// frame's own ID. This assumes Items is in ascending Id order, so the loop can stop at the
		/// first higher ID. Example: with renew masters at 2 and 4 and currentId 5, the range is
		/// 4..5.
		/// </summary>
		private void UpdateMinMaxOfMasterFrameId(int currentId)
		{
			//no nothing if no frames in collection (which will disable control)
			if (frameConfigs == null)
				return;

			//special note on minimum is that minimum should be the renew master of the next lower id
			//the master control in the UX.

			udMasterFrame.Maximum = currentId;						//maximum is always last frame id

			int min = 0;		//if currentId==0 or is not a youngerFrame or is a RenewMaster Frame
			var configs = frameConfigs.Items;
			
			if(currentId > 0)
			{
				// Index 0 is not examined, but that leaves min at 0, which is the default anyway.
				for(int id=1; id<configs.Count; ++id)
				{
					var fc = configs[id];
					if (fc.ID < currentId && fc.IsRenewMaster)
						min = fc.ID;
					else if (fc.ID > currentId)
						break;
				}
			}
			udMasterFrame.Minimum = min;
		}

		protected void setFromControls()
		{
			if (Editing)
				return;
			try
			{
				Editing = true;
				FrameConfig fc = current;

				if (fc == null)
					return;
				fc.FrameAOR = new System.Drawing.Rectangle((int)udX.Value, (int)udY.Value, (int)udWidth.Value, (int)udHeight.Value);
				fc.ID = (int)udFrameID.Value;
				fc.RenewMasterFrameID = (int)udMasterFrame.Value;
				fc.IPAddress = txtIPAddress.Text;

				smc.AddFrameConfig(smc.CurrentAccessType, fc );
			}
			catch (Exception ex)
			{ TraceQueue.Warn(this, "Exception setting frame config from controls: " + ex.Message); }
			finally
			{
				Editing = false;
				// Reloads from the stored config after Editing is cleared, so the controls and
				// master-frame limits show what was kept. A null config disables the panel.
				pushToControls();
			}
		}
		#endregion

		#region Event Handlers
		private void valueChanged(object sender, EventArgs e)
		{
			setFromControls();
		}

		private void txtIPAddress_Leave(object sender, EventArgs e)
		{
			FrameConfig fc = current;
			// Only saves when the text differs from the stored address, so leaving the box
			// unchanged does not save.
			if( fc != null && string.Compare( txtIPAddress.Text, fc.IPAddress ) != 0)
				valueChanged(sender, e);
		}

		private void txtIPAddress_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
			{
				// Return commits the text; Escape discards it by reloading the stored address.
				if (e.KeyCode == Keys.Return)
					valueChanged(sender, e);
				else
					pushToControls();
				txtIPAddress.SelectAll();
				txtIPAddress.Focus();
			}
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyGridItemValueChangedEventArgs e)
		{
			FrameConfig fc = current;
			// Grid changes made while the panel is loading values are not saved.
			if (smc != null && fc != null && !Editing)
			{
				try
				{
					smc.AddFrameConfig(smc.CurrentAccessType, fc );
					pushToControls();
				}
				catch (Exception ex)
				{ TraceQueue.Warn(this, "Exception setting advanced frame config panel: " + ex.Message); }
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			udMasterFrame = new ZenrolioSpinEditorValueWrapper();
			udFrameID = new ZenrolioSpinEditorValueWrapper();
			label2 = new ZenrolioRadLabel();
			label1 = new ZenrolioRadLabel();
			txtIPAddress = new ZenrolioRadTextBox();
			grpAOR = new RadGroupBox();
			udHeight = new ZenrolioSpinEditorValueWrapper();
			udY = new ZenrolioSpinEditorValueWrapper();
			udWidth = new ZenrolioSpinEditorValueWrapper();
			label6 = new ZenrolioRadLabel();
			udX = new ZenrolioSpinEditorValueWrapper();
			label5 = new ZenrolioRadLabel();
			label4 = new ZenrolioRadLabel();
			label3 = new ZenrolioRadLabel();
			label8 = new ZenrolioRadLabel();
			label7 = new ZenrolioRadLabel();
			propertyGrid = new ZenrolioRadPropertyGrid();
			radCollapsiblePanel1 = new ZenrolioRadCollapsiblePanel();
			radCollapsiblePanel2 = new ZenrolioRadCollapsiblePanel();
			txtModel = new ZenrolioRadTextBox();
			radCollapsiblePanel3 = new ZenrolioRadCollapsiblePanel();
			zenrolioRadScrollablePanel1 = new ZenrolioRadScrollablePanel();
			((System.ComponentModel.ISupportInitialize)udMasterFrame).BeginInit();
			((System.ComponentModel.ISupportInitialize)udFrameID).BeginInit();
			((System.ComponentModel.ISupportInitialize)label2).BeginInit();
			((System.ComponentModel.ISupportInitialize)label1).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtIPAddress).BeginInit();
			((System.ComponentModel.ISupportInitialize)grpAOR).BeginInit();
			grpAOR.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)udHeight).BeginInit();
			((System.ComponentModel.ISupportInitialize)udY).BeginInit();
			((System.ComponentModel.ISupportInitialize)udWidth).BeginInit();
			((System.ComponentModel.ISupportInitialize)label6).BeginInit();
			((System.ComponentModel.ISupportInitialize)udX).BeginInit();
			((System.ComponentModel.ISupportInitialize)label5).BeginInit();
			((System.ComponentModel.ISupportInitialize)label4).BeginInit();
			((System.ComponentModel.ISupportInitialize)label3).BeginInit();
			((System.ComponentModel.ISupportInitialize)label8).BeginInit();
			((System.ComponentModel.ISupportInitialize)label7).BeginInit();
			((System.ComponentModel.ISupportInitialize)propertyGrid).BeginInit();
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel1).BeginInit();
			radCollapsiblePanel1.PanelContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel2).BeginInit();
			radCollapsiblePanel2.PanelContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)txtModel).BeginInit();
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel3).BeginInit();
			radCollapsiblePanel3.PanelContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)zenrolioRadScrollablePanel1).BeginInit();
			zenrolioRadScrollablePanel1.PanelContainer.SuspendLayout();
			zenrolioRadScrollablePanel1.SuspendLayout();
			SuspendLayout();
			// 
			// udMasterFrame
			// 
			udMasterFrame.AutoSize = false;
			udMasterFrame.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udMasterFrame.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			udMasterFrame.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			udMasterFrame.Location = new System.Drawing.Point(107, 38);
			udMasterFrame.Maximum = 65535;
			udMasterFrame.MaximumSize = new System.Drawing.Size(1000, 24);
			udMasterFrame.MinimumSize = new System.Drawing.Size(0, 24);
			udMasterFrame.Name = "udMasterFrame";
			udMasterFrame.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
			udMasterFrame.RootElement.MinSize = new System.Drawing.Size(0, 24);
			udMasterFrame.RootElement.UseDefaultDisabledPaint = false;
			udMasterFrame.Size = new System.Drawing.Size(81, 24);
			udMasterFrame.TabIndex = 2;
			udMasterFrame.TabStop = false;
			udMasterFrame.TextAlign = HorizontalAlignment.Left;
			udMasterFrame.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udMasterFrame.ThemeName = "CustomDarkTheme";
			udMasterFrame.ValueChanged += new EventHandler(valueChanged);
			// 
			// udFrameID
			// 
			udFrameID.AutoSize = false;
			udFrameID.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udFrameID.Enabled = false;
			udFrameID.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			udFrameID.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			udFrameID.Location = new System.Drawing.Point(107, 8);
			udFrameID.Maximum = 65535;
			udFrameID.MaximumSize = new System.Drawing.Size(1000, 24);
			udFrameID.MinimumSize = new System.Drawing.Size(0, 24);
			udFrameID.Name = "udFrameID";
			udFrameID.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
			udFrameID.RootElement.MinSize = new System.Drawing.Size(0, 24);
			udFrameID.RootElement.UseDefaultDisabledPaint = false;
			udFrameID.Size = new System.Drawing.Size(81, 24);
			udFrameID.TabIndex = 1;
			udFrameID.TabStop = false;
			udFrameID.TextAlign = HorizontalAlignment.Left;
			udFrameID.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udFrameID.ThemeName = "CustomDarkTheme";
			udFrameID.ValueChanged += new EventHandler(valueChanged);
			// 
			// label2
			// 
			label2.BackColor = System.Drawing.Color.Transparent;
			label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label2.Location = new System.Drawing.Point(20, 42);
			label2.Name = "label2";
			label2.RootElement.UseDefaultDisabledPaint = false;
			label2.Size = new System.Drawing.Size(75, 17);
			label2.TabIndex = 0;
			label2.Text = "Master Frame:";
			label2.ThemeName = "CustomDarkTheme";
			// 
			// label1
			// 
			label1.BackColor = System.Drawing.Color.Transparent;
			label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label1.Location = new System.Drawing.Point(20, 12);
			label1.Name = "label1";
			label1.RootElement.UseDefaultDisabledPaint = false;
			label1.Size = new System.Drawing.Size(52, 17);
			label1.TabIndex = 0;
			label1.Text = "Frame ID:";
			label1.ThemeName = "CustomDarkTheme";
			// 
			// txtIPAddress
			// 
			txtIPAddress.AcceptsReturn = true;
			txtIPAddress.AcceptsTab = true;
			txtIPAddress.AutoSize = false;
			txtIPAddress.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			txtIPAddress.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			txtIPAddress.Location = new System.Drawing.Point(88, 33);
			txtIPAddress.Name = "txtIPAddress";
			txtIPAddress.RootElement.UseDefaultDisabledPaint = false;
			txtIPAddress.Size = new System.Drawing.Size(102, 23);
			txtIPAddress.TabIndex = 2;
			txtIPAddress.ThemeName = "CustomDarkTheme";
			txtIPAddress.KeyDown += new KeyEventHandler(txtIPAddress_KeyDown);
			txtIPAddress.Leave += new EventHandler(txtIPAddress_Leave);
			// 
			// grpAOR
			// 
			grpAOR.AccessibleRole = AccessibleRole.Grouping;
			grpAOR.BackColor = System.Drawing.Color.Transparent;
			grpAOR.Controls.Add(udHeight);
			grpAOR.Controls.Add(udY);
			grpAOR.Controls.Add(udWidth);
			grpAOR.Controls.Add(label6);
			grpAOR.Controls.Add(udX);
			grpAOR.Controls.Add(label5);
			grpAOR.Controls.Add(label4);
			grpAOR.Controls.Add(label3);
			grpAOR.Dock = DockStyle.Bottom;
			grpAOR.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			grpAOR.HeaderText = "Area of Responsibility";
			grpAOR.Location = new System.Drawing.Point(8, 65);
			grpAOR.Name = "grpAOR";
			grpAOR.Size = new System.Drawing.Size(230, 141);
			grpAOR.TabIndex = 3;
			grpAOR.Text = "Area of Responsibility";
			grpAOR.ThemeName = "CustomDarkTheme";
			// 
			// udHeight
			// 
			udHeight.AutoSize = false;
			udHeight.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udHeight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			udHeight.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			udHeight.Location = new System.Drawing.Point(122, 95);
			udHeight.Maximum = 65535;
			udHeight.MaximumSize = new System.Drawing.Size(1000, 24);
			udHeight.MinimumSize = new System.Drawing.Size(0, 24);
			udHeight.Name = "udHeight";
			udHeight.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
			udHeight.RootElement.MinSize = new System.Drawing.Size(0, 24);
			udHeight.RootElement.UseDefaultDisabledPaint = false;
			udHeight.Size = new System.Drawing.Size(67, 24);
			udHeight.TabIndex = 4;
			udHeight.TabStop = false;
			udHeight.TextAlign = HorizontalAlignment.Left;
			udHeight.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udHeight.ThemeName = "CustomDarkTheme";
			udHeight.ValueChanged += new EventHandler(valueChanged);
			// 
			// udY
			// 
			udY.AutoSize = false;
			udY.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udY.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			udY.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			udY.Location = new System.Drawing.Point(121, 47);
			udY.Maximum = 65535;
			udY.MaximumSize = new System.Drawing.Size(1000, 24);
			udY.MinimumSize = new System.Drawing.Size(0, 24);
			udY.Name = "udY";
			udY.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
			udY.RootElement.MinSize = new System.Drawing.Size(0, 24);
			udY.RootElement.UseDefaultDisabledPaint = false;
			udY.Size = new System.Drawing.Size(67, 24);
			udY.TabIndex = 2;
			udY.TabStop = false;
			udY.TextAlign = HorizontalAlignment.Left;
			udY.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udY.ThemeName = "CustomDarkTheme";
			udY.ValueChanged += new EventHandler(valueChanged);
			// 
			// udWidth
			// 
			udWidth.AutoSize = false;
			udWidth.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udWidth.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			udWidth.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			udWidth.Location = new System.Drawing.Point(46, 95);
			udWidth.Maximum = 65535;
			udWidth.MaximumSize = new System.Drawing.Size(1000, 24);
			udWidth.MinimumSize = new System.Drawing.Size(0, 24);
			udWidth.Name = "udWidth";
			udWidth.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
			udWidth.RootElement.MinSize = new System.Drawing.Size(0, 24);
			udWidth.RootElement.UseDefaultDisabledPaint = false;
			udWidth.Size = new System.Drawing.Size(67, 24);
			udWidth.TabIndex = 3;
			udWidth.TabStop = false;
			udWidth.TextAlign = HorizontalAlignment.Left;
			udWidth.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udWidth.ThemeName = "CustomDarkTheme";
			udWidth.ValueChanged += new EventHandler(valueChanged);
			// 
			// label6
			// 
			label6.AutoSize = false;
			label6.BackColor = System.Drawing.Color.Transparent;
			label6.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label6.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label6.Location = new System.Drawing.Point(124, 75);
			label6.Name = "label6";
			label6.RootElement.UseDefaultDisabledPaint = false;
			label6.Size = new System.Drawing.Size(48, 22);
			label6.TabIndex = 0;
			label6.Text = "Height:";
			label6.ThemeName = "CustomDarkTheme";
			// 
			// udX
			// 
			udX.AutoSize = false;
			udX.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udX.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			udX.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			udX.Location = new System.Drawing.Point(45, 47);
			udX.Maximum = 65535;
			udX.MaximumSize = new System.Drawing.Size(1000, 24);
			udX.MinimumSize = new System.Drawing.Size(0, 24);
			udX.Name = "udX";
			udX.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
			udX.RootElement.MinSize = new System.Drawing.Size(0, 24);
			udX.RootElement.UseDefaultDisabledPaint = false;
			udX.Size = new System.Drawing.Size(67, 24);
			udX.TabIndex = 1;
			udX.TabStop = false;
			udX.TextAlign = HorizontalAlignment.Left;
			udX.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			udX.ThemeName = "CustomDarkTheme";
			udX.ValueChanged += new EventHandler(valueChanged);
			// 
			// label5
			// 
			label5.AutoSize = false;
			label5.BackColor = System.Drawing.Color.Transparent;
			label5.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label5.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label5.Location = new System.Drawing.Point(48, 75);
			label5.Name = "label5";
			label5.RootElement.UseDefaultDisabledPaint = false;
			label5.Size = new System.Drawing.Size(43, 22);
			label5.TabIndex = 0;
			label5.Text = "Width:";
			label5.ThemeName = "CustomDarkTheme";
			// 
			// label4
			// 
			label4.AutoSize = false;
			label4.BackColor = System.Drawing.Color.Transparent;
			label4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label4.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label4.Location = new System.Drawing.Point(123, 27);
			label4.Name = "label4";
			label4.RootElement.UseDefaultDisabledPaint = false;
			label4.Size = new System.Drawing.Size(43, 22);
			label4.TabIndex = 0;
			label4.Text = "Y Pos:";
			label4.ThemeName = "CustomDarkTheme";
			// 
			// label3
			// 
			label3.AutoSize = false;
			label3.BackColor = System.Drawing.Color.Transparent;
			label3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label3.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label3.Location = new System.Drawing.Point(47, 27);
			label3.Name = "label3";
			label3.RootElement.UseDefaultDisabledPaint = false;
			label3.Size = new System.Drawing.Size(43, 22);
			label3.TabIndex = 0;
			label3.Text = "X Pos:";
			label3.ThemeName = "CustomDarkTheme";
			// 
			// label8
			// 
			label8.AutoSize = false;
			label8.BackColor = System.Drawing.Color.Transparent;
			label8.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label8.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label8.Location = new System.Drawing.Point(19, 36);
			label8.Name = "label8";
			label8.RootElement.UseDefaultDisabledPaint = false;
			label8.Size = new System.Drawing.Size(68, 22);
			label8.TabIndex = 0;
			label8.Text = "IP Address:";
			label8.ThemeName = "CustomDarkTheme";
			// 
			// label7
			// 
			label7.AutoSize = false;
			label7.BackColor = System.Drawing.Color.Transparent;
			label7.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label7.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label7.Location = new System.Drawing.Point(19, 9);
			label7.Name = "label7";
			label7.RootElement.UseDefaultDisabledPaint = false;
			label7.Size = new System.Drawing.Size(45, 22);
			label7.TabIndex = 0;
			label7.Text = "Model:";
			label7.ThemeName = "CustomDarkTheme";
			// 
			// propertyGrid
			// 
			propertyGrid.Dock = DockStyle.Fill;
			propertyGrid.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			propertyGrid.HelpVisible = false;
			propertyGrid.Location = new System.Drawing.Point(0, 0);
			propertyGrid.Name = "propertyGrid";
			propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
			propertyGrid.Size = new System.Drawing.Size(0, 0);
			propertyGrid.SortOrder = SortOrder.Ascending;
			propertyGrid.TabIndex = 0;
			propertyGrid.ThemeName = "CustomDarkTheme";
			propertyGrid.PropertyValueChanged += new PropertyGridItemValueChangedEventHandler(propertyGrid_PropertyValueChanged);
			// 
			// radCollapsiblePanel1
			// 
			radCollapsiblePanel1.AnimationFrames = 0;
			radCollapsiblePanel1.AnimationInterval = 0;
			radCollapsiblePanel1.AnimationType = CollapsiblePanelAnimationType.Drag;
			radCollapsiblePanel1.Dock = DockStyle.Top;
			radCollapsiblePanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			radCollapsiblePanel1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			radCollapsiblePanel1.HeaderText = "Frame Hardware";
			radCollapsiblePanel1.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
			radCollapsiblePanel1.Location = new System.Drawing.Point(0, 0);
			radCollapsiblePanel1.MinimumSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel1.Name = "radCollapsiblePanel1";
			// 
			// 
			// 
			radCollapsiblePanel1.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 238, 91);
			radCollapsiblePanel1.Padding = new Padding(0, 8, 0, 0);
			// 
			// 
			// 
			radCollapsiblePanel1.PanelContainer.Controls.Add(udMasterFrame);
			radCollapsiblePanel1.PanelContainer.Controls.Add(label1);
			radCollapsiblePanel1.PanelContainer.Controls.Add(udFrameID);
			radCollapsiblePanel1.PanelContainer.Controls.Add(label2);
			radCollapsiblePanel1.PanelContainer.Location = new System.Drawing.Point(0, 0);
			radCollapsiblePanel1.PanelContainer.Size = new System.Drawing.Size(238, 78);
			radCollapsiblePanel1.RootElement.MinSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel1.RootElement.UseDefaultDisabledPaint = false;
			radCollapsiblePanel1.ShowHeaderLine = false;
			radCollapsiblePanel1.Size = new System.Drawing.Size(238, 108);
			radCollapsiblePanel1.TabIndex = 1;
			radCollapsiblePanel1.ThemeName = "CustomDarkTheme";
			// 
			// radCollapsiblePanel2
			// 
			radCollapsiblePanel2.AnimationFrames = 0;
			radCollapsiblePanel2.AnimationInterval = 0;
			radCollapsiblePanel2.AnimationType = CollapsiblePanelAnimationType.Drag;
			radCollapsiblePanel2.Dock = DockStyle.Top;
			radCollapsiblePanel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			radCollapsiblePanel2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			radCollapsiblePanel2.HeaderText = "Configuration";
			radCollapsiblePanel2.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
			radCollapsiblePanel2.Location = new System.Drawing.Point(0, 108);
			radCollapsiblePanel2.MinimumSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel2.Name = "radCollapsiblePanel2";
			// 
			// 
			// 
			radCollapsiblePanel2.OwnerBoundsCache = new System.Drawing.Rectangle(0, 91, 238, 227);
			radCollapsiblePanel2.Padding = new Padding(0, 8, 0, 0);
			// 
			// 
			// 
			radCollapsiblePanel2.PanelContainer.Controls.Add(txtModel);
			radCollapsiblePanel2.PanelContainer.Controls.Add(txtIPAddress);
			radCollapsiblePanel2.PanelContainer.Controls.Add(label7);
			radCollapsiblePanel2.PanelContainer.Controls.Add(label8);
			radCollapsiblePanel2.PanelContainer.Controls.Add(grpAOR);
			radCollapsiblePanel2.PanelContainer.Location = new System.Drawing.Point(0, 0);
			radCollapsiblePanel2.PanelContainer.Size = new System.Drawing.Size(238, 206);
			radCollapsiblePanel2.RootElement.MinSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel2.RootElement.UseDefaultDisabledPaint = false;
			radCollapsiblePanel2.ShowHeaderLine = false;
			radCollapsiblePanel2.Size = new System.Drawing.Size(238, 236);
			radCollapsiblePanel2.TabIndex = 2;
			radCollapsiblePanel2.ThemeName = "CustomDarkTheme";
			// 
			// txtModel
			// 
			txtModel.AcceptsReturn = true;
			txtModel.AcceptsTab = true;
			txtModel.AutoSize = false;
			txtModel.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			txtModel.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			txtModel.Location = new System.Drawing.Point(88, 8);
			txtModel.Name = "txtModel";
			txtModel.ReadOnly = true;
			txtModel.RootElement.UseDefaultDisabledPaint = false;
			txtModel.Size = new System.Drawing.Size(102, 23);
			txtModel.TabIndex = 2;
			txtModel.ThemeName = "CustomDarkTheme";
			txtModel.KeyDown += new KeyEventHandler(txtIPAddress_KeyDown);
			txtModel.Leave += new EventHandler(txtIPAddress_Leave);
			// 
			// radCollapsiblePanel3
			// 
			radCollapsiblePanel3.AnimationFrames = 0;
			radCollapsiblePanel3.AnimationInterval = 0;
			radCollapsiblePanel3.AnimationType = CollapsiblePanelAnimationType.Drag;
			radCollapsiblePanel3.Dock = DockStyle.Fill;
			radCollapsiblePanel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			radCollapsiblePanel3.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			radCollapsiblePanel3.HeaderText = "Advanced";
			radCollapsiblePanel3.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
			radCollapsiblePanel3.IsExpanded = false;
			radCollapsiblePanel3.Location = new System.Drawing.Point(0, 344);
			radCollapsiblePanel3.MinimumSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel3.Name = "radCollapsiblePanel3";
			// 
			// 
			// 
			radCollapsiblePanel3.OwnerBoundsCache = new System.Drawing.Rectangle(0, 344, 238, 717);
			radCollapsiblePanel3.Padding = new Padding(0, 8, 0, 0);
			// 
			// 
			// 
			radCollapsiblePanel3.PanelContainer.Controls.Add(propertyGrid);
			radCollapsiblePanel3.PanelContainer.Location = new System.Drawing.Point(0, 0);
			radCollapsiblePanel3.PanelContainer.Size = new System.Drawing.Size(0, 0);
			radCollapsiblePanel3.RootElement.MinSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel3.RootElement.UseDefaultDisabledPaint = false;
			radCollapsiblePanel3.ShowHeaderLine = false;
			radCollapsiblePanel3.Size = new System.Drawing.Size(238, 690);
			radCollapsiblePanel3.TabIndex = 3;
			radCollapsiblePanel3.ThemeName = "CustomDarkTheme";
			// 
			// zenrolioRadScrollablePanel1
			// 
			zenrolioRadScrollablePanel1.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			zenrolioRadScrollablePanel1.Dock = DockStyle.Fill;
			zenrolioRadScrollablePanel1.Location = new System.Drawing.Point(0, 0);
			zenrolioRadScrollablePanel1.Name = "zenrolioRadScrollablePanel1";
			// 
			// zenrolioRadScrollablePanel1.PanelContainer
			// 
			zenrolioRadScrollablePanel1.PanelContainer.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
			zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(radCollapsiblePanel3);
			zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(radCollapsiblePanel2);
			zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(radCollapsiblePanel1);
			zenrolioRadScrollablePanel1.PanelContainer.Size = new System.Drawing.Size(238, 1034);
			zenrolioRadScrollablePanel1.Size = new System.Drawing.Size(240, 1036);
			zenrolioRadScrollablePanel1.TabIndex = 4;
			zenrolioRadScrollablePanel1.ThemeName = "CustomDarkTheme";
			// 
			// FrameConfigPanel
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(zenrolioRadScrollablePanel1);
			Name = "FrameConfigPanel";
			Size = new System.Drawing.Size(240, 1036);
			((System.ComponentModel.ISupportInitialize)udMasterFrame).EndInit();
			((System.ComponentModel.ISupportInitialize)udFrameID).EndInit();
			((System.ComponentModel.ISupportInitialize)label2).EndInit();
			((System.ComponentModel.ISupportInitialize)label1).EndInit();
			((System.ComponentModel.ISupportInitialize)txtIPAddress).EndInit();
			((System.ComponentModel.ISupportInitialize)grpAOR).EndInit();
			grpAOR.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)udHeight).EndInit();
			((System.ComponentModel.ISupportInitialize)udY).EndInit();
			((System.ComponentModel.ISupportInitialize)udWidth).EndInit();
			((System.ComponentModel.ISupportInitialize)label6).EndInit();
			((System.ComponentModel.ISupportInitialize)udX).EndInit();
			((System.ComponentModel.ISupportInitialize)label5).EndInit();
			((System.ComponentModel.ISupportInitialize)label4).EndInit();
			((System.ComponentModel.ISupportInitialize)label3).EndInit();
			((System.ComponentModel.ISupportInitialize)label8).EndInit();
			((System.ComponentModel.ISupportInitialize)label7).EndInit();
			((System.ComponentModel.ISupportInitialize)propertyGrid).EndInit();
			radCollapsiblePanel1.PanelContainer.ResumeLayout(false);
			radCollapsiblePanel1.PanelContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel1).EndInit();
			radCollapsiblePanel2.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel2).EndInit();
			((System.ComponentModel.ISupportInitialize)txtModel).EndInit();
			radCollapsiblePanel3.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel3).EndInit();
			zenrolioRadScrollablePanel1.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)zenrolioRadScrollablePanel1).EndInit();
			zenrolioRadScrollablePanel1.ResumeLayout(false);
			ResumeLayout(false);
		}

		private ZenrolioRadPropertyGrid propertyGrid;
		private ZenrolioSpinEditorValueWrapper udMasterFrame;
		private ZenrolioSpinEditorValueWrapper udFrameID;
		private ZenrolioRadLabel label2;
		private ZenrolioRadLabel label1;
		private RadGroupBox grpAOR;
		private ZenrolioSpinEditorValueWrapper udHeight;
		private ZenrolioSpinEditorValueWrapper udY;
		private ZenrolioSpinEditorValueWrapper udWidth;
		private ZenrolioRadLabel label6;
		private ZenrolioSpinEditorValueWrapper udX;
		private ZenrolioRadLabel label5;
		private ZenrolioRadLabel label4;
		private ZenrolioRadLabel label3;
		private ZenrolioRadLabel label7;
		private ZenrolioRadTextBox txtIPAddress;
		private ZenrolioRadLabel label8;
		private ZenrolioRadCollapsiblePanel radCollapsiblePanel1;
		private ZenrolioRadCollapsiblePanel radCollapsiblePanel2;
		private ZenrolioRadCollapsiblePanel radCollapsiblePanel3;
		private ZenrolioRadScrollablePanel zenrolioRadScrollablePanel1;
		private ZenrolioRadTextBox txtModel;
		#endregion
	}
}
