using System;
using System.IO;
using Vista.Extensions;
using Vista.Runtime.Serialization;
using System.Windows;
using Vista.Licensing;

namespace Vista.Controls
{
    /// <summary>
    /// The static constructor sets both options objects before first use; User can never be
    /// replaced, while License can.
    /// </summary>
    public class GlobalSettings
    {
        static GlobalSettings()
        {
            License = new SpyderLicensedOptions();
            User = new UserOptions();
        }

        public static SpyderLicensedOptions License { get; set; }
        public static UserOptions User { get; }

        /// <summary>
        /// The folder of this user's own data, such as the window layouts: "Vista" under the
        /// user's application data folder.
        /// </summary>
        public static string UserDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Vista"); }
        }
    }
}
