/*
 * Converts in both directions between brushes and colors. A SolidColorBrush yields its Color, a
 * Color or BindableColor yields a new SolidColorBrush, and anything else yields null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using FenvoRix.Bindable;

namespace WpfControls.ValueConverters
{
    public class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return convert(value, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return convert(value, targetType);
        }

        /// <summary>
        /// targetType is ignored, so the direction comes only from the input's type. A brush passed
        /// to ConvertBack still returns a Color.
        /// </summary>
        private object convert(object value, Type targetType)
        {
            if (value is SolidColorBrush)
                return ((SolidColorBrush)value).Color;
            if (value is Color)
                return new SolidColorBrush((Color)value);
            if (value is BindableColor)
                return new SolidColorBrush(((BindableColor)value).GetColor());
            return null;
        }
    }
}
