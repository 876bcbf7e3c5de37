/*
 * Multi-binding converter that turns a packet type ID into that type's name. It expects at least
 * two values: the packet type collection first and the Guid ID second.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

using WpfControls.Diagnostics.LLDiag;
using System.Linq;

namespace WpfControls.Diagnostics.LLDiag.ValueConverters
{
    /// <summary>
    /// Converts a packet ID into a human-readable packet name.
    /// </summary>
    public class PacketIDToNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IEnumerable<PacketType> packetTypes = values[0] as IEnumerable<PacketType>;
            // Returns "Unknown" when the first value is not a packet type collection, when the
            // second is not a Guid, or when no type has that ID.
            if (packetTypes == null || !(values[1] is Guid))
            {
                return "Unknown";
            }

            Guid packetId = (Guid)values[1];
            var packetType = packetTypes.FirstOrDefault(pkt => pkt.ID == packetId);

            if (packetType != null)
            {
                return packetType.Name;
            }

            return "Unknown";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
