using System.IO;

namespace Vista.Controls
{
    /// <summary>
    /// Where the program keeps its files for the user.
    /// </summary>
    public static class ApplicationInfoHelper
    {
        /// <summary>
        /// The user options file, UserOptions.xml in the user data folder (which is created if it
        /// is missing).
        /// </summary>
        public static string UserOptionsPath
        {
            get
            {
                Directory.CreateDirectory(GlobalSettings.UserDataFolder);
                return Path.Combine(GlobalSettings.UserDataFolder, "UserOptions.xml");
            }
        }
    }
}
