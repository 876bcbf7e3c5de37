/*
 * Caches how one numbered input is shown on a source monitor and tells the caller what changed.
 * Update stores the new values every time and returns whether anything in the cache changed.
 * redrawRequired is set only for changes other than the source size.
 */
using System;
using FenvoRix;
using System.Drawing;
using Vista.Extensions;

namespace Vista.SystemManager.Cricket.LE.SourceMonitor
{
    public class SourceMonitorInput
    {
        public int InputIndex { get; private set; }

        public String Name { get; set; }

        public Rectangle DestRect { get; set; }

        public Size SourceSize { get; set; }

        public bool DualLink { get; set; }

        public InputStereoMode StereoMode { get; set; }

        public AutoSyncMode AutoSync { get; set; }

        public SourceMonitorInput(int inputIndex)
        {
            InputIndex = inputIndex;
        }

        public bool Update(InputBase input, Rectangle destRect, out bool redrawRequired)
        {
            redrawRequired = false;

            // With no input or no config, nothing is stored and both results are false.
            if (input == null || input.InputConfig == null)
                return false;

            InputConfig ic = input.InputConfig;

            // The source size is the config's active width and height.
            return Update(ic.Name, ic.StereoMode, ic.IsDualLinkResolution(), new Size(ic.HActive, ic.VActive), ic.AutoSync, destRect, out redrawRequired);
        }

        public bool Update(string name, InputStereoMode stereoMode, bool dualLink, Size sourceSize, AutoSyncMode autoSync, Rectangle destRect, out bool redrawRequired)
        {
            redrawRequired = false;
            bool updateCache = false;

            // Example: if only the source size changes, from 1920x1080 to 1280x720, the result is
            // true and redrawRequired is false. A new name gives true for both.
            if (this.Name != name || this.DestRect != destRect || stereoMode != StereoMode || dualLink != DualLink || autoSync != AutoSync)
            {
                redrawRequired = true;
                updateCache = true;
            }
            else if (this.SourceSize != sourceSize)
            {
                updateCache = true;
            }

            this.Name = name;
            this.SourceSize = sourceSize;
            this.DestRect = destRect;
            this.StereoMode = stereoMode;
            this.DualLink = dualLink;
            this.AutoSync = autoSync;

            return updateCache;
        }
    }
}
