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
}
