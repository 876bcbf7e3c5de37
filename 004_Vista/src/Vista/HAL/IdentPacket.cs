/*
 * A Packet subclass that exposes the module type held in its first element. It formats that type
 * together with the frame and port IDs for display, and leaves hashing to the base Packet.
 */
#region Using - CodeMatrix
using System;
#endregion //Using - CodeMatrix

namespace Vista.HAL
{
    #region IdentPacket Class Definition
    [Serializable]
    public class IdentPacket : Packet
    {
        #region Constructor(s)
        public IdentPacket()
        {
            //noop
        }
        #endregion //Constructor(s)

        #region Properties
        public ModuleType ModType
        {
            // Casts the packet's element at index 0 straight to ModuleType; no range check is made
            // here.
            get { return (ModuleType)this[0]; }
        }
        #endregion //Properties

        #region Overridden Methods
        public override string ToString()
        {
            return String.Format("Type = {0}, Frame = {1}, Port = {2}", ModType, FrameID, PortID);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion //Overridden Methods
    }
    #endregion //IdentPacket Class Definition
}
