using System;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    /// <summary>
    /// Holds the criterion to decide whether or not to skip a page with the back or next button
    /// </summary>
    public enum PageJumpType
    {
        /// <summary>
        /// User clicks Back
        /// </summary>
        Back,

        /// <summary>
        /// User clicks Next
        /// </summary>
        Next,

        /// <summary>
        /// Jumps straight to the specified control wizard panel
        /// </summary>
        SpecificPage
    }

    /// <summary>
    /// Handles panel jumps
    /// </summary>
    /// <param name="sender">sender of the event</param>
    /// <param name="jumpType">type of panel jump</param>
    /// <param name="targetPanelType">used in conjunction with PageJumpType.SpecificPage, specifies the panel to jump to</param>
    public delegate void PanelJumpHandler(Object sender, PageJumpType jumpType, Type targetPanelType);
}
