using CDS.Extensions;
using CDS.IO;
using CDS.Serialization;
using System.Windows;
using Vista.Controls.Styles;
using Vista.Keyboard;
using Vista.Keyboard.Base;
using Vista.Licensing;
using Vista.RCP;
using Vista.TapePlayer.Core;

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
