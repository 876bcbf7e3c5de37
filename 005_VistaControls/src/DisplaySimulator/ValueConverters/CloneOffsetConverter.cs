using Vista.Extensions;
using System;
using System.Windows;
using System.Windows.Data;

namespace Vista.Controls.DisplaySimulator.ValueConverters
{
    /// <summary>Defines a converter that converts the clone mode + the recommended layer clone offset to a thickness</summary>
    public class CloneOffsetConverter : IMultiValueConverter
    {
        /// <summary>Provides conversion between source and target parameters.</summary>
        /// <param name="values">The values to convert from.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values are expected in order: clone mode, per-pixel-space offsets, and the pixel
            // space ID. Fewer values, or the wrong types, give UnsetValue.
            if (values is not null && values.Length > 2 && values[0] is FenvoRix.CloneMode cloneMode && values[1] is int[] cloneOffsets)
            {
                int offset = 0;
                string strPixelSpaceID = values[2]?.ToString();
                // When there is no clone, an unparsable ID or an ID outside the offset array, the
                // result is zero offset rather than failure.
                if (cloneMode != FenvoRix.CloneMode.Off && int.TryParse(strPixelSpaceID, out int pixelSpaceID) && cloneOffsets.WithinCount(pixelSpaceID))
                {
                    offset = cloneOffsets[pixelSpaceID];
                } // end if
                // The offset shifts only the left edge. For example, offsets {0, 640} with pixel
                // space 1 give a left margin of 640.
                return new Thickness(offset, 0, 0, 0);
            }
            else
            {
                return DependencyProperty.UnsetValue;
            } // end if..else
        } // end method

        /// <summary>Provides conversion between source and target parameters.</summary>
        /// <param name="value">The value to convert from.</param>
        /// <param name="targetTypes">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        } // end method
    } // end class
} // end namespace
