using System;
using System.Windows;
using System.Windows.Controls;


namespace Vista.Controls
{
    /// <summary>
    /// Defines the interface for a control that provides UserOptionsChanged values.
    /// </summary>
    public interface IControlUserOptionsChangedProvider : IControl
    {
        /// <summary>
        /// Fired when the UserOptions value for the given Control changes.
        /// </summary>
        event EventHandler UserOptionsChanged;
    }
}
