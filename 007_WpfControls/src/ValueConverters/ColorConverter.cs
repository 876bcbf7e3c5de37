/*
 * Converts between BindableColor, WPF Color and System.Drawing.Color in both binding directions by
 * copying the four ARGB channels. Any other source or target type yields
 * DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using FenvoRix.Bindable;

namespace WpfControls.ValueConverters
{
	public class ColorConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return this.convert(value, targetType);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return this.convert(value, targetType);
		}

		#endregion

		/// <summary>
		/// For example, a WPF Color with A=255, R=10, G=20, B=30 bound to a System.Drawing.Color
		/// target becomes FromArgb(255, 10, 20, 30), since FromArgb takes alpha first.
		/// </summary>
		private object convert(object value, Type targetType)
		{
			// Get the ARGB of the input, or bail out, we don't know what it is
			byte r, g, b, a;
			if (value is BindableColor)
			{
				BindableColor color = (BindableColor)value;
				r = color.R;
				g = color.G;
				b = color.B;
				a = color.A;
			}
			else if (value is System.Windows.Media.Color)
			{
				System.Windows.Media.Color color = (System.Windows.Media.Color)value;
				r = color.R;
				g = color.G;
				b = color.B;
				a = color.A;
			}
			else if (value is System.Drawing.Color)
			{
				System.Drawing.Color color = (System.Drawing.Color)value;
				r = color.R;
				g = color.G;
				b = color.B;
				a = color.A;
			}
			else
			{
				// UnsetValue tells the binding that no value was produced, so the binding falls
				// back to its fallback value.
				return DependencyProperty.UnsetValue;
			}

			// Convert to the resulting type.
			if (targetType == typeof(BindableColor))
				return new BindableColor(System.Windows.Media.Color.FromArgb(a, r, g, b));
			else if (targetType == typeof(System.Windows.Media.Color))
				return System.Windows.Media.Color.FromArgb(a, r, g, b);
			else if (targetType == typeof(System.Drawing.Color))
				return System.Drawing.Color.FromArgb(a, r, g, b);
			else
				return DependencyProperty.UnsetValue;
		}
	}
}
