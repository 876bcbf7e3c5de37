using System;
using Vista.Controls.PropertyPanels;

namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    /// <summary>
    /// Property panel display of the parallel configuration dialog: a pixel space shows the pixel
    /// space panel; the template and hardware assignment pages show the VI partition panel of the
    /// whole configuration.
    /// </summary>
    public class ConfigPanelBase : PropertyPanelDisplay
    {
        protected override PropertyPanelBase getPropertyPanel(InfoBase infoBase)
        {
            if (IsStarted == false || infoBase == null) return null;

            if (infoBase is PixelSpaceInfo)
                return cachedOrNew(() => new PixelSpacePanel(), typeof(PixelSpaceInfo));
            if (infoBase is TemplateInfo || infoBase is HardwareAssignmentInfo)
                return cachedOrNew(() => new VIPartitionPanel(), typeof(TemplateInfo), typeof(HardwareAssignmentInfo));
            return null;
        }

        private PropertyPanelBase cachedOrNew(Func<PropertyPanelBase> create, params Type[] lookupTypes)
        {
            string idLookup = lookupTypes[0].ToString();
            if (propertyPanels.ContainsKey(idLookup))
                return propertyPanels[idLookup];
            return initializeAndAddPanelToCache(create(), lookupTypes);
        }
    }
}
