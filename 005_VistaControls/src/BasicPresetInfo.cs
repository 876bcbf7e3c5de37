/*
 * Wraps a basic preset as an InfoBase entry that holds only its name and ID.
 */
using System;
using Vista.SystemManager;


namespace Vista.Controls
{
    [Serializable]
    public class BasicPresetInfo : InfoBase
    {
        public BasicPresetInfo(BasicPreset basicPreset) : base(basicPreset.Name, basicPreset.ID)
        {
        }
    }
}
