using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;

namespace WpfControls.ValueConverters
{
	/// <summary>
	/// Converts attributes to strings. The ConverterParameter names the
	/// attribute without its "Attribute" suffix, so these sorts of strings
	/// can be used: "Category", "Description", etc...
	/// For enum values the attributes of the enum field are inspected,
	/// otherwise the attributes of the value's type.
	/// </summary>
	public class AttributeValueToTextConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value or null parameter gives an empty string.
			if (parameter == null || value == null)
				return string.Empty;

			// For example, parameter "Description" matches DescriptionAttribute by type name only.
			// The match ignores case and namespace.
			string typeName = parameter.ToString() + "Attribute";
			Type t = value.GetType();
			
			object attribValue = null;
			
			if (t.IsEnum)
			{
				// Enum attributes sit on the named field, not the enum type, so the field is
				// looked up by the value's name.
				FieldInfo f = t.GetField(value.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField);
				if (f != null)
				foreach (Attribute a in f.GetCustomAttributes(false))
				{
					string atype = a.GetType().Name;
					if (string.Compare(atype, typeName, true) == 0)
					{
						attribValue = this.getText(a);
						break;
					}
				}
			}
			else
			{
				// Here TypeDescriptor supplies the instance's attributes, and the match is
				// returned through getText.
				AttributeCollection attrs = TypeDescriptor.GetAttributes(value);
				if (attrs != null)
				{
					{
						foreach (var a in attrs)
						{
							string atype = a.GetType().Name;

							if (string.Compare(atype, typeName, true) == 0)
							{
								attribValue = this.getText((Attribute)a);
								break;
							}
						}
					}
				}
			}
			if (attribValue == null)
				return string.Empty;
			return attribValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion

		/// <summary>
		/// Unwraps Description and Category to their text. Any other attribute falls back to
		/// ToString.
		/// </summary>
		private string getText(Attribute attrib)
		{
			if (attrib is DescriptionAttribute)
			{
				return ((DescriptionAttribute)attrib).Description;
			}
			else if (attrib is CategoryAttribute)
			{
				return ((CategoryAttribute)attrib).Category;
			}
			else
			{
				return attrib.ToString();
			}
		}
	}
}
