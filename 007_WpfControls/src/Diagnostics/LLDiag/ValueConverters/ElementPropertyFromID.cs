/*
 * One-way binding converter that takes an element ID and returns one property of that element from
 * the global data set. The property is named by the converter parameter and read by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace WpfControls.Diagnostics.LLDiag.ValueConverters
{
    /// <summary>
    /// Looks up an element by its ID and returns the value of the property named by the converter parameter.
    /// </summary>
    public class ElementPropertyFromID : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null when the value or parameter is missing, when no element has the ID, or
            // when Element has no such property.
            if (value == null || parameter == null)
            {
                return null;
            }

            // The bound value must be a boxed Guid, or the cast throws.
            Guid elementID = (Guid)value;
            string propertyName = parameter.ToString();

            Element element = DataManager.Global.Elements.FirstOrDefault(e => e.ID == elementID);
            if (element == null)
            {
                return null;
            }

            // GetProperty matches only a public property, and the name must match exactly,
            // including case.
            PropertyInfo property = typeof(Element).GetProperty(propertyName);
            if (property == null)
            {
                return null;
            }

            return property.GetValue(element, null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
