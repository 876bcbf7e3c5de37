/*
 * Names the numbered words of a Cricket module's identification packet and defines equality as a
 * match on every named word except SlotID.
 */
using System;
using Vista.HAL;
using FenvoRix;

namespace Vista.SystemManager.Cricket
{
	[Serializable]
	public class CricketIdentPacket : IdentPacket
	{
        #region SC3 Properties

        public byte SlotID { get { return FrameID; } }

		/// <summary>
		/// Word 0 is cast directly to ModuleType, so a value with no named member still comes
		/// through as that enum type.
		/// </summary>
		public ModuleType FPGAType { get { return (ModuleType)this[0]; } }

		public ushort FabricRevision { get { return this[1]; } }

		public ushort FabricBuild { get { return this[2]; } }

		public ushort FirmwareVersion { get { return this[3]; } }
        
		public ushort FirmwareBuild { get { return this[4]; } }

		/// <summary>
		/// Reads the same word 4 as FirmwareBuild.
		/// </summary>
		public ushort FPGADeviceID { get { return this[4]; } }

		public ushort PortNumber { get { return this[5]; } }

        #endregion

        /// <summary>
        /// Returns false for null or for any object that is not a CricketIdentPacket. SlotID is not
        /// compared, so packets that differ only in SlotID are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            CricketIdentPacket incoming = obj as CricketIdentPacket;
            if (incoming == null)
            {
                return false;
            }

            if (FPGAType != incoming.FPGAType)
            {
                return false;
            }

            if (FabricRevision != incoming.FabricRevision)
            {
                return false;
            }

            if (FabricBuild != incoming.FabricBuild)
            {
                return false;
            }

            if (FirmwareVersion != incoming.FirmwareVersion)
            {
                return false;
            }

            if (FirmwareBuild != incoming.FirmwareBuild)
            {
                return false;
            }

            if (FPGADeviceID != incoming.FPGADeviceID)
            {
                return false;
            }

            if (PortNumber != incoming.PortNumber)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
	}
}
