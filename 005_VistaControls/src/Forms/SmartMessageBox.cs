/*
 * Shows a themed modal message box that can remember the user's answer under a key the caller
 * supplies. Show first checks GlobalSettings.User.DialogResponses, and a stored answer is returned
 * at once without displaying anything. Otherwise it moves to the parent's UI thread, builds a box,
 * sets its buttons, icon, checkbox caption and message, and shows it modally. If the checkbox was
 * ticked, the result is stored by its enum name and the user settings are saved, except for
 * Cancel. Any exception is logged and answered by DefaultMessageBox instead, and
 * ResetUserResponses clears every stored answer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Vista.Controls.ControlBaseClasses;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;

namespace Vista.Controls.Forms {
   /// <summary>
   /// The constructor is protected, so outside subclasses the box is only created and shown through
   /// the static Show methods.
   /// </summary>
   public class SmartMessageBox : ZenrolioRadForm {

      protected SmartMessageBox() {
         InitializeComponent();
      }



      /// <summary>
      /// Passes a null parent, which the main overload replaces with the active window, or with its
      /// default when there is none.
      /// </summary>
      public static DialogResult Show(string message, string caption, RememberQuestion remember, MessageBoxIcon icon,
                                       MessageBoxButtons buttons, string key) {
         return Show(null, message, caption, remember, icon, buttons, key);
      }

      public static DialogResult Show(IWin32Window parent, string message, string caption, RememberQuestion remember,
                                       MessageBoxIcon icon, MessageBoxButtons buttons, string key) {
         try {
            // A stored answer ends the call before any window work, so a remembered key never
            // shows a box, even when called from another thread.
            if (getLastResponseExists(key))
               return getLastResponse(key);

            // If no parent is provided, try to find the active window.  This would prevent
            // the application from switching focus to another window when this dialog is shown
            if (parent == null)
               parent = WindowsHelper.GetActiveWindowOrDefault();

            // The box must be built on the thread that owns the parent, so the whole call moves there.
            if (parent is Control owner && owner.InvokeRequired)
               return (DialogResult)owner.Invoke(new Func<DialogResult>(() => Show(parent, message, caption, remember, icon, buttons, key)));

            // The box is disposed when this block ends, after the checkbox state has already been
            // read.
            using (var box = new SmartMessageBox()) {
               setMessageBoxButtons(box, buttons);
               setMessageBoxIcon(box, icon);
               setMessageBoxRemember(box, remember);
               // box must not be null here. The message is set last among the setters, and it
               // changes the form height.
               setMessageBoxMessage(box, message);
               box.Text = caption;

               // Without a parent the box stands alone: it shows in the taskbar, stays on top and
               // centres on the screen. With a parent it centres over that window.
               box.ShowInTaskbar = parent == null;
               box.TopMost = parent == null;
               box.StartPosition = parent == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;

               // The result is whatever DialogResult the form holds when the modal loop ends, for
               // example the one button_click copies from the pressed button.
               var result = box.ShowDialog(parent);

               // Only a ticked checkbox stores anything. saveResponse also skips Cancel, and its
               // true or false return is not used here.
               if (box.checkBox.Checked)
                  box.saveResponse(key, result);

               return result;
            }

         } catch(Exception e) {
            // Any failure, whether in the lookup, the Invoke or the building of the box, is
            // logged, and the plain message box answers instead, with the same buttons and icon.
            TraceQueue.Error(typeof(SmartMessageBox), "Failed to display dialog: " + e.Message);

            // Fallback to normal dialog
            return DefaultMessageBox.Show(parent, message, caption, buttons, icon);
         }
      }


      /// <summary>
      /// Stores the result's enum name, such as "Yes" for DialogResult.Yes, under key and saves the
      /// user settings. It returns true for Cancel without storing, and false only if updating or
      /// saving threw.
      /// </summary>
      private bool saveResponse(string key, DialogResult response) {
         if (response == DialogResult.Cancel) // Don't save if user cancelled or closed the MessageBox
            return true;

         // The list is created the first time any answer is saved.
         if(GlobalSettings.User.DialogResponses == null)
            GlobalSettings.User.DialogResponses = new SortedList<string, string>();

         var responses = GlobalSettings.User.DialogResponses;
         try {
            // Removing first turns Add into a replace, since SortedList.Add throws on a key that
            // is already present.
            if(responses.ContainsKey(key))
               responses.Remove(key);

            responses.Add(key, response.ToString());
            GlobalSettings.User.Save();
            return true;

         } catch (Exception e) {
            TraceQueue.Warn(this, "SmartMessageBox failed to write user response: " + e.Message);
            return false;
         }
      }

      /// <summary>
      /// Parses the stored name back, so "No" becomes DialogResult.No. A missing key, a null list
      /// or an unparsable name ends in InvalidOperationException, so callers check
      /// getLastResponseExists first.
      /// </summary>
      private static DialogResult getLastResponse(string key) {
         try {
            var responses = GlobalSettings.User.DialogResponses;
            if(responses.ContainsKey(key))
               return (DialogResult)Enum.Parse(typeof(DialogResult), responses[key]);

         } catch (Exception e) {
            TraceQueue.Warn(typeof(SmartMessageBox), "SmartMessageBox encountered error checking for existing entry: " + e.Message);
         }

         throw new InvalidOperationException("No match found for last response");
      }

      /// <summary>
      /// Reports no stored answer for a null list or a missing key. A null key makes ContainsKey
      /// throw, which is caught, logged and also reported as false.
      /// </summary>
      private static bool getLastResponseExists(string key) {
         try {
            var responses = GlobalSettings.User.DialogResponses;
            if(responses == null || !responses.ContainsKey(key))
               return false;

            return true;

         } catch (Exception e) {
            TraceQueue.Warn(typeof(SmartMessageBox), "SmartMessageBox encountered error checking for existing entry: " + e.Message);
            return false;
         }
      }

      /// <summary>
      /// Resets user response preferences
      /// </summary>
      /// <returns>Boolean value indicating successful reset of user responses</returns>
      public static bool ResetUserResponses()
      {
         try
         {
            var responses = GlobalSettings.User.DialogResponses;
            // When no list was ever created there is nothing to clear, and the method returns
            // false, just as it does when clearing or saving throws.
            if (responses != null)
            {
               responses.Clear();
               GlobalSettings.User.Save();
               return true;
            }
         }
         catch (Exception e)
         {
            TraceQueue.Warn(typeof(SmartMessageBox), "Failed to clear user responses: " + e.Message);
         }

         return false;
      }

      /// <summary>
      /// Only the checkbox caption changes. Any other RememberQuestion value keeps the designer's
      /// caption, and the checkbox remains on the form.
      /// </summary>
      private static void setMessageBoxRemember(SmartMessageBox box, RememberQuestion question) {
         if(box == null)
            return;

         switch(question) {
            case RememberQuestion.DontAskAgain:
               box.checkBox.Text = "Don't ask me again";
               break;

            case RememberQuestion.RememberMyResponse:
               box.checkBox.Text = "Remember my response";
               break;

            case RememberQuestion.DontShowAgain:
               box.checkBox.Text = "Don't show this message again";
               break;

            default:
               break;
         }
      }

      private static void setMessageBoxMessage(SmartMessageBox box, string message) {
         Graphics graphics = null;
         try {
            box.label.Text = message;

            // Adjust height accordingly
            graphics = Graphics.FromHwnd(box.Handle);
            // The text is measured wrapped at the label's width. Because the label is anchored on
            // all four sides, the added form height goes to the label: text 45 pixels tall turns
            // the 36-pixel label into an 81-pixel one.
            var textSize = graphics.MeasureString(message, box.label.Font, box.label.Width, StringFormat.GenericDefault);
            box.Height += (int)textSize.Height;
         } finally {
            if(graphics != null) {
               graphics.Dispose();
            }
         }
      }

      /// <summary>
      /// Maps the requested icon kind to a system icon. None and any unmatched value leave the
      /// PictureBox without an image.
      /// </summary>
      private static void setMessageBoxIcon(SmartMessageBox box, MessageBoxIcon iconType) {
         if(box == null)
            return;

         Icon typeIcon = null;
         switch(iconType) {
            case MessageBoxIcon.Information: // Also MessageBoxIcon.Asterisk
               typeIcon = SystemIcons.Asterisk;
               break;

            case MessageBoxIcon.Error: // Also MessageBoxIcon.Hand and MessageBoxIcon.Stop
               typeIcon = SystemIcons.Error;
               break;

            case MessageBoxIcon.Warning: // Also MessageBoxIcon.Exclamation
               typeIcon = SystemIcons.Exclamation;
               break;

            case MessageBoxIcon.Question:
               typeIcon = SystemIcons.Question;
               break;

            default:
               // Leave default type icon
               break;
         }

         if(typeIcon != null) {
            // Render larger bitmap
            var bitmap = new Bitmap(box.icon.Width, box.icon.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var graphics = Graphics.FromImage(bitmap);
            graphics.Clear(box.BackColor); // Clear away the background so it's not see-through
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // Draw icon in center of larger bitmap
            graphics.DrawIcon(typeIcon, (box.icon.Width - typeIcon.Width) / 2, (box.icon.Height - typeIcon.Height) / 2);
            graphics.Flush();
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
            graphics.Dispose();
            graphics = null;

            // Apply rendered icon to PictureBox
            box.icon.Image = bitmap;
         }
      }

      /// <summary>
      /// All three buttons are hidden first and only those the layout uses are shown again. A lone
      /// OK goes to button2, the middle slot; two-button layouts use button1 and button2; and an
      /// unmatched value leaves all three hidden.
      /// </summary>
      private static void setMessageBoxButtons(SmartMessageBox box, MessageBoxButtons buttons) {
         if(box == null)
            return;

         box.button1.Visible = false;
         box.button2.Visible = false;
         box.button3.Visible = false;

         switch(buttons) {
            case MessageBoxButtons.OK:
               box.button2.Visible = true;
               box.button2.Text = "OK";
               box.button2.DialogResult = DialogResult.OK;
               break;

            case MessageBoxButtons.OKCancel:
               box.button1.Visible = true;
               box.button1.Text = "OK";
               box.button1.DialogResult = DialogResult.OK;

               box.button2.Visible = true;
               box.button2.Text = "Cancel";
               box.button2.DialogResult = DialogResult.Cancel;
               break;

            case MessageBoxButtons.RetryCancel:
               box.button1.Visible = true;
               box.button1.Text = "Retry";
               box.button1.DialogResult = DialogResult.Retry;

               box.button2.Visible = true;
               box.button2.Text = "Cancel";
               box.button2.DialogResult = DialogResult.Cancel;
               break;

            case MessageBoxButtons.YesNo:
               box.button1.Visible = true;
               box.button1.Text = "Yes";
               box.button1.DialogResult = DialogResult.Yes;

               box.button2.Visible = true;
               box.button2.Text = "No";
               box.button2.DialogResult = DialogResult.No;
               break;

            case MessageBoxButtons.YesNoCancel:
               box.button1.Visible = true;
               box.button1.Text = "Yes";
               box.button1.DialogResult = DialogResult.Yes;

               box.button2.Visible = true;
               box.button2.Text = "No";
               box.button2.DialogResult = DialogResult.No;

               box.button3.Visible = true;
               box.button3.Text = "Cancel";
               box.button3.DialogResult = DialogResult.Cancel;
               break;

            case MessageBoxButtons.AbortRetryIgnore:
               box.button1.Visible = true;
               box.button1.Text = "Abort";
               box.button1.DialogResult = DialogResult.Abort;

               box.button2.Visible = true;
               box.button2.Text = "Retry";
               box.button2.DialogResult = DialogResult.Retry;

               box.button3.Visible = true;
               box.button3.Text = "Ignore";
               box.button3.DialogResult = DialogResult.Ignore;
               break;
         }
      }

      /// <summary>
      /// These designer-created controls are private, so the static setters reach them through the
      /// box instance they are given.
      /// </summary>
      private ZenrolioRadLabel label;
      private PictureBox icon;
      private ZenrolioRadButton button1;
      private ZenrolioRadButton button2;
      private ZenrolioRadButton button3;
      private ZenrolioRadPanel panel1;
      private ZenrolioRadCheckBox checkBox;
      private ZenrolioRadPanel pnlSpacer;

      /// <summary>
      /// Copies the sending Button's DialogResult onto the form and closes it, which ends
      /// ShowDialog with that result.
      /// </summary>
      private void button_click(object sender, EventArgs e) {
         DialogResult = ((Button)sender).DialogResult;
         Close();
      }

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         // components is disposed only when disposing explicitly, and the base class is always
         // asked to release its own resources.
         if (disposing) {
            if (components != null) {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.label = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.icon = new System.Windows.Forms.PictureBox();
         this.button1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
         this.button2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
         this.button3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
         this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
         this.checkBox = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
         this.pnlSpacer = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
         ((System.ComponentModel.ISupportInitialize)(this.label)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.icon)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.button1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.button2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.button3)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
         this.panel1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.checkBox)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.pnlSpacer)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
         this.SuspendLayout();
         // 
         // label
         // 
         this.label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.label.AutoSize = false;
         this.label.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
         this.label.Location = new System.Drawing.Point(86, 12);
         this.label.Name = "label";
         // 
         // 
         // 
         this.label.RootElement.UseDefaultDisabledPaint = false;
         this.label.Size = new System.Drawing.Size(312, 36);
         this.label.TabIndex = 0;
         this.label.Text = "label";
         this.label.ThemeName = "CustomDarkTheme";
         // 
         // icon
         // 
         this.icon.Dock = System.Windows.Forms.DockStyle.Left;
         this.icon.Location = new System.Drawing.Point(0, 0);
         this.icon.Name = "icon";
         this.icon.Size = new System.Drawing.Size(72, 72);
         this.icon.TabIndex = 5;
         this.icon.TabStop = false;
         // 
         // button1
         // 
         this.button1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.button1.Location = new System.Drawing.Point(71, 4);
         this.button1.Name = "button1";
         // 
         // 
         // 
         this.button1.RootElement.UseDefaultDisabledPaint = false;
         this.button1.Size = new System.Drawing.Size(75, 23);
         this.button1.TabIndex = 6;
         this.button1.Text = "uiButton1";
         this.button1.ThemeName = "CustomDarkTheme";
         // 
         // button2
         // 
         this.button2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.button2.Location = new System.Drawing.Point(151, 4);
         this.button2.Name = "button2";
         // 
         // 
         // 
         this.button2.RootElement.UseDefaultDisabledPaint = false;
         this.button2.Size = new System.Drawing.Size(75, 23);
         this.button2.TabIndex = 6;
         this.button2.Text = "uiButton1";
         this.button2.ThemeName = "CustomDarkTheme";
         // 
         // button3
         // 
         this.button3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.button3.Location = new System.Drawing.Point(231, 4);
         this.button3.Name = "button3";
         // 
         // 
         // 
         this.button3.RootElement.UseDefaultDisabledPaint = false;
         this.button3.Size = new System.Drawing.Size(75, 23);
         this.button3.TabIndex = 6;
         this.button3.Text = "uiButton1";
         this.button3.ThemeName = "CustomDarkTheme";
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.button2);
         this.panel1.Controls.Add(this.button3);
         this.panel1.Controls.Add(this.button1);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.panel1.Location = new System.Drawing.Point(0, 72);
         this.panel1.Name = "panel1";
         // 
         // 
         // 
         this.panel1.RootElement.UseDefaultDisabledPaint = false;
         this.panel1.Size = new System.Drawing.Size(410, 32);
         this.panel1.TabIndex = 7;
         this.panel1.ThemeName = "CustomDarkTheme";
         // 
         // checkBox
         // 
         this.checkBox.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.checkBox.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.checkBox.Location = new System.Drawing.Point(88, 53);
         this.checkBox.Name = "checkBox";
         this.checkBox.Size = new System.Drawing.Size(84, 19);
         this.checkBox.TabIndex = 8;
         this.checkBox.Text = "uiCheckBox1";
         this.checkBox.ThemeName = "CustomDarkTheme";
         // 
         // pnlSpacer
         // 
         this.pnlSpacer.Dock = System.Windows.Forms.DockStyle.Left;
         this.pnlSpacer.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.pnlSpacer.Location = new System.Drawing.Point(72, 0);
         this.pnlSpacer.Name = "pnlSpacer";
         // 
         // 
         // 
         this.pnlSpacer.RootElement.UseDefaultDisabledPaint = false;
         this.pnlSpacer.Size = new System.Drawing.Size(16, 72);
         this.pnlSpacer.TabIndex = 9;
         this.pnlSpacer.ThemeName = "CustomDarkTheme";
         // 
         // SmartMessageBox
         // 
         this.ClientSize = new System.Drawing.Size(410, 104);
         this.ControlBox = false;
         this.Controls.Add(this.label);
         this.Controls.Add(this.checkBox);
         this.Controls.Add(this.pnlSpacer);
         this.Controls.Add(this.icon);
         this.Controls.Add(this.panel1);
         this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
         this.FormBorderStyle = FormBorderStyle.FixedSingle;
         this.Name = "SmartMessageBox";
         this.RootElement.ApplyShapeToControl = true;
         this.Text = "Question";
         ((System.ComponentModel.ISupportInitialize)(this.label)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.icon)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.button1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.button2)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.button3)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
         this.panel1.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.checkBox)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.pnlSpacer)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
