namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    partial class PanelRecord
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private Janus.Windows.EditControls.UIButton btnRead;
        private System.Windows.Forms.Panel pnlEdidOutside;
        private System.Windows.Forms.Panel pnlEdidInside;
        private System.Windows.Forms.ComboBox cbOutput;
        private SingleStepControl step1;
        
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelRecord));
            this.label1 = new System.Windows.Forms.Label();
            this.btnRead = new Janus.Windows.EditControls.UIButton();
            this.pnlEdidOutside = new System.Windows.Forms.Panel();
            this.pnlEdidInside = new System.Windows.Forms.Panel();
            this.step1 = new Vista.Controls.EdidManager.Spyder.MainPanels.SingleStepControl();
            this.cbOutput = new System.Windows.Forms.ComboBox();
            this.pnlBody.SuspendLayout();
            this.pnlEdidOutside.SuspendLayout();
            this.pnlEdidInside.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.Text = "Record EDID from my display device";
            // 
            // lblBody
            // 
            this.lblBody.Size = new System.Drawing.Size(368, 98);
            this.lblBody.Text = "DVI display devices, such as monitors and projectors, report capabilities using " +
                "EDID.  Any Spyder output connected to your display device can be used to record " +
                "this EDID information.";
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.cbOutput);
            this.pnlBody.Controls.Add(this.pnlEdidOutside);
            this.pnlBody.Controls.Add(this.btnRead);
            this.pnlBody.Controls.Add(this.label1);
            this.pnlBody.Location = new System.Drawing.Point(0, 121);
            this.pnlBody.Size = new System.Drawing.Size(368, 182);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(21, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(274, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Which Spyder output would you like to record?";
            // 
            // btnRead
            // 
            this.btnRead.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnRead.Icon = ((System.Drawing.Icon)(resources.GetObject("btnRead.Icon")));
            this.btnRead.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Right;
            this.btnRead.Location = new System.Drawing.Point(242, 24);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(91, 23);
            this.btnRead.TabIndex = 2;
            this.btnRead.Text = "Read Now";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // pnlEdidOutside
            // 
            this.pnlEdidOutside.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlEdidOutside.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlEdidOutside.Controls.Add(this.pnlEdidInside);
            this.pnlEdidOutside.Location = new System.Drawing.Point(4, 130);
            this.pnlEdidOutside.Name = "pnlEdidOutside";
            this.pnlEdidOutside.Size = new System.Drawing.Size(361, 49);
            this.pnlEdidOutside.TabIndex = 3;
            this.pnlEdidOutside.Visible = false;
            // 
            // pnlEdidInside
            // 
            this.pnlEdidInside.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlEdidInside.BackColor = System.Drawing.Color.White;
            this.pnlEdidInside.Controls.Add(this.step1);
            this.pnlEdidInside.Location = new System.Drawing.Point(1, 1);
            this.pnlEdidInside.Name = "pnlEdidInside";
            this.pnlEdidInside.Size = new System.Drawing.Size(359, 47);
            this.pnlEdidInside.TabIndex = 0;
            // 
            // step1
            // 
            this.step1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.step1.CurrentStep = Vista.Controls.EdidManager.Spyder.MainPanels.CurrentStep.Stop;
            this.step1.CurrentText = "Ready...";
            this.step1.Location = new System.Drawing.Point(19, 12);
            this.step1.Name = "step1";
            this.step1.Size = new System.Drawing.Size(325, 24);
            this.step1.StepIndex = 1;
            this.step1.TabIndex = 0;
            // 
            // cbOutput
            // 
            this.cbOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOutput.FormattingEnabled = true;
            this.cbOutput.Location = new System.Drawing.Point(54, 24);
            this.cbOutput.Name = "cbOutput";
            this.cbOutput.Size = new System.Drawing.Size(182, 21);
            this.cbOutput.TabIndex = 1;
            this.cbOutput.SelectedIndexChanged += new System.EventHandler(this.cbOutput_SelectedIndexChanged);
            // 
            // PanelRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PanelRecord";
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.pnlEdidOutside.ResumeLayout(false);
            this.pnlEdidInside.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
