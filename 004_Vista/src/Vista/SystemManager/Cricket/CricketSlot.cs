/*
 * Represents one slot in a frame and ties a slot number to the shared USB link. Flash state and
 * main-flash status are read and changed through CricketUSB. Data I/O packets go through
 * DataIOProcessor, addressed by this slot's SlotID and PortID. Most other members are virtual
 * defaults that report no support: Startup and the image queries return false, the JTag read and
 * WriteImagePacket return -1, and the rest do nothing.
 */
using System;
using System.Collections.Generic;
using Vista.Diagnostics;
using Vista.Drawing;
using FenvoRix;
using Vista.Runtime.Serialization;
using Vista.HAL.Cricket;

namespace Vista.SystemManager.Cricket
{
    public class CricketSlot : IDataIOChannel
    {
        protected CricketUSB usb;

        public CricketUSB USB { get { return usb; } }
        
        public List<CricketIdentPacket> ModuleIdents { get; protected set; }

        public int SlotID;

        /// <summary>
        /// Slots below 8 are outputs and the rest are inputs, the same split CricketUSB uses to
        /// choose ports.
        /// </summary>
        public CricketSlotType SlotType
        {
            get
            {
                if (SlotID < 8)
                {
                    return CricketSlotType.Output;;
                }
                return CricketSlotType.Input;                
            }
        }

        public CricketSlot(int frameID, int slotID, CricketUSB usb)
        {
            // FrameID is virtual, so this assignment runs a derived override if one exists. PortID
            // is not set here and stays 0 until a derived class sets it.
            ModuleIdents = new List<CricketIdentPacket>();
            this.FrameID = frameID;
            this.SlotID = slotID;
            this.usb = usb;
        }

        public virtual bool Startup(SystemMgr mgr)
        {
            return false;
        }


        public virtual void Shutdown()
        {
        }

        public bool? IsRunningInMainFlash
        {
            get
            {
                // Null when the slot's status cannot be read.
                return usb.IsSlotInMainFlash(SlotID);
            }
        }

        public bool IsFlashLocked
        {
            get
            {
                bool retVal;
                // A failed status query leaves retVal false, so the property then reads false.
                usb.IsFlashLocked(SlotID, out retVal);
                return retVal;
            }
            set
            {
                // CricketUSB tries to set the state and reads it back, but its result is not
                // passed on from here.
                if (value)
                    usb.LockFlash(SlotID);
                else
                    usb.UnlockFlash(SlotID);
            }
        }

        public virtual int ReadDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // The packet's own Type is passed along, and the delays and poll count go through
            // unchanged.
            return DataIOProcessor.ReadDataIOPacket(usb, SlotID, this.PortID, pkt.Type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        public virtual int WriteDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            return DataIOProcessor.WriteDataIOPacket(usb, SlotID, this.PortID, pkt.Type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }



        #region IDataIOChannel Members

        /// <summary>
        /// By default, reports no readable image: zero width, zero height and false.
        /// </summary>
        public virtual bool GetReadImageSize(out int width, out int height)
        {
            width = 0;
            height = 0;
            return false;
        }

        public virtual void SetWriteImageSize(int width, int height)
        {
        }

        public virtual bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            width = 0;
            height = 0;
            maintainAR = false;
            return false;
        }

        public virtual bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            return false;
        }

        public virtual bool SupportsAlpha()
        {
            return false;
        }

        public virtual bool Supports10Bit()
        {
            return false;
        }

        public virtual void ImageComplete(String msg)
        {
        }

        public virtual void PromComplete(String msg)
        {
        }


        #endregion

        #region --- Jtag Diagnostics ---
        /// <summary>
        /// Returns -1 by default.
        /// </summary>
        public virtual int ReadJTagErrors()
        {
            return -1;
        }

        public virtual void ClearJTagErrors()
        {
        }
        #endregion



        public virtual void MonitorDisable(bool disable)
        {
        }

        public virtual int FrameID { get; protected set; }

        public virtual int PortID { get; protected set; }

        public virtual void ReadAllPackets()
        {
        }

        public virtual void AppInit()
        {
            
        }

        public virtual int WriteImagePacket(Vista.HAL.DataIOPacket pkt)
        {
            return -1;
        }
    }
}
