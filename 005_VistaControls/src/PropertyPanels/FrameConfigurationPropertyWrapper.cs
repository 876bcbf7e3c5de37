/*
 * Exposes the legacy API flag of a system configuration as a bindable property grouped under
 * "API", reading and writing straight through to the wrapped config, which must not be null.
 */
using System;
using System.ComponentModel;
using FenvoRix;

namespace Vista.Controls.PropertyPanels
{
    public class FrameConfigurationPropertyWrapper
    {
        private SystemConfigFile _config;

        [Category("API")]
        public bool UseLegacyApi
        {
            get => _config.UseLegacyApi;
            set => _config.UseLegacyApi = value;
        }

        public FrameConfigurationPropertyWrapper(SystemConfigFile config)
        {
            this._config = config ?? throw new ArgumentNullException(nameof(config));
        }
    }
}
