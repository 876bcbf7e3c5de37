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
    }
}
