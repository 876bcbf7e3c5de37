/*
 * Simulates a playback machine in memory. Transport commands only reset and set status flags, and
 * the timecode moves only when Pulse is called, by a step that depends on those flags. Each
 * command that changes the play mode calls clearPlayState first, so only the flag it then sets
 * remains. The timecode is kept in _time behind timeLock, and GetTime and GetStatus return new
 * copies. Clips come from a fixed list of eight names that appears only at path "/", and only a
 * listed name can be loaded.
 */
using System;
using FenvoRix;

namespace Vista.Peripherals.MachineControl
{
    public class Virtual : Machine, IClipControl, IVirtualMachine
    {
        /// <summary>
        /// SHOECLOCK is the width of each speed band in Shuttle. FAST_RATE is the number of frames
        /// moved per Pulse during fast-forward and rewind.
        /// </summary>
        private const int SHOECLOCK = 32, FAST_RATE = 24;

        /// <summary>
        /// The getter returns the _time instance itself, not a copy, so a caller that edits the
        /// returned value changes the stored timecode directly. The setter ignores null and copies
        /// the value into _time under timeLock.
        /// </summary>
        private TimeCode time
        {
            get
            {
                lock (timeLock)
                {
                    return _time;
                }
            }
            set
            {
                if (value != null)
                {
                    lock (timeLock)
                    {
                        this._time.CopyFrom(value);
                    }
                }
            }
        }

        public override FieldRate FrameRate
        {
            get { return base.FrameRate; }
            set
            {
                base.FrameRate = value;
                // tcToBeSetLater and time are the same instance, so FPS is set on the stored
                // timecode, and the assignment passes _time to its own CopyFrom.
                TimeCode tcToBeSetLater = time;
                time.FPS = value;
                time = tcToBeSetLater;
            }
        }

        protected string[] clips = {
                                     "Clip1",
                                     "Clip2",
                                     "Clip3",
                                     "Clip4",
                                     "Clip5",
                                     "Clip6",
                                     "Clip7",
                                     "Clip8"
                                 };
        protected string loadedClip;

        protected object timeLock = new object();        
        private TimeCode _time = new TimeCode();
        protected double advanceMultiplier;
        protected MachineStatus status;
        protected bool playReverse;

        public Virtual()
            : base(null)
        {
            loadedClip = String.Empty;
            time = new TimeCode();
            status = new MachineStatus();
            status.Stopped = true;
            lastTimecode = new TimeCode();
            lastStatus = new MachineStatus();
        }

        public override bool Eject()
        {
            status.TapeOut = true;
            return true;
        }

        public override bool CueTo(TimeCode CuePoint)
        {
            if(CuePoint != null)
            {
                // Only hours, minutes, seconds and frames come from CuePoint, and the stored FPS
                // is kept. A null cue point changes nothing and returns false.
                TimeCode cueTime = time;
                cueTime.Hours = CuePoint.Hours;
                cueTime.Minutes = CuePoint.Minutes;
                cueTime.Seconds = CuePoint.Seconds;
                cueTime.Frames = CuePoint.Frames;
                time = cueTime;
                clearPlayState();
                status.Still = true;
                status.Cued = true;
                return true;
            }
            return false;
        }

        public override bool Still()
        {
            clearPlayState();
            status.Still = true;
            return true;
        }

        public override bool Shuttle(int Multiplier)
        {
            if (Multiplier < -255 || Multiplier > 255)
                throw new ArgumentOutOfRangeException("Multiplier", Multiplier,
                    "Shuttle value must be between -255 and 255");

            if (Multiplier < 0)
            {
                playReverse = true;
                // ~m + 1 equals -m, so -1 becomes 1 and -255 becomes 255, the plain magnitude.
                Multiplier = ~Multiplier + 1;
            }
            else
                playReverse = false;

            // Integer division puts magnitudes into bands of 32, each ten times faster than the
            // one before: 0-31 gives 0.01, 32-63 gives 0.1, 64-95 gives 1, 96-127 gives 10, and
            // 255 gives 10^5. Pulse rounds up, so every nonzero band below 64 still moves one
            // frame per pulse.
            advanceMultiplier = Math.Pow(10, (Multiplier / SHOECLOCK) - 2);
            
            clearPlayState();
            // A speed of zero leaves the machine cued and still instead of playing.
            if (Multiplier == 0)
            {
                status.Cued = true;
                status.Still = true;
            }
            else
                status.Playing = true;
            return true;
        }

        public override bool Stop()
        {
            clearPlayState();
            status.Stopped = true;
            return true;
        }

        public override bool Play()
        {
            // Play sets the speed to exactly one frame per pulse.
            advanceMultiplier = 1;
            clearPlayState();
            status.Playing = true;
            return true;
        }

        public override bool FastForward()
        {
            clearPlayState();
            status.FastForwarding = true;
            return true;
        }

        public override bool Rewind()
        {
            clearPlayState();
            status.Rewinding = true;
            return true;
        }

        public override TimeCode GetTime()
        {
            // Stores a copy in lastTimecode and returns a second new copy, so callers cannot
            // change the internal time. GetStatus does the same with the status.
            lastTimecode.CopyFrom(time);
            return new TimeCode(time);
        }

        public override MachineStatus GetStatus()
        {
            lastStatus.CopyFrom(status);
            return new MachineStatus(status);
        }

        public void Pulse()
        {
            // Playing moves by the speed rounded up, backward when playReverse is set.
            // Fast-forward and rewind move by FAST_RATE frames. Still, cued and stopped leave the
            // frame unchanged. With advanceMultiplier at 0.1, each pulse adds 1 frame.
            TimeCode ftc = time;
            if (status.Playing)
            {
                if (playReverse)
                    ftc.Frames -= (int)Math.Ceiling(advanceMultiplier);
                else
                    ftc.Frames += (int)Math.Ceiling(advanceMultiplier);
            }
            else if (status.FastForwarding)
                ftc.Frames += FAST_RATE;
            else if (status.Rewinding)
                ftc.Frames -= FAST_RATE;
            time = ftc;
        }

        private void clearPlayState()
        {
            // Clears all six mode flags and leaves TapeOut as it is.
            status.Still = false;
            status.Cued = false;
            status.FastForwarding = false;
            status.Playing = false;
            status.Stopped = false;
            status.Rewinding = false;
        }

        #region IVirtualMachine Members

        public string GetLoadedClip()
        {
            // Returns the first listed clip that matches loadedClip, or an empty string when none
            // matches, for example before any LoadClip call.
            foreach(string clip in GetClips("/"))
            {
                if(ClipIsLoaded(clip))
                    return clip;
            }
            return String.Empty;
        }

        public bool ClipExists(string ClipName)
        {
            foreach(string clip in GetClips("/"))
            {
                // The comparison is exact and case-sensitive.
                if(clip == ClipName)
                    return true;
            }
            return false;
        }

        public bool ClipIsLoaded(string ClipName)
        {
            if(ClipName == loadedClip)
                return true;
            return false;
        }

        #endregion

        #region IClipControl Members

        public string[] GetDirectories(string Path)
        {
            return new string[] { };
        }

        public string[] GetClips(string Path)
        {
            // Any path other than "/" has no clips, and GetDirectories lists nothing for any path.
            if (Path == "/")
                return clips;
            return new string[] { };
        }

        public bool LoadClip(string ClipName)
        {
            // A name not in the list is rejected, and the loaded clip stays as it was.
            if (ClipExists(ClipName))
            {
                loadedClip = ClipName;
                return true;
            }
            return false;
        }

        #endregion
    }
}
