using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.Generic
{
    partial class WizardFileBrowser
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblName;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox txtPath;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel panel2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnBrowse;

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
            lblName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            txtPath = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            panel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            btnBrowse = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            ((System.ComponentModel.ISupportInitialize)lblName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtPath).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panel2).BeginInit();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)btnBrowse).BeginInit();
            SuspendLayout();
            // 
            // lblName
            // 
            lblName.Dock = DockStyle.Left;
            lblName.Font = new Font("Roboto Condensed", 8.75F);
            lblName.ForeColor = Color.FromArgb(224, 224, 224);
            lblName.Location = new Point(0, 0);
            lblName.Name = "lblName";
            lblName.Padding = new Padding(0, 5, 0, 0);
            lblName.RootElement.UseDefaultDisabledPaint = false;
            lblName.Size = new Size(52, 22);
            lblName.TabIndex = 0;
            lblName.Text = "Directory:";
            lblName.ThemeName = "CustomDarkTheme";
            // 
            // txtPath
            // 
            txtPath.AcceptsReturn = true;
            txtPath.AcceptsTab = true;
            txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtPath.AutoSize = false;
            txtPath.Font = new Font("Roboto Condensed", 8.75F);
            txtPath.Location = new Point(3, 3);
            txtPath.Name = "txtPath";
            txtPath.ReadOnly = true;
            txtPath.RootElement.UseDefaultDisabledPaint = false;
            txtPath.Size = new Size(243, 21);
            txtPath.TabIndex = 1;
            txtPath.ThemeName = "CustomDarkTheme";
            // 
            // panel2
            // 
            panel2.Controls.Add(btnBrowse);
            panel2.Controls.Add(txtPath);
            panel2.Dock = DockStyle.Fill;
            panel2.Font = new Font("Roboto Condensed", 8.75F);
            panel2.Location = new Point(52, 0);
            panel2.Name = "panel2";
            panel2.RootElement.UseDefaultDisabledPaint = false;
            panel2.Size = new Size(249, 55);
            panel2.TabIndex = 4;
            panel2.ThemeName = "CustomDarkTheme";
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowse.Font = new Font("Roboto Condensed", 8.75F);
            btnBrowse.Location = new Point(171, 29);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.RootElement.UseDefaultDisabledPaint = false;
            btnBrowse.Size = new Size(75, 23);
            btnBrowse.TabIndex = 3;
            btnBrowse.Text = "Browse...";
            btnBrowse.ThemeName = "CustomDarkTheme";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            // 
            // WizardFileBrowser
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(30, 30, 30);
            Controls.Add(panel2);
            Controls.Add(lblName);
            ForeColor = Color.FromArgb(224, 224, 224);
            MinimumSize = new Size(139, 55);
            Name = "WizardFileBrowser";
            Size = new Size(301, 55);
            ((System.ComponentModel.ISupportInitialize)lblName).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtPath).EndInit();
            ((System.ComponentModel.ISupportInitialize)panel2).EndInit();
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)btnBrowse).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
