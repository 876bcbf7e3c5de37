/*
 * Describes one playable clip segment: its source, name, preroll and rollout frame counts, owning
 * machines and an in/out time code pair. Setting the in time, out time, duration or FPS re-stamps
 * both time codes with the item's field rate through updateFieldRate, so the two time codes always
 * share one rate. Copying goes through CopyFrom, which the copy constructor and Clone both use.
 * Equality compares the identifying and timing fields one by one.
 */
using System;

namespace FenvoRix
{
    [Serializable]
    public class PlayItem : ICloneable
    {
        public int ID = -1;
        /// <summary>
        /// Bit mask of machines, one bit per machine index. GetMasterMachineID reads only bits 0 to
        /// 7.
        /// </summary>
        public ushort MachineFlags = 0;
        /// <summary>
        /// IP of the default source for the play item.
        /// </summary>
        public string DefaultSource = string.Empty;
        /// <summary>
        /// Name of the play item.
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// Number of frames to preroll the source prior to play item use.
        /// </summary>
        public int PrerollFrames = 60;
        /// <summary>
        /// Number of frames to allow on layer 0 after this play item transitions
        /// </summary>
        public int RolloutFrames = 60;
        /// <summary>
        /// Clip length, not meaningful.
        /// </summary>
        protected ulong duration = 900;
        protected FieldRate fieldRate = FieldRate.NTSC;

        public string ClipName = string.Empty;
        public string Thumbnail = string.Empty;

        // these must be serialized because they define an entire video segment.
        protected TimeCode inTime = new TimeCode(0, 1, 0, 0);
        protected TimeCode outTime = new TimeCode(0, 1, 30, 0);

        public PlayItem()
        {
        }

        public TimeCode InTime
        {
            get { return inTime; }
            set
            {
                inTime = value;
                updateFieldRate();
            }
        }

        public TimeCode OutTime
        {
            get { return outTime; }
            set
            {
                outTime = value;
                updateFieldRate();
            }
        }

        public FieldRate FPS
        {
            get { return fieldRate; }
            set
            {
                fieldRate = value;
                updateFieldRate();
            }
        }

        public PlayItem(string Name)
        { this.Name = Name; }

        public PlayItem(PlayItem copyFrom)
        {
            CopyFrom(copyFrom);
        }

        /// <summary>
        /// The setter moves the out point so that out = in + value, leaving the in point fixed. The
        /// getter re-applies the field rate before subtracting, so both operands carry the same
        /// FPS.
        /// </summary>
        public TimeCode Duration
        {
            set
            {
                outTime = inTime + value;
                updateFieldRate();
            }
            get
            {
                updateFieldRate();
                return outTime - inTime;
            }
        }

        public override string ToString()
        {
            // A null Name yields an empty string rather than null.
            return Name == null ? string.Empty : Name;
        }

        public override bool Equals(object obj)
        {
            PlayItem pi = obj as PlayItem;
            if (pi == null)
                return false;
            if (ID != pi.ID) return false;
            if (DefaultSource != pi.DefaultSource) return false;
            if (ClipName != pi.ClipName) return false;
            if (FPS != pi.FPS) return false;
            // Time codes are compared with Equals rather than ==, so two items holding distinct
            // but equal TimeCode objects still match.
            if (!InTime.Equals(pi.InTime)) return false;
            if (MachineFlags != pi.MachineFlags) return false;
            if (Name != pi.Name) return false;
            if (!OutTime.Equals(pi.OutTime)) return false;
            if (PrerollFrames != pi.PrerollFrames) return false;
            if (RolloutFrames != pi.RolloutFrames) return false;
            if (Thumbnail != pi.Thumbnail) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region ICloneable Members

        public object Clone()
        {
            return new PlayItem(this);
        }

        #endregion

        public void CopyFrom(PlayItem origonal)
        {
            if (origonal == null)
                return;
            this.ID = origonal.ID;
            this.DefaultSource = origonal.DefaultSource;
            this.ClipName = origonal.ClipName;
            // FPS is assigned before the time codes are copied, so its setter first stamps the
            // rate onto this item's existing TimeCode objects. The in and out values are then
            // copied into those same objects; the references are not replaced.
            this.FPS = origonal.FPS;
            this.InTime.CopyFrom(origonal.InTime);
            this.MachineFlags = origonal.MachineFlags;
            this.Name = origonal.Name;
            this.OutTime.CopyFrom(origonal.OutTime);
            this.PrerollFrames = origonal.PrerollFrames;
            this.RolloutFrames = origonal.RolloutFrames;
            this.Thumbnail = origonal.Thumbnail;
        }

        /// <summary>
        /// Returns the master machine ID, or -1 if there are no machines in the flags field.
        /// </summary>
        public int GetMasterMachineID()
        {
            // Loop up to 8 machines, looking for masks
            for (int i = 0; i < 8; i++)
            {
                // The lowest set bit wins. For example, MachineFlags 0x0C has bits 2 and 3 set and
                // returns 2, and 0 returns -1.
                if ((MachineFlags & (1 << i)) > 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Pushes fieldRate into both time codes, skipping either one that is null. Every setter
        /// that touches timing calls this last.
        /// </summary>
        protected void updateFieldRate()
        {
            if (inTime != null)
                inTime.FPS = fieldRate;
            if (outTime != null)
                outTime.FPS = fieldRate;
        }
    }
}
