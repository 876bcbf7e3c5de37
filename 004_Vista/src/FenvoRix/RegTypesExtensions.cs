namespace FenvoRix
{
    public static class RegTypesExtensions
    {
        /// <summary>
        /// The data list a register type's registers point into, as reported to clients when
        /// the registers of that type change. The eight register list types map to the members
        /// of DataTypes.RegisterListTypes (DDR registers hold play items); effect and
        /// transition duration registers report the effects, and background content registers a
        /// change (replacement) of the background contents.
        /// </summary>
        public static DataTypes GetDataType(this RegTypes type)
        {
            switch (type)
            {
                case RegTypes.Source: return DataTypes.Sources;
                case RegTypes.Treat: return DataTypes.Treatments;
                case RegTypes.Still: return DataTypes.Stills;
                case RegTypes.DDR: return DataTypes.PlayItems;
                case RegTypes.CmdKey: return DataTypes.CommandKeys;
                case RegTypes.FuncKey: return DataTypes.FunctionKeys;
                case RegTypes.Layout: return DataTypes.ConsoleLayouts;
                case RegTypes.Device: return DataTypes.Devices;
                case RegTypes.BackgroundContent: return DataTypes.BackgroundContentReplaced;
                case RegTypes.Effect:
                case RegTypes.TransDur:
                    return DataTypes.Effects;
                default:
                    return DataTypes.RegisterListTypes;
            }
        }
    }
}
