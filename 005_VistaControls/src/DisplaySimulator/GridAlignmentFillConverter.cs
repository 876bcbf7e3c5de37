/*
 * Picks the fill brush for a cell in a WPF multi-binding from a row, a column and a Rectangle
 * placed in a Grid. The blue brush is returned when the rectangle's grid row and column are both
 * no greater than the bound row and column, and the grey brush otherwise. Any exception is logged
 * as a warning and also yields the grey brush.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

using Vista.Diagnostics;

namespace Vista.Controls.DisplaySimulator
{
    public class GridAlignmentFillConverter : IMultiValueConverter
    {
        private SolidColorBrush UnhighlightedBrush = new SolidColorBrush(Color.FromRgb(0x70, 0x70, 0x70));
        private SolidColorBrush HighlightedBrush = new SolidColorBrush(Color.FromRgb(0x0A, 0xB3, 0xFF));

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Values must come in this order: row as int, column as int, then the Rectangle.
                // Fewer values, null, or any other type skips the comparison and falls through to
                // the grey brush.
                if (values != null && values.Length >= 3 && values[0] is int && values[1] is int && values[2] is Rectangle)
                {
                    int row = (int)values[0];
                    int column = (int)values[1];
                    Rectangle rect = (Rectangle)values[2];

                    int rectSouthWestColumn = (int)rect.GetValue(Grid.ColumnProperty);
                    int rectSouthWestRow = (int)rect.GetValue(Grid.RowProperty);

                    // Both conditions must hold. For a rectangle at row 2, column 1, a cell at row
                    // 3, column 4 is highlighted, but a cell at row 1, column 4 is not.
                    if (rectSouthWestColumn <= column && rectSouthWestRow <= row)
                    {
                        return HighlightedBrush;
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception converting button position to color: " + e.Message);
            }

            return UnhighlightedBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
