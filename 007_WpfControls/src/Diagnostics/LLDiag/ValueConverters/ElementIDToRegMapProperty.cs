/*
 * Turns an element ID into the value of one RegMap property. The element is found by ID in
 * DataManager.Global, its RegMap is found by the element's RegMap ID, and the property named by
 * the converter parameter is read by reflection; any miss returns null.
 */
using System.Windows.Data;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Reflection;

namespace WpfControls.Diagnostics.LLDiag.ValueConverters
{
    public class ElementIDToRegMapProperty : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;
            // A non-null value must be a Guid, or this cast throws.
            Guid elementID = (Guid)value;
            string propertyName = parameter.ToString();

            Element e = DataManager.Global.Elements.FirstOrDefault((element) => element.ID == elementID);
            if (e == null)
                return null;
            RegMap r = DataManager.Global.RegMaps.FirstOrDefault((rm) => rm.ID == e.RegMap);
            if (r == null)
                return null;
            PropertyInfo pi = typeof(RegMap).GetProperty(propertyName);
            if (pi == null)
                return null;
            return pi.GetValue(r, null);
        
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion works one way only.
            throw new NotImplementedException();
        }
    }
}
