using System;
using System.IO;

namespace FenvoRix {
    /// <summary>
    /// Describes the content of the AppStartRedirect file
    /// </summary>
    public class AppStartRedirectFile : SettingsFile {

        #region Properties

        /// <summary>
        /// Path recorded in the redirect file, set by SetServerPathString to a prefixed version
        /// folder name.
        /// </summary>
        public string ServerPath { get; set; }

        /// <summary>
        /// Whether the path is relative to new startup directory
        /// </summary>
        public bool PathIsRelative { get; set; }

        /// <summary>
        /// Defines the file name to save this object in by default.
        /// </summary>
        public override string DefaultFileName {
            get {
                return DefaultFile;
            }
        }

        public static string DefaultFile {
            get {
                // The file sits one directory above the folder holding this assembly; a location
                // with no backslash makes Substring throw.
                string location = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string spyderAppStart = location.Substring(0, location.LastIndexOf("\\"));
                return Path.Combine(spyderAppStart, "AppstartRedirect.xml");
            }
        }

        #endregion

        public void SetServerPathString(EnvironmentType type) {
            int version, major, minor;
            VersionPathUtility.GetLocalVersion(out version, out major, out minor);
            string pathPrefix = type == EnvironmentType.CricketURS ? "URS" : "Spyder";
            // The result reads as prefix plus a dotted version, for example "URS 4.1.2", and
            // PathIsRelative marks it as relative.
            ServerPath = string.Format("{0} {1}.{2}.{3}", pathPrefix, version, major, minor);
            PathIsRelative = true;
        }
    }
}
