using Vista.Drawing;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vista.Controls.DisplaySimulator.ValueConverters
{
    /// <summary>
    /// Defines a value convert that converts the background width, height, and area of interest rectangle to a rect value that can be applied to the viewport.
    /// </summary>
    public class AoiToBrushViewPortConverter : IMultiValueConverter
    {
        /// <summary>
        /// Provides conversion between source and target parameters.
        /// </summary>
        /// <param name="values">The values to convert from.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is not null && values.Length >= 3 && values[0] is int width && values[1] is int height && values[2] is System.Drawing.Rectangle rect)
            {
                // The result is in relative units (0..1 of the background), as a brush viewport
                // with relative units expects. For example, a 1920x1080 background with an AOI at
                // (480, 270) gives X = 0.25 and Y = 0.25.
                Rect retVal = new Rect { X = rect.X / (double)width, Y = rect.Y / (double)height };
                // Width comes from Right minus X in relative terms, not Width / width. For the
                // same AOI with Right = 1440 this gives 0.75 - 0.25 = 0.5. A zero width or height
                // divides to infinity or NaN rather than throwing.
                retVal.Width = rect.Right / (double)width - retVal.X;
                retVal.Height = rect.Bottom / (double)height - retVal.Y;
                return retVal;
            } // end if
            // UnsetValue lets the binding fall back when any input is missing or mistyped.
            return DependencyProperty.UnsetValue;
        } // end method

        /// <summary>
        /// Provides conversion between source and target parameters.
        /// </summary>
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
