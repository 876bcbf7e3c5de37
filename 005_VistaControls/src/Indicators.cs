/*
 * Loads a fixed set of indicator images from PNG resources embedded in this assembly and shares
 * them as static fields. The static constructor loads all of them before any field can be read, so
 * every user gets the same Image instances. A missing resource makes the constructor throw, and
 * the .NET runtime then reports a TypeInitializationException on every later use of the class.
 */
using System.Drawing;
using System.Reflection;

namespace Vista.Controls
{
    public class Indicators
    {
        /// <summary>
        /// Each field is assigned in the static constructor from the resource of a similar name,
        /// for example TALLY_YELLOW from tallyYellow.png.
        /// </summary>
        public static readonly Image TALLY_YELLOW;
        public static readonly Image TALLY_RED;
        /// <summary>
        /// Declared here but loaded near the end of the constructor; the order doesn't matter,
        /// because all assignments finish before the class is usable.
        /// </summary>
        public static readonly Image SOURCE_BACKUP;
        public static readonly Image KEY;
        public static readonly Image WRENCH;
        public static readonly Image RELATIVE;
        public static readonly Image MULTIRELATIVE;
        public static readonly Image ABSOLUTE;
        public static readonly Image MULTIABSOLUTE;
        /// <summary>
        /// The four media images come from mediastop, mediastopblue, mediaplay and mediacue.
        /// </summary>
        public static readonly Image MEDIA_STOP, MEDIA_STOP_BLUE, MEDIA_PLAY, MEDIA_CUE;
        public static readonly Image OPMON_OVERLAY;
        public static readonly Image PHOTO;
        public static readonly Image CHECK;
        public static readonly Image ERROR;
        public static readonly Image ABOUT;
        public static readonly Image CLOCK;
        /// <summary>
        /// Loaded from cube_yellow.png.
        /// </summary>
        public static readonly Image FUNCTION_KEY;
        /// <summary>
        /// Loaded from view.png.
        /// </summary>
        public static readonly Image AUTOSYNC;
        /// <summary>
        /// Loaded from checks.png.
        /// </summary>
        public static readonly Image DUAL_LINK;
        public static readonly Image HDCP_Enabled;
        public static readonly Image HDCP_Disabled;
        public static readonly Image Locked;
        public static readonly Image Locked_Dark;

        /// <summary>
        /// The resource streams are left open, because a GDI+ image created from a stream needs
        /// that stream for as long as the image lives.
        /// </summary>
        static Indicators()
        {
            // Resource names follow the embedded-resource pattern of default namespace, folder and
            // file name.
            var assembly = Assembly.GetExecutingAssembly();

            TALLY_YELLOW = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.tallyYellow.png"));
            TALLY_RED = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.tallyRed.png"));
            KEY = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.key.png"));
            WRENCH = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.wrench.png"));
            RELATIVE = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.relative.png"));
            MULTIRELATIVE = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.multirelative.png"));
            ABSOLUTE = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.absolute.png"));
            MULTIABSOLUTE = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.multiabsolute.png"));
            MEDIA_STOP = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.mediastop.png"));
            MEDIA_STOP_BLUE = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.mediastopblue.png"));
            MEDIA_PLAY = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.mediaplay.png"));
            MEDIA_CUE = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.mediacue.png"));
            OPMON_OVERLAY = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.opmon_overlay.png"));
            PHOTO = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.photo.png"));
            CHECK = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.check.png"));
            ERROR = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.error.png"));
            ABOUT = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.about.png"));
            CLOCK = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.clock.png"));
            FUNCTION_KEY = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.cube_yellow.png"));
            AUTOSYNC = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.view.png"));
            DUAL_LINK = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.checks.png"));
            HDCP_Enabled = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.HDCP_Enabled.png"));
            HDCP_Disabled = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.HDCP_Disabled.png"));
            SOURCE_BACKUP = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.sourceBackup.png"));
            Locked = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.locked.png"));
            Locked_Dark = Image.FromStream(assembly.GetManifestResourceStream("Vista.Controls.Images.locked_dark.png"));
        }
    }
}
