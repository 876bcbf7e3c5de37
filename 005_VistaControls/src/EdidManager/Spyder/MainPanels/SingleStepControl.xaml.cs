using System.Windows;
using System.Windows.Controls;


namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    /// <summary>
    /// Current state of the single step control
    /// </summary>
    public enum CurrentStep
    {
        /// <summary>
        /// None of the program/verify steps have been started yet
        /// </summary>
        Stop,
        /// <summary>
        /// The current program/verify step is currently being performed
        /// </summary>
        Run,
        /// <summary>
        /// The current program/verify step was processed sucessfully
        /// </summary>
        OK,
        /// <summary>
        /// The current program/verify step failed and needs user attention
        /// </summary>
        Warning,
    }

    /// <summary>
    /// One numbered step of a program or verify sequence: its number, a mark for its state
    /// (waiting, running, done, needs attention) and a line of text.
    /// </summary>
    public class SingleStepControl : System.Windows.Forms.UserControl
    {
        private readonly System.Windows.Forms.Label lblIndex = new System.Windows.Forms.Label();
        private readonly System.Windows.Forms.Label lblState = new System.Windows.Forms.Label();
        private readonly System.Windows.Forms.Label lblText = new System.Windows.Forms.Label();
        private CurrentStep currentStep = CurrentStep.Stop;
        private int stepIndex;

        public SingleStepControl()
        {
            lblIndex.Dock = System.Windows.Forms.DockStyle.Left;
            lblIndex.Width = 24;
            lblIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblState.Dock = System.Windows.Forms.DockStyle.Left;
            lblState.Width = 24;
            lblState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Controls.Add(lblText);
            Controls.Add(lblState);
            Controls.Add(lblIndex);
            showStep();
        }

        public int StepIndex
        {
            get { return stepIndex; }
            set
            {
                stepIndex = value;
                lblIndex.Text = value + ".";
            }
        }

        public string CurrentText
        {
            get { return lblText.Text; }
            set { lblText.Text = value; }
        }

        public CurrentStep CurrentStep
        {
            get { return currentStep; }
            set
            {
                currentStep = value;
                showStep();
            }
        }

        private void showStep()
        {
            switch (currentStep)
            {
                case CurrentStep.Run:
                    lblState.Text = "\u25BA";
                    lblState.ForeColor = System.Drawing.Color.RoyalBlue;
                    break;
                case CurrentStep.OK:
                    lblState.Text = "\u2714";
                    lblState.ForeColor = System.Drawing.Color.Green;
                    break;
                case CurrentStep.Warning:
                    lblState.Text = "!";
                    lblState.ForeColor = System.Drawing.Color.DarkOrange;
                    break;
                default:
                    lblState.Text = "\u25CB";
                    lblState.ForeColor = System.Drawing.Color.Gray;
                    break;
            }
        }
    }
}
