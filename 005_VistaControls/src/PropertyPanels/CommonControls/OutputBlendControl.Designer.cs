using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vista.Controls.PropertyPanels.CommonControls
{
	public partial class OutputBlendControl : UserControl
	{
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpOutputBlendGroup = new System.Windows.Forms.GroupBox();
			this.btnBlendDefault = new Janus.Windows.EditControls.UIButton();
			this.pnlGammaBlendAdjust = new System.Windows.Forms.Panel();
			this.pnlBezierAdjust = new System.Windows.Forms.Panel();
			this.pnlBlendCurve = new System.Windows.Forms.Panel();
			this.pnlJunk = new System.Windows.Forms.Panel();
			this.cbBlendCalc = new Janus.Windows.EditControls.UIComboBox();
			this.ckbEnableBlend = new Janus.Windows.EditControls.UICheckBox();
			this.lblSize = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbBlendRight = new Janus.Windows.EditControls.UIRadioButton();
			this.rbBlendLeft = new Janus.Windows.EditControls.UIRadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.grpSubOutput = new System.Windows.Forms.GroupBox();
			this.rbTpg4 = new System.Windows.Forms.RadioButton();
			this.rbTpg3 = new System.Windows.Forms.RadioButton();
			this.rbTpg2 = new System.Windows.Forms.RadioButton();
			this.rbTpg1 = new System.Windows.Forms.RadioButton();
			this.udBlend3 = new ZenrolioTrackBarUpDownSelector();
			this.udBlend2 = new ZenrolioTrackBarUpDownSelector();
			this.udBlend1 = new ZenrolioTrackBarUpDownSelector();
			this.udSize = new Vista.Controls.Generic.UpDownControl();
			this.chkAdjustAdjacentOutput = new System.Windows.Forms.CheckBox();
			this.grpOutputBlendGroup.SuspendLayout();
			this.pnlGammaBlendAdjust.SuspendLayout();
			this.pnlBezierAdjust.SuspendLayout();
			this.pnlJunk.SuspendLayout();
			this.panel1.SuspendLayout();
			this.grpSubOutput.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpOutputBlendGroup
			// 
			this.grpOutputBlendGroup.BackColor = System.Drawing.Color.White;
			this.grpOutputBlendGroup.Controls.Add(this.btnBlendDefault);
			this.grpOutputBlendGroup.Controls.Add(this.pnlGammaBlendAdjust);
			this.grpOutputBlendGroup.Controls.Add(this.pnlBezierAdjust);
			this.grpOutputBlendGroup.Controls.Add(this.chkAdjustAdjacentOutput);
			this.grpOutputBlendGroup.Controls.Add(this.pnlBlendCurve);
			this.grpOutputBlendGroup.Controls.Add(this.pnlJunk);
			this.grpOutputBlendGroup.Controls.Add(this.panel1);
			this.grpOutputBlendGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpOutputBlendGroup.Location = new System.Drawing.Point(0, 37);
			this.grpOutputBlendGroup.Name = "grpOutputBlendGroup";
			this.grpOutputBlendGroup.Size = new System.Drawing.Size(182, 427);
			this.grpOutputBlendGroup.TabIndex = 2;
			this.grpOutputBlendGroup.TabStop = false;
			// 
			// btnBlendDefault
			// 
			this.btnBlendDefault.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnBlendDefault.Location = new System.Drawing.Point(3, 401);
			this.btnBlendDefault.Name = "btnBlendDefault";
			this.btnBlendDefault.Size = new System.Drawing.Size(176, 23);
			this.btnBlendDefault.TabIndex = 9;
			this.btnBlendDefault.Text = "Set To Default";
			this.btnBlendDefault.VisualStyle = Janus.Windows.UI.VisualStyle.TabbedMdi;
			this.btnBlendDefault.Click += new System.EventHandler(this.btnBlendDefault_Click);
			// 
			// pnlGammaBlendAdjust
			// 
			this.pnlGammaBlendAdjust.Controls.Add(this.udBlend3);
			this.pnlGammaBlendAdjust.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlGammaBlendAdjust.Location = new System.Drawing.Point(3, 363);
			this.pnlGammaBlendAdjust.Name = "pnlGammaBlendAdjust";
			this.pnlGammaBlendAdjust.Size = new System.Drawing.Size(176, 38);
			this.pnlGammaBlendAdjust.TabIndex = 46;
			// 
			// pnlBezierAdjust
			// 
			this.pnlBezierAdjust.Controls.Add(this.udBlend2);
			this.pnlBezierAdjust.Controls.Add(this.udBlend1);
			this.pnlBezierAdjust.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlBezierAdjust.Location = new System.Drawing.Point(3, 288);
			this.pnlBezierAdjust.Name = "pnlBezierAdjust";
			this.pnlBezierAdjust.Size = new System.Drawing.Size(176, 75);
			this.pnlBezierAdjust.TabIndex = 45;
			// 
			// pnlBlendCurve
			// 
			this.pnlBlendCurve.BackColor = System.Drawing.Color.Black;
			this.pnlBlendCurve.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlBlendCurve.Location = new System.Drawing.Point(3, 104);
			this.pnlBlendCurve.Name = "pnlBlendCurve";
			this.pnlBlendCurve.Size = new System.Drawing.Size(176, 160);
			this.pnlBlendCurve.TabIndex = 4;
			this.pnlBlendCurve.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlBlendCurve_Paint);
			// 
			// pnlJunk
			// 
			this.pnlJunk.Controls.Add(this.udSize);
			this.pnlJunk.Controls.Add(this.cbBlendCalc);
			this.pnlJunk.Controls.Add(this.ckbEnableBlend);
			this.pnlJunk.Controls.Add(this.lblSize);
			this.pnlJunk.Controls.Add(this.label3);
			this.pnlJunk.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlJunk.Location = new System.Drawing.Point(3, 40);
			this.pnlJunk.Name = "pnlJunk";
			this.pnlJunk.Size = new System.Drawing.Size(176, 64);
			this.pnlJunk.TabIndex = 3;
			// 
			// cbBlendCalc
			// 
			this.cbBlendCalc.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
					| System.Windows.Forms.AnchorStyles.Right ) );
			this.cbBlendCalc.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cbBlendCalc.Location = new System.Drawing.Point(80, 35);
			this.cbBlendCalc.Name = "cbBlendCalc";
			this.cbBlendCalc.Size = new System.Drawing.Size(93, 20);
			this.cbBlendCalc.TabIndex = 42;
			this.cbBlendCalc.SelectedIndexChanged += new System.EventHandler(this.value_Changed);
			// 
			// ckbEnableBlend
			// 
			this.ckbEnableBlend.Location = new System.Drawing.Point(5, 5);
			this.ckbEnableBlend.Name = "ckbEnableBlend";
			this.ckbEnableBlend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ckbEnableBlend.Size = new System.Drawing.Size(55, 20);
			this.ckbEnableBlend.TabIndex = 0;
			this.ckbEnableBlend.Text = "Enable";
			this.ckbEnableBlend.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
			this.ckbEnableBlend.CheckedChanged += new System.EventHandler(this.value_Changed);
			// 
			// lblSize
			// 
			this.lblSize.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ));
			this.lblSize.Location = new System.Drawing.Point(88, 5);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(30, 20);
			this.lblSize.TabIndex = 41;
			this.lblSize.Text = "Size";
			this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(5, 35);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 20);
			this.label3.TabIndex = 41;
			this.label3.Text = "Blend Type";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.panel1.Controls.Add(this.rbBlendRight);
			this.panel1.Controls.Add(this.rbBlendLeft);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(3, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(176, 24);
			this.panel1.TabIndex = 48;
			// 
			// rbBlendRight
			// 
			this.rbBlendRight.Checked = true;
			this.rbBlendRight.Location = new System.Drawing.Point(110, 5);
			this.rbBlendRight.Name = "rbBlendRight";
			this.rbBlendRight.Size = new System.Drawing.Size(50, 15);
			this.rbBlendRight.TabIndex = 2;
			this.rbBlendRight.TabStop = true;
			this.rbBlendRight.Text = "Right";
			this.rbBlendRight.CheckedChanged += new System.EventHandler(this.refresh_Control);
			// 
			// rbBlendLeft
			// 
			this.rbBlendLeft.Location = new System.Drawing.Point(55, 5);
			this.rbBlendLeft.Name = "rbBlendLeft";
			this.rbBlendLeft.Size = new System.Drawing.Size(45, 15);
			this.rbBlendLeft.TabIndex = 1;
			this.rbBlendLeft.Text = "Left";
			this.rbBlendLeft.CheckedChanged += new System.EventHandler(this.refresh_Control);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(5, 5);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(35, 15);
			this.label4.TabIndex = 41;
			this.label4.Text = "Edge";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// grpSubOutput
			// 
			this.grpSubOutput.BackColor = System.Drawing.Color.White;
			this.grpSubOutput.Controls.Add(this.rbTpg4);
			this.grpSubOutput.Controls.Add(this.rbTpg3);
			this.grpSubOutput.Controls.Add(this.rbTpg2);
			this.grpSubOutput.Controls.Add(this.rbTpg1);
			this.grpSubOutput.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpSubOutput.Location = new System.Drawing.Point(0, 0);
			this.grpSubOutput.Name = "grpSubOutput";
			this.grpSubOutput.Size = new System.Drawing.Size(182, 37);
			this.grpSubOutput.TabIndex = 1;
			this.grpSubOutput.TabStop = false;
			this.grpSubOutput.Text = "Output Channel";
			// 
			// rbTpg4
			// 
			this.rbTpg4.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top ));
			this.rbTpg4.AutoSize = true;
			this.rbTpg4.Location = new System.Drawing.Point(131, 15);
			this.rbTpg4.Name = "rbTpg4";
			this.rbTpg4.Size = new System.Drawing.Size(31, 17);
			this.rbTpg4.TabIndex = 4;
			this.rbTpg4.Tag = "3";
			this.rbTpg4.Text = "4";
			this.rbTpg4.UseVisualStyleBackColor = true;
			this.rbTpg4.CheckedChanged += new System.EventHandler(this.dx4Output_Changed);
			// 
			// rbTpg3
			// 
			this.rbTpg3.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top ));
			this.rbTpg3.AutoSize = true;
			this.rbTpg3.Location = new System.Drawing.Point(94, 15);
			this.rbTpg3.Name = "rbTpg3";
			this.rbTpg3.Size = new System.Drawing.Size(31, 17);
			this.rbTpg3.TabIndex = 3;
			this.rbTpg3.Tag = "2";
			this.rbTpg3.Text = "3";
			this.rbTpg3.UseVisualStyleBackColor = true;
			this.rbTpg3.CheckedChanged += new System.EventHandler(this.dx4Output_Changed);
			// 
			// rbTpg2
			// 
			this.rbTpg2.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top ));
			this.rbTpg2.AutoSize = true;
			this.rbTpg2.Location = new System.Drawing.Point(57, 15);
			this.rbTpg2.Name = "rbTpg2";
			this.rbTpg2.Size = new System.Drawing.Size(31, 17);
			this.rbTpg2.TabIndex = 2;
			this.rbTpg2.Tag = "1";
			this.rbTpg2.Text = "2";
			this.rbTpg2.UseVisualStyleBackColor = true;
			this.rbTpg2.CheckedChanged += new System.EventHandler(this.dx4Output_Changed);
			// 
			// rbTpg1
			// 
			this.rbTpg1.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top ));
			this.rbTpg1.AutoSize = true;
			this.rbTpg1.Checked = true;
			this.rbTpg1.Location = new System.Drawing.Point(21, 15);
			this.rbTpg1.Name = "rbTpg1";
			this.rbTpg1.Size = new System.Drawing.Size(31, 17);
			this.rbTpg1.TabIndex = 1;
			this.rbTpg1.TabStop = true;
			this.rbTpg1.Tag = "0";
			this.rbTpg1.Text = "1";
			this.rbTpg1.UseVisualStyleBackColor = true;
			this.rbTpg1.CheckedChanged += new System.EventHandler(this.dx4Output_Changed);
			// 
			// udBlend3
			// 
			this.udBlend3.DecimalPlaces = 3;
			this.udBlend3.Dock = System.Windows.Forms.DockStyle.Top;
			this.udBlend3.Increment = 0.001F;
			this.udBlend3.LabelText = "Blend Curve";
			this.udBlend3.Location = new System.Drawing.Point(0, 0);
			this.udBlend3.Maximum = 4F;
			this.udBlend3.Minimum = 0.3F;
			this.udBlend3.MinimumSize = new System.Drawing.Size(174, 35);
			this.udBlend3.Name = "udBlend3";
			this.udBlend3.Size = new System.Drawing.Size(176, 35);
			this.udBlend3.TabIndex = 8;
			this.udBlend3.Value = 0.3F;
			this.udBlend3.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// udBlend2
			// 
			this.udBlend2.DecimalPlaces = 3;
			this.udBlend2.Dock = System.Windows.Forms.DockStyle.Top;
			this.udBlend2.Increment = 0.001F;
			this.udBlend2.LabelText = "Blend 2";
			this.udBlend2.Location = new System.Drawing.Point(0, 35);
			this.udBlend2.Maximum = 1F;
			this.udBlend2.Minimum = 0F;
			this.udBlend2.MinimumSize = new System.Drawing.Size(174, 35);
			this.udBlend2.Name = "udBlend2";
			this.udBlend2.Size = new System.Drawing.Size(176, 35);
			this.udBlend2.TabIndex = 7;
			this.udBlend2.Value = 0F;
			this.udBlend2.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// udBlend1
			// 
			this.udBlend1.DecimalPlaces = 3;
			this.udBlend1.Dock = System.Windows.Forms.DockStyle.Top;
			this.udBlend1.Increment = 0.001F;
			this.udBlend1.LabelText = "Blend 1";
			this.udBlend1.Location = new System.Drawing.Point(0, 0);
			this.udBlend1.Maximum = 1F;
			this.udBlend1.Minimum = 0F;
			this.udBlend1.MinimumSize = new System.Drawing.Size(174, 35);
			this.udBlend1.Name = "udBlend1";
			this.udBlend1.Size = new System.Drawing.Size(176, 35);
			this.udBlend1.TabIndex = 6;
			this.udBlend1.Value = 0F;
			this.udBlend1.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// udSize
			// 
			this.udSize.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ));
			this.udSize.Increment = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udSize.Location = new System.Drawing.Point(124, 6);
			this.udSize.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.udSize.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.udSize.Name = "udSize";
			this.udSize.Size = new System.Drawing.Size(49, 20);
			this.udSize.TabIndex = 1;
			this.udSize.TextBoxBackColor = System.Drawing.SystemColors.Window;
			this.udSize.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udSize.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// chkAdjustAdjacentOutput
			// 
			this.chkAdjustAdjacentOutput.Checked = true;
			this.chkAdjustAdjacentOutput.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAdjustAdjacentOutput.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkAdjustAdjacentOutput.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkAdjustAdjacentOutput.Location = new System.Drawing.Point(3, 264);
			this.chkAdjustAdjacentOutput.Name = "chkAdjustAdjacentOutput";
			this.chkAdjustAdjacentOutput.Size = new System.Drawing.Size(176, 24);
			this.chkAdjustAdjacentOutput.TabIndex = 49;
			this.chkAdjustAdjacentOutput.Text = "Adjust Adjacent Output";
			this.chkAdjustAdjacentOutput.UseVisualStyleBackColor = false;
			this.chkAdjustAdjacentOutput.CheckedChanged += new System.EventHandler(this.value_Changed);
			// 
			// OutputBlendControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpOutputBlendGroup);
			this.Controls.Add(this.grpSubOutput);
			this.MinimumSize = new System.Drawing.Size(182, 407);
			this.Name = "OutputBlendControl";
			this.Size = new System.Drawing.Size(182, 464);
			this.grpOutputBlendGroup.ResumeLayout(false);
			this.pnlGammaBlendAdjust.ResumeLayout(false);
			this.pnlBezierAdjust.ResumeLayout(false);
			this.pnlJunk.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.grpSubOutput.ResumeLayout(false);
			this.grpSubOutput.PerformLayout();
			this.ResumeLayout(false);
		}

