using System.IO;

namespace Vista.Controls
{
    public static class ApplicationInfoHelper
    {
        /// <summary>The user options file in this user's own data folder.</summary>
        public static string UserOptionsPath
        {
            get { return Path.Combine(GlobalSettings.UserDataFolder, "UserOptions.xml"); }
        }
    }
}
