using System.Drawing;
using System.Windows.Forms;
using Vista.Controls;

namespace Vista.Controls.Generic
{
    partial class WizardPanelBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblHeader;
        protected Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblBody;
        protected Vista.Controls.ControlBaseClasses.ZenrolioRadPanel pnlBody;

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
        private void InitializeComponent() {
            lblHeader = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            lblBody = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            pnlBody = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            SuspendLayout();
            // 
            // lblHeader
            // 
            lblHeader.Dock = DockStyle.Top;
            lblHeader.Font = new Font("Franklin Gothic Medium", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblHeader.Location = new Point(0, 0);
            lblHeader.Name = "lblHeader";
            lblHeader.Padding = new Padding(5, 0, 0, 0);
            lblHeader.Size = new Size(368, 23);
            lblHeader.TabIndex = 0;
            lblHeader.Text = "Main Header Text";
            // 
            // lblBody
            // 
            lblBody.Dock = DockStyle.Top;
            lblBody.Font = new Font(MainApplicationFont.MainFont.FontFamily, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblBody.Location = new Point(0, 23);
            lblBody.Margin = new Padding(3, 3, 3, 0);
            lblBody.Name = "lblBody";
            lblBody.Padding = new Padding(5, 15, 0, 15);
            lblBody.Size = new Size(368, 78);
            lblBody.TabIndex = 1;
            lblBody.Text = "Body Text Goes here";
            // 
            // pnlBody
            // 
            pnlBody.Dock = DockStyle.Fill;
            pnlBody.Location = new Point(0, 101);
            pnlBody.Name = "pnlBody";
            pnlBody.Size = new Size(368, 202);
            pnlBody.TabIndex = 2;
            // 
            // WizardPanelBase
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(pnlBody);
            Controls.Add(lblBody);
            Controls.Add(lblHeader);
            Name = "WizardPanelBase";
            Size = new Size(368, 303);
            ResumeLayout(false);
        }


        #endregion
    }
}
