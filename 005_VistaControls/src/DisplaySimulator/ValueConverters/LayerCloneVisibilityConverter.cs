using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenvoRix;
using Vista.Extensions;

namespace Vista.Controls.DisplaySimulator.ValueConverters
{
    /// <summary>Defines a converter that converts CloneMode to Visibility.</summary>
    public class LayerCloneVisibilityConverter : IMultiValueConverter

    {
        /// <summary>Provides conversion between source and target parameters.</summary>
        /// <param name="values">The values to convert from.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Three bindings are expected in order: clone mode, per-pixel-space visibility flags,
            // and the pixel space ID. Fewer than three values always yields Collapsed.
            if (values is not null && values.Length > 2)
            {
                object val = values[0];
                if (val is CloneMode cloneMode && cloneMode != CloneMode.Off)
                {
                    int[] cloneVisibility = values[1] as int[];
                    if (cloneVisibility is not null)
                    {
                        string strPixelSpaceID = values[2]?.ToString();
                        // The pixel space ID arrives as any object and is parsed from its string
                        // form, so both an int and a numeric string work. An ID outside the flag
                        // array collapses the layer instead of throwing.
                        if (int.TryParse(strPixelSpaceID, out int pixelSpaceID) && cloneVisibility.WithinCount(pixelSpaceID))
                        {
                            // Any nonzero flag counts as visible, not only 1.
                            return cloneVisibility[pixelSpaceID] != 0 ? Visibility.Visible : Visibility.Collapsed;
                        } // end if
                    } // end if
                } // end if
            } // end if
            // Every unmatched case falls through to Collapsed, including CloneMode.Off, a null
            // flag array and an unparsable ID.
            return Visibility.Collapsed;
        } // end method

        /// <summary>Provides conversion between source and target parameters.</summary>
        /// <param name="value">The value to convert from.</param>
        /// <param name="targetTypes">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        } // end method
    } // end class
} // end namespace
