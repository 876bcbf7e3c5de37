/*
 * A single-row control that shows a step name, a status message and a status icon. Its property
 * setters and getters go through setLabel, setStatusImage and getLabel, which re-run themselves on
 * the UI thread through Invoke when called from another thread after the control is created. The
 * SetState overloads set an image and a message together, and the one-argument forms choose a
 * default text from the state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.Generic
{
    public partial class ApplyConfigurationTask : UserControl
    {
        /// <summary>
        /// Caches the current image so the TaskImage getter never touches controls, and so
        /// setStatusImage can skip repeats.
        /// </summary>
        private StatusImage taskImage = StatusImage.None;
        public ApplyConfigurationTask()
        {
            InitializeComponent();
        }
        [Browsable(true)]
        public string TaskName { get { return getLabel(lblStepName); } set { setLabel(lblStepName, value); } }
        [Browsable(true)]
        public string TaskMessage { get { return getLabel(lblMessage); } set { setLabel(lblMessage, value); } }
        [Browsable(true)]
        public StatusImage TaskImage { get { return taskImage; } set { setStatusImage(value); } }

        public void SetState(StatusImage taskImage, string message)
        {
            TaskImage = taskImage;
            TaskMessage = message;
        }
        public void SetState(bool success, string message)
        {
            TaskImage = success ? StatusImage.Success : StatusImage.Error;
            TaskMessage = message;
        }

        public void SetState(bool success)
        {
            TaskMessage = success ? "Success" : "Failed";
            TaskImage = success ? StatusImage.Success : StatusImage.Error;
        }
        public void SetState(StatusImage state)
        {
            // Any state not listed here gets an empty message.
            if (state == StatusImage.Working) TaskMessage = "Working...";
            else if (state == StatusImage.Error) TaskMessage = "Failed";
            else if (state == StatusImage.Success) TaskMessage = "Success";
            else if (state == StatusImage.None) TaskMessage = "Waiting...";
            else TaskMessage = string.Empty;
            TaskImage = state;
        }
        public void ResetState() { SetState(StatusImage.None); }

        private delegate void ImageHandler(StatusImage image);
        private void setStatusImage(StatusImage image)
        {
            // Before the control is created, the update runs directly on the calling thread.
            if (InvokeRequired && Created)
            {
                Invoke(new ImageHandler(this.setStatusImage), image);
            }
            else
            {
                // Setting the same image again does nothing, which avoids needless repaints.
                if (taskImage != image)
                {
                    taskImage = image;
                    // The enum's integer value is used as the index into imageList, so
                    // StatusImage.None clears the picture instead of picking an image.
                    if (image == StatusImage.None) imgStatus.Image = null; else imgStatus.Image = imageList.Images[(int)image];
                    imgStatus.Refresh();
                }
            }
        }

        private delegate void LabelHandler(Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label, string text);
        private void setLabel(Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label, string text)
        {
            if (InvokeRequired && Created)
            {
                Invoke(new LabelHandler(this.setLabel), label, text);
            }
            else
            {
                if (label != null)
                {
                    label.Text = text;
                    label.Refresh();
                }

            }
        }

        private delegate string LabelTextHandler(Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label);
        private string getLabel(Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label)
        {
            if (InvokeRequired && Created)
            {
                return (string)Invoke(new LabelTextHandler(this.getLabel), label);
            }
            else
            {
                // A null label reads as an empty string instead of throwing.
                if (label == null) return string.Empty;
                else return label.Text;
            }
        }
    }
}
