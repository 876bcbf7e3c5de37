using System;
using Janus.Windows.UI;
using Janus.Windows.EditControls;


namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    partial class PanelProgram
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelProgram));
            this.btnStart = new Janus.Windows.EditControls.UIButton();
            this.cbOutput = new Janus.Windows.EditControls.UIComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlEdidOutside = new System.Windows.Forms.Panel();
            this.pnlInside = new System.Windows.Forms.Panel();
            this.step3 = new Vista.Controls.EdidManager.Spyder.MainPanels.SingleStepControl();
            this.step2 = new Vista.Controls.EdidManager.Spyder.MainPanels.SingleStepControl();
            this.step1 = new Vista.Controls.EdidManager.Spyder.MainPanels.SingleStepControl();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlBody.SuspendLayout();
            this.pnlEdidOutside.SuspendLayout();
            this.pnlInside.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelHeader1
            // 
            this.lblHeader.Text = "Program EDID into Spyder Inputs";
            // 
            // labelBody1
            // 
            this.lblBody.Size = new System.Drawing.Size(368, 66);
            this.lblBody.Text = "Programming EDID data into a Spyder input requires that the input be connected via" +
                " DVI to a Spyder output.";
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.pnlEdidOutside);
            this.pnlBody.Controls.Add(this.btnStart);
            this.pnlBody.Controls.Add(this.cbOutput);
            this.pnlBody.Controls.Add(this.label2);
            this.pnlBody.Controls.Add(this.label1);
            this.pnlBody.Location = new System.Drawing.Point(0, 89);
            this.pnlBody.Size = new System.Drawing.Size(368, 214);
            // 
            // btnStart
            // 
            this.btnStart.Icon = ((System.Drawing.Icon)(resources.GetObject("btnStart.Icon")));
            this.btnStart.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Right;
            this.btnStart.Location = new System.Drawing.Point(175, 46);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(84, 23);
            this.btnStart.TabIndex = 8;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // cbOutput
            // 
            this.cbOutput.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbOutput.Location = new System.Drawing.Point(97, 20);
            this.cbOutput.Name = "cbOutput";
            this.cbOutput.Size = new System.Drawing.Size(162, 20);
            this.cbOutput.TabIndex = 6;
            this.cbOutput.SelectedItemChanged += new System.EventHandler(this.cbOutput_SelectedItemChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(11, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(257, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Which Spyder output would you like to use?";
            // 
            // pnlEdidOutside
            // 
            this.pnlEdidOutside.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlEdidOutside.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlEdidOutside.Controls.Add(this.pnlInside);
            this.pnlEdidOutside.Location = new System.Drawing.Point(4, 136);
            this.pnlEdidOutside.Name = "pnlEdidOutside";
            this.pnlEdidOutside.Size = new System.Drawing.Size(361, 75);
            this.pnlEdidOutside.TabIndex = 10;
            this.pnlEdidOutside.Visible = false;
            // 
            // pnlInside
            // 
            this.pnlInside.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInside.BackColor = System.Drawing.Color.White;
            this.pnlInside.Controls.Add(this.step3);
            this.pnlInside.Controls.Add(this.step2);
            this.pnlInside.Controls.Add(this.step1);
            this.pnlInside.Location = new System.Drawing.Point(1, 1);
            this.pnlInside.Name = "pnlInside";
            this.pnlInside.Size = new System.Drawing.Size(359, 73);
            this.pnlInside.TabIndex = 0;
            // 
            // step3
            // 
            this.step3.CurrentStep = Vista.Controls.EdidManager.Spyder.MainPanels.CurrentStep.Stop;
            this.step3.CurrentText = "Verify Programming";
            this.step3.Dock = System.Windows.Forms.DockStyle.Top;
            this.step3.Location = new System.Drawing.Point(0, 48);
            this.step3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.step3.Name = "step3";
            this.step3.Size = new System.Drawing.Size(359, 24);
            this.step3.StepIndex = 3;
            this.step3.TabIndex = 2;
            // 
            // step2
            // 
            this.step2.CurrentStep = Vista.Controls.EdidManager.Spyder.MainPanels.CurrentStep.Stop;
            this.step2.CurrentText = "Program Input";
            this.step2.Dock = System.Windows.Forms.DockStyle.Top;
            this.step2.Location = new System.Drawing.Point(0, 24);
            this.step2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.step2.Name = "step2";
            this.step2.Size = new System.Drawing.Size(359, 24);
            this.step2.StepIndex = 2;
            this.step2.TabIndex = 1;
            // 
            // step1
            // 
            this.step1.CurrentStep = Vista.Controls.EdidManager.Spyder.MainPanels.CurrentStep.Stop;
            this.step1.CurrentText = "Check Connection";
            this.step1.Dock = System.Windows.Forms.DockStyle.Top;
            this.step1.Location = new System.Drawing.Point(0, 0);
            this.step1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.step1.Name = "step1";
            this.step1.Size = new System.Drawing.Size(359, 24);
            this.step1.StepIndex = 1;
            this.step1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(41, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 21);
            this.label2.TabIndex = 5;
            this.label2.Text = "Output:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PanelProgram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PanelProgram";
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.pnlEdidOutside.ResumeLayout(false);
            this.pnlInside.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private UIComboBox cbOutput;
        private UIButton btnStart;
        private System.Windows.Forms.Panel pnlEdidOutside;
        private System.Windows.Forms.Panel pnlInside;
        private SingleStepControl step3;
        private SingleStepControl step2;
        private SingleStepControl step1;
        private System.Windows.Forms.Label label2;
    }
}
