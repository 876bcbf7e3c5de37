using FenvoRix;
using Vista.SystemManager.Net;

namespace Vista.Controls.EdidManager.X20
{
    /// <summary>
    /// State of the X20 EDID wizard, declared as a resource of its page so that markup and code
    /// share one instance: the client, the chosen operation and the EDID block being worked on.
    /// </summary>
    public class EdidWizardState
    {
        private FactoryEdidFormat factoryFormat = FactoryEdidFormat.Digital;

        public SystemMgrClient Client { get; set; }

        public EdidOperation Operation { get; set; }

        public EdidData LoadedEdid { get; set; }

        /// <summary>Replaces the loaded block with the X20 factory block of the given format.</summary>
        public void LoadFromFactory(FactoryEdidFormat format)
        {
            factoryFormat = format;
            LoadedEdid = format == FactoryEdidFormat.Analog
                ? CricketEdidData.FactoryAnalogDefault
                : CricketEdidData.FactoryDigitalDefault;
        }

        /// <summary>
        /// Rebuilds the loaded block for the custom format page: a fresh factory block of the
        /// format chosen last (digital when none was chosen), for the user to shape from there.
        /// </summary>
        public void UpdateLoadedEdidFromUserFormat()
        {
            LoadFromFactory(factoryFormat);
        }
    }
}
