/*
 * Reads this assembly's named image resources through one lazily created ResourceManager, and each
 * property passes its own name as the key to getBitmap. A missing resource, or one that is not a
 * Bitmap, yields a new blank 16 x 16 bitmap instead of null, so callers need no null check.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Vista.Controls.Properties
{
    /// <summary>
    /// The images of this library, read from Properties/Resources.resx. An image that the file
    /// does not hold comes back as a blank 16 x 16 placeholder.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first use; the base name must match the embedded resource's full name
                // for any lookup to succeed.
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Vista.Controls.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        /// <summary>
        /// Left null, the ResourceManager looks up resources for the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        private static Bitmap getBitmap(string name)
        {
            // The fallback is a fresh bitmap on every call, so a missing image's property never
            // returns the same object twice.
            return ResourceManager.GetObject(name, Culture) as Bitmap ?? new Bitmap(16, 16);
        }

        internal static Bitmap accordiancollapse
        {
            // Each property's string must equal the resource key exactly; a misspelt key quietly
            // gives the blank placeholder.
            get { return getBitmap("accordiancollapse"); }
        }

        internal static Bitmap accordianexpand
        {
            get { return getBitmap("accordianexpand"); }
        }

        internal static Bitmap error
        {
            get { return getBitmap("error"); }
        }

        internal static Bitmap ChainLinkLocked
        {
            get { return getBitmap("ChainLinkLocked"); }
        }

        internal static Bitmap ChainLinkUnlocked
        {
            get { return getBitmap("ChainLinkUnlocked"); }
        }

        internal static Bitmap Shield_Blule
        {
            get { return getBitmap("Shield_Blule"); }
        }

        internal static Bitmap Shield_Green
        {
            get { return getBitmap("Shield_Green"); }
        }

        internal static Bitmap Shield_Red
        {
            get { return getBitmap("Shield_Red"); }
        }

        internal static Bitmap Shield_Yellow
        {
            get { return getBitmap("Shield_Yellow"); }
        }

        internal static Bitmap ToggleSwitchOff
        {
            get { return getBitmap("ToggleSwitchOff"); }
        }

        internal static Bitmap ToggleSwitchOn
        {
            get { return getBitmap("ToggleSwitchOn"); }
        }

        internal static Bitmap accept_16x16
        {
            get { return getBitmap("accept_16x16"); }
        }

        internal static Bitmap discard
        {
            get { return getBitmap("discard"); }
        }

        internal static Bitmap warning2
        {
            get { return getBitmap("warning2"); }
        }
    }
}
