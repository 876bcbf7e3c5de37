/*
 * Event arguments that carry a byte buffer and a length as public fields. The constructor leaves
 * both unset, so whoever raises the event fills them in.
 */
namespace Vista.HAL
{
	#region Using

	// System.
	using System;
    // System.

	#endregion // Using

	/// <summary>
	/// 
	/// </summary>
	public class InterruptEventArgs : EventArgs
	{

        #region AttributesPublic

        public byte[] Data;

        public int Length;

        #endregion // AttributesPublic

        #region Methods

        #region Public

        public InterruptEventArgs()
        {

        }

        #endregion // Public

        #endregion // Methods
    }
}