#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grpOutputBlendGroup;
		private Janus.Windows.EditControls.UIButton btnBlendDefault;
		private System.Windows.Forms.Panel pnlGammaBlendAdjust;
		private System.Windows.Forms.Panel pnlBezierAdjust;
		private System.Windows.Forms.Panel pnlBlendCurve;
		private System.Windows.Forms.Panel pnlJunk;
		private Janus.Windows.EditControls.UIComboBox cbBlendCalc;
		private Janus.Windows.EditControls.UICheckBox ckbEnableBlend;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel1;
		private Janus.Windows.EditControls.UIRadioButton rbBlendRight;
		private Janus.Windows.EditControls.UIRadioButton rbBlendLeft;
		private System.Windows.Forms.Label label4;
		private ZenrolioTrackBarUpDownSelector udBlend3;
		private ZenrolioTrackBarUpDownSelector udBlend2;
		private ZenrolioTrackBarUpDownSelector udBlend1;
		private System.Windows.Forms.GroupBox grpSubOutput;
		private System.Windows.Forms.RadioButton rbTpg4;
		private System.Windows.Forms.RadioButton rbTpg3;
		private System.Windows.Forms.RadioButton rbTpg2;
		private System.Windows.Forms.RadioButton rbTpg1;
		private Vista.Controls.Generic.UpDownControl udSize;
		private System.Windows.Forms.CheckBox chkAdjustAdjacentOutput;

	}
}
