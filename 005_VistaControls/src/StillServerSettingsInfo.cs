using System;

namespace Vista.Controls
{
    /// <summary>
    /// Asks the property panel to show the still server settings; it carries no data.
    /// </summary>
    [Serializable]
    public class StillServerSettingsInfo : InfoBase
    {
        public StillServerSettingsInfo() : base(String.Empty, -1)
        {
        }
    }
}
