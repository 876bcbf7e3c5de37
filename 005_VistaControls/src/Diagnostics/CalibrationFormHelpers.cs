using System;
using System.Windows.Forms;
using Vista.Controls.Forms;

namespace Vista.Controls.Diagnostics
{
    public class CalibrationFormHelpers
    {
        public static void TryPushToControl(object sender, Control control, ushort value)
        {
            string message = string.Empty;

            try
            {
                // try the kind of control we allow editing of
                if (control is NumericUpDown)
                {
                    var num = (NumericUpDown)control;
                    // Throws ArgumentOutOfRangeException when the value lies outside the box's
                    // Minimum..Maximum, so the user is alerted instead.
                    num.Value = value;
                    return;
                }
                if (control is TextBox)
                {
                    var text = (TextBox)control;
                    // Written as lowercase hex without padding, e.g. 4660 becomes "1234" and 10
                    // becomes "a", matching the base-16 parse used when reading back.
                    text.Text = Convert.ToString(value, 16);
                    return;
                }
                
                // otherwise, show a generic error.
                message = "No control handler for specified control type.";
            }
            catch (Exception e)
            {
                message = "Exception: " + e.Message;
            }

            // an exception here is alert-worthy, because they'll manually have to enter the value.
            message = String.Format("Failed to set value for control {0}.  Please set value manually.\r\n\r\nDetails:\r\n{1}", control.Name, message);
            if(sender == null)
                DefaultMessageBox.Show(message, "Failed to set value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                SmartMessageBox.Show(message, "Failed to set value", RememberQuestion.DontShowAgain, MessageBoxIcon.Exclamation, MessageBoxButtons.OK, sender.GetType().Name + "PushError");
        }


        public static ushort FormatForPacket(object sender, Control control)
        {
            string message = string.Empty;
            try
            {
                // try the kind of control we allow editing of
                if (control is NumericUpDown)
                {
                    var num = (NumericUpDown)control;
                    // Casting a decimal to ushort throws OverflowException when the box allows
                    // values outside 0..65535; any fraction is truncated.
                    return (ushort)num.Value;
                }
                if (control is TextBox)
                {
                    var text = (TextBox)control;
                    // Text is parsed as base-16 with no prefix required; an empty box, non-hex
                    // characters, or a value above FFFF throws, which falls into the catch and
                    // leads to the alert.
                    return Convert.ToUInt16(text.Text, 16);
                }
                
                // otherwise, show a generic error.
                message = "No control handler for specified control type.";
            }
            catch (Exception e)
            {
                message = "Exception: " + e.Message;
            }

            // an exception here is alert-worthy, because they'll manually have to enter the value.
            message = String.Format("Failed to set packet value from control {0}.  Please fix value and try again.\r\n\r\nDetails:\r\n{1}", control.Name, message);
            if(sender == null)
                DefaultMessageBox.Show(message, "Failed to set packet value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                SmartMessageBox.Show(message, "Failed to set packet value", RememberQuestion.DontShowAgain, MessageBoxIcon.Exclamation, MessageBoxButtons.OK, sender.GetType().Name + "SetError");

            // no value was read, so the caller must not write one into the packet
            throw new FormatException(message);
        }
    }
}
