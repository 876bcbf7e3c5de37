 /*
  * Lays out children on a grid of Rows by Columns equal cells, placing each child by the
  * RegisterID of its IRegister data context, or by its child index when it has none. Measure
  * divides the available space evenly between cells and reports the largest child size times the
  * grid dimensions. Arrange records the cell size that GetRegisterID later uses to map a point
  * back to an ID.
  */
 using System;
using System.Windows;
using System.Windows.Controls;
using FenvoRix;

namespace Vista.Controls.Grids3.RegisterLists
{
    public class RegisterListPanel : Panel
    {

        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(int), typeof(RegisterListPanel), new FrameworkPropertyMetadata(100));

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(RegisterListPanel), new FrameworkPropertyMetadata(1));

        public int Rows
        {
            get => (int)GetValue(RowsProperty);
            set => SetValue(RowsProperty, value);
        }

        public int Columns
        {
            get => (int)GetValue(ColumnsProperty);
            set => SetValue(ColumnsProperty, value);
        }

        public int GetRegisterID(Point location)
        {
            // Uses cell sizes from the last arrange pass; with 4 columns and 50 by 20 cells, the
            // point (120, 30) gives column 2, row 1 and ID 6.
            var x = (int)(location.X / itemWidth);
            var y = (int)(location.Y / itemHeight);
            var result = (y * Columns + x);

            return result;
        }

        double itemWidth;
        double itemHeight;
        Size measuredPanelSize;

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Children == null || Children.Count == 0)
                return finalSize;

            itemWidth = finalSize.Width / Columns;
            itemHeight = finalSize.Height / Rows;

            foreach (UIElement child in Children)
            {
                int regID;

                if (child is FrameworkElement f && f.DataContext is IRegister)
                    regID = ((IRegister)(f.DataContext)).RegisterID;
                else
                    regID = Children.IndexOf(child);

                // Negative IDs fall into the first cell.
                if(regID < 0)
                    regID = 0;

                // Placement is row by row: with 4 columns, ID 9 lands in column 1, row 2, at
                // (itemWidth, 2 * itemHeight).
                var col = regID == 0 ? 0 : regID % Columns;
                var row = regID == 0 ? 0 : regID / Columns;

                double x = itemWidth * col;
                 
                double y = itemHeight * row;

                child.Arrange(new Rect(x, y, itemWidth, itemHeight));
            }

            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Infinite space stays infinite so children measure to their content; otherwise each
            // child gets one cell's share.
            var childConstraint = new Size(
                double.IsInfinity(availableSize.Width) ? availableSize.Width : availableSize.Width / Columns,
                double.IsInfinity(availableSize.Height) ? availableSize.Height : availableSize.Height / Rows);

            double maxHeight = 0;
            double maxWidth = 0;

            foreach (UIElement child in Children)
            {
                child.Measure(childConstraint);
                if (child.DesiredSize.Height > maxHeight)
                    maxHeight = child.DesiredSize.Height;
                if (child.DesiredSize.Width > maxWidth)
                    maxWidth = child.DesiredSize.Width;
            }

            // Reports a grid of the largest child size, so one tall child makes every row that
            // tall in the desired size.
            var result = new Size(Columns * maxWidth, Rows * maxHeight);
            this.measuredPanelSize = result;

            return result;
        }
    }
}
