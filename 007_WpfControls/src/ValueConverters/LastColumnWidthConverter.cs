/*
 * Multi-binding converter that gives the width left over for a ListView's last GridView column. It
 * uses the first value that is a ListView, and returns null if there is none or if its view is not
 * a GridView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfControls.ValueConverters
{
    public class LastColumnWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ListView list = null;
            foreach ( object value in values )
            {
                list = value as ListView;
                if ( list != null )
                    break;
            }
            if ( list == null )
            {
                return null;
            }

            GridView view = list.View as GridView;
            if ( view == null )
            {
                return null;
            }

            double totalColumnWidth = 0;
            // Sums every column except the last. For a list 300 wide with columns of 100 and 80,
            // the last column gets 120.
            for ( int index = 0; index < view.Columns.Count - 1; index++ )
            {
                totalColumnWidth += view.Columns[index].Width;
            }

            return list.ActualWidth - totalColumnWidth;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
