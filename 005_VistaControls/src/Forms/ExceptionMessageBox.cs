/*
 * Shows a modal error dialog with an error icon, a message and a read-only details box. The
 * details box holds the exception's type, message and stack trace, followed by each inner
 * exception in turn. The static Show overloads build the dialog, set its caption, message and
 * exception, show it modally and dispose it. The details button flips _isExpanded, and
 * UpdateClientSize resizes the form to show or hide the details box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.Forms {
    public class ExceptionMessageBox : System.Windows.Forms.Form {
        private System.Windows.Forms.PictureBox _pictureBox;
        private System.Windows.Forms.Label _messageLabel;
        private System.Windows.Forms.Button _quitButton;
        private System.Windows.Forms.Button _detailsButton;
        private System.Windows.Forms.TextBox _detailsTextBox;

        private bool _isExpanded;
        private Exception _exception;

        private System.ComponentModel.IContainer components = null;

        public ExceptionMessageBox() {
            InitializeComponent();
            // The designer leaves the form at full height with the collapse image, and _isExpanded
            // starts false, so this call shrinks the form and sets the expand image. The dialog
            // therefore opens collapsed.
            UpdateClientSize();
        }

        #region Properties

        public string Message {
            get { return _messageLabel.Text; }
            set { _messageLabel.Text = value; }
        }

        public Exception Exception {
            get { return _exception; }
            set {
                _exception = value;

                // Setting null leaves whatever text the details box already held.
                if (_exception != null) {
                    string text = string.Format("{0}: {1}\r\n\r\n{2}", _exception.GetType(), _exception.Message, _exception.StackTrace);
                    // Walks the InnerException chain until it reaches null, adding a headed block
                    // for each level, so nested failures all show up in one scrollable text.
                    for (Exception inner = _exception.InnerException; inner != null; inner = inner.InnerException) {
                        text += string.Format("\r\n\r\nInner Exception\r\n-----------------\r\n{0}: {1}\r\n\r\n{2}\r\n\r\n", inner.GetType(), inner.Message, inner.StackTrace);
                    }
                    _detailsTextBox.Text = text;
                }
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// When ex is null the message is null too, and the caption falls back to "Error".
        /// </summary>
        public static void Show(Exception ex, IWin32Window owner = null) {
            Show((ex != null ? ex.Message : null), "Error", ex, owner);
        }

        public static void Show(string message, string caption, Exception ex, IWin32Window owner = null) {
            using (ExceptionMessageBox exBox = new ExceptionMessageBox()) {
                exBox.Text = caption;
                exBox.Message = message;
                exBox.Exception = ex;
                exBox.ShowDialog(owner);
            }
        }

        #endregion

        #region Private Methods

        private void UpdateClientSize() {
            if (_isExpanded) {
                // The details box starts at y=133, so a client height of 305 shows it fully and
                // 132 cuts it off just above.
                this.ClientSize = new System.Drawing.Size(484, 305);
                _detailsButton.Image = Properties.Resources.accordiancollapse;
            } else {
                this.ClientSize = new System.Drawing.Size(484, 132);
                _detailsButton.Image = Properties.Resources.accordianexpand;
            }
        }

        #endregion

        #region Event Handlers

        private void _quitButton_Click(object sender, System.EventArgs e) {
            this.Close();
        }

        private void _detailsButton_Click(object sender, System.EventArgs e) {
            _isExpanded = !_isExpanded;
            UpdateClientSize();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing) {
            if (disposing && ( components != null )) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer Code
        private void InitializeComponent()
        {
            _pictureBox = new PictureBox();
            _messageLabel = new Label();
            _quitButton = new Button();
            _detailsButton = new Button();
            _detailsTextBox = new TextBox();
            ((System.ComponentModel.ISupportInitialize)_pictureBox).BeginInit();
            SuspendLayout();
            // 
            // _pictureBox
            // 
            _pictureBox.Image = Properties.Resources.error;
            _pictureBox.Location = new System.Drawing.Point(16, 16);
            _pictureBox.Name = "_pictureBox";
            _pictureBox.Size = new System.Drawing.Size(32, 32);
            _pictureBox.TabIndex = 0;
            _pictureBox.TabStop = false;
            // 
            // _messageLabel
            // 
            _messageLabel.Location = new System.Drawing.Point(64, 12);
            _messageLabel.Name = "_messageLabel";
            _messageLabel.Size = new System.Drawing.Size(408, 80);
            _messageLabel.TabIndex = 1;
            // 
            // _quitButton
            // 
            _quitButton.DialogResult = DialogResult.OK;
            _quitButton.Location = new System.Drawing.Point(372, 100);
            _quitButton.Name = "_quitButton";
            _quitButton.Size = new System.Drawing.Size(100, 23);
            _quitButton.TabIndex = 2;
            _quitButton.Text = "Quit";
            _quitButton.UseVisualStyleBackColor = true;
            _quitButton.Click += new System.EventHandler(_quitButton_Click);
            // 
            // _detailsButton
            // 
            _detailsButton.Image = Properties.Resources.accordiancollapse;
            _detailsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _detailsButton.Location = new System.Drawing.Point(12, 100);
            _detailsButton.Name = "_detailsButton";
            _detailsButton.Size = new System.Drawing.Size(100, 23);
            _detailsButton.TabIndex = 3;
            _detailsButton.Text = "Details ";
            _detailsButton.UseVisualStyleBackColor = true;
            _detailsButton.Click += new System.EventHandler(_detailsButton_Click);
            // 
            // _detailsTextBox
            // 
            _detailsTextBox.Location = new System.Drawing.Point(12, 133);
            _detailsTextBox.Multiline = true;
            _detailsTextBox.Name = "_detailsTextBox";
            _detailsTextBox.ReadOnly = true;
            _detailsTextBox.ScrollBars = ScrollBars.Both;
            _detailsTextBox.Size = new System.Drawing.Size(460, 164);
            _detailsTextBox.TabIndex = 4;
            _detailsTextBox.WordWrap = false;
            // 
            // ExceptionMessageBox
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(484, 305);
            Controls.Add(_detailsTextBox);
            Controls.Add(_detailsButton);
            Controls.Add(_quitButton);
            Controls.Add(_messageLabel);
            Controls.Add(_pictureBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExceptionMessageBox";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Error";
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)_pictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
