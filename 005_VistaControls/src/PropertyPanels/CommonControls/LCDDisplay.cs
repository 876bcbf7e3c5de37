/*
 * Shows four strings as stacked lines in a single label that fills the control, separated by CRLF.
 * Lines can be set one at a time through the Line properties or all at once with SetDisplay. Each
 * change rebuilds the whole label text. Calls from other threads are marshalled onto the control's
 * thread once the control has been created.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vista.Controls;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    public class LCDDisplay : UserControl
    {
        private ZenrolioRadLabel lblMainText;
        private string line1 = string.Empty;
        private string line2 = string.Empty;
        private string line3 = string.Empty;
        private string line4 = string.Empty;

        private IContainer components = null;

        public LCDDisplay()
        {
            InitializeComponent();
            // Replaces the placeholder text from the designer with four empty lines.
            updateDisplayText();
        }

        public void SetDisplay(List<string> lines)
        {
            // Clearing all four lines first means a null or short list blanks any line it doesn't
            // supply. For example, a two-item list leaves Line3 and Line4 empty. Items past the
            // fourth are ignored.
            line1 = line2 = line3 = line4 = string.Empty;
            if(lines != null)
            {
                if(lines.Count > 0)
                    line1 = lines[0];
                if(lines.Count > 1)
                    line2 = lines[1];
                if(lines.Count > 2)
                    line3 = lines[2];
                if(lines.Count > 3)
                    line4 = lines[3];
            }
            updateDisplayText();
        }

        public string Line1
        {
            get
            {
                return line1;
            }
            set
            {
                // Setting a single line still rewrites the label's full four-line text.
                line1 = value;
                updateDisplayText();
            }
        }

        public string Line2
        {
            get
            {
                return line2;
            }
            set
            {
                line2 = value;
                updateDisplayText();
            }
        }

        public string Line3
        {
            get
            {
                return line3;
            }
            set
            {
                line3 = value;
                updateDisplayText();
            }
        }

        public string Line4
        {
            get
            {
                return line4;
            }
            set
            {
                line4 = value;
                updateDisplayText();
            }
        }

        private void updateDisplayText()
        {
            // Before the control is created, no Invoke is attempted and the label is set directly
            // on the calling thread. Otherwise the method calls itself through Invoke and takes
            // the else branch on the UI thread.
            if(Created && InvokeRequired)
                Invoke(new MethodInvoker(updateDisplayText));
            else
                lblMainText.Text = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}", line1, line2, line3, line4);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblMainText = new ZenrolioRadLabel();
            this.SuspendLayout();
            // 
            // lblMainText
            // 
            this.lblMainText.Dock = DockStyle.Fill;
            this.lblMainText.Font = new System.Drawing.Font(MainApplicationFont.MainFont.FontFamily, 9F);
            this.lblMainText.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblMainText.Location = new System.Drawing.Point(0, 0);
            this.lblMainText.Name = "lblMainText";
            this.lblMainText.Size = new System.Drawing.Size(161, 61);
            this.lblMainText.TabIndex = 0;
            this.lblMainText.Text = "Line1\r\nLine2\r\nLine3\r\nLine4";
            this.lblMainText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LCDDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Controls.Add(this.lblMainText);
            this.ForeColor = System.Drawing.Color.FromArgb(128, 128, 255);
            this.Name = "LCDDisplay";
            this.Size = new System.Drawing.Size(161, 61);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
