using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Vista.Controls.DisplaySimulator.ValueConverters
{
    /// <summary>
    /// Defines a value converter that converts the background color + the layer border luma offset to the border.
    /// </summary>
    public class BorderLumaOffsetToColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Provides conversion between source and target parameters.
        /// </summary>
        /// <param name="values">The values to convert from.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values is null || values.Length < 2 || values[0] is not Color backgroundColor || values[1] is not int lumaOffset)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            else
            {
                Color borderColor;
                // A zero offset leaves the background color unchanged, so the border blends in.
                if (lumaOffset == 0)
                {
                    borderColor = backgroundColor;
                }
                else
                {
                    // The parameter selects the edge. Null, empty or a non-string parameter means
                    // "left". "left" and "top" lighten, and any other value darkens, which gives a
                    // bevel look.
                    string strMode = (parameter == null) ? string.Empty : parameter as string;
                    if (string.IsNullOrEmpty(strMode)) strMode = "left"; else strMode = strMode.ToLower();
                    if (strMode == "left" || strMode == "top")
                    {
                        // This blends toward white by the offset fraction. With offset 51 (0.2)
                        // and R = 100, the result is 100 * 0.8 + 51 = 131. The two-step scaling
                        // just converts back to the 0..255 range.
                        float fOffset = lumaOffset / 255F;
                        float offset = 255F * fOffset;
                        float invBrightness = 1F - fOffset;
                        int brushR = (int)((backgroundColor.R * invBrightness) + offset);
                        int brushG = (int)((backgroundColor.G * invBrightness) + offset);
                        int brushB = (int)((backgroundColor.B * invBrightness) + offset);
                        // A negative or greater-than-255 offset can push channels out of range, so
                        // they are clamped before the byte cast.
                        if (brushR < 0) brushR = 0; if (brushR > 255) brushR = 255;
                        if (brushG < 0) brushG = 0; if (brushG > 255) brushG = 255;
                        if (brushB < 0) brushB = 0; if (brushB > 255) brushB = 255;
                        borderColor = Color.FromRgb((byte)brushR, (byte)brushG, (byte)brushB);
                    }
                    else
                    {
                        // This scales toward black. With offset 51 and R = 100, the result is 80.
                        // Alpha is not kept: FromRgb makes the border fully opaque.
                        float invBrightness = 1F - (lumaOffset / 255F);
                        int brushR = (int)(backgroundColor.R * invBrightness);
                        int brushG = (int)(backgroundColor.G * invBrightness);
                        int brushB = (int)(backgroundColor.B * invBrightness);
                        if (brushR < 0) brushR = 0; if (brushR > 255) brushR = 255;
                        if (brushG < 0) brushG = 0; if (brushG > 255) brushG = 255;
                        if (brushB < 0) brushB = 0; if (brushB > 255) brushB = 255;
                        borderColor = Color.FromRgb((byte)brushR, (byte)brushG, (byte)brushB);
                    } // end if..else
                } // end if..else

                // The same converter serves both Color and Brush targets. Any target type other
                // than Color gets a SolidColorBrush.
                if (targetType == typeof(Color))
                {
                    return borderColor;
                }
                else
                {
                    return new SolidColorBrush(borderColor);
                }
            } // end if..else
        } // end method

        /// <summary>
        /// Provides conversion between source and target parameters.
        /// </summary>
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
