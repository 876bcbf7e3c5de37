using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using FenvoRix;

namespace WpfControls.Layout
{
    /// <summary>
    /// Lays children out in a grid of equal cells and places each by its register ID. That ID is
    /// the RegisterID of an IRegister DataContext, or else the child's index among Children.
    /// </summary>
    public class RegisterListPanel : Panel
    {
        private double itemWidth;
        private double itemHeight;
        private Size measuredPanelSize;
        private int columns;
        private int rows;


        /// <summary>
        /// retrieves the register id of the point given the list is divided into items of width and height size in a grid pattern
        /// </summary>
        public int GetRegisterID(Point location)
        {
            // Inverse of the arrange mapping, using cell size and columns from the last arrange
            // pass. With 60×60 cells and 4 columns, point (130, 70) is column 2, row 1, so ID 6.
            int column = (int)(location.X / itemWidth);
            int row = (int)(location.Y / itemHeight);
            int registerId = (row * columns) + column;
            
            return registerId;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Children == null || this.Children.Count == 0)
            {
                return finalSize;
            }

            int col = 0;
            int row = 0;

            FrameworkElement child;
            int ChildRegisterId;

            //set the number of columns and rows from the final size and the size of the first child
            if (Double.IsPositiveInfinity(finalSize.Width))
            {
                this.columns = Children.Count;
                this.rows = 1;
                this.itemWidth = Children[0].DesiredSize.Width;
                this.itemHeight = Children[0].DesiredSize.Height;
            }
            else
            {
                // Cell size and columns come from the first child, so the grid assumes children of
                // equal size. A width of 250 with 60-wide children gives 4 columns.
                this.columns = (int)(finalSize.Width / Children[0].DesiredSize.Width);
                if (this.columns < 1)
                {
                    this.columns = 1;
                }
                this.rows = (int)Math.Ceiling(Children.Count / (double)this.columns);
                this.itemWidth = Children[0].DesiredSize.Width;
                this.itemHeight = Children[0].DesiredSize.Height;
            }

            foreach (UIElement element in Children)
            {
                //each child should have a registerID for now we will use the container index when not available

                child = element as FrameworkElement;
                if (child != null && child.DataContext is IRegister)
                {
                    ChildRegisterId = ((IRegister)child.DataContext).RegisterID;
                }
                else
                {
                    // IndexOf gives -1 for an element it cannot find. Negative IDs are placed at
                    // cell 0.
                    ChildRegisterId = Children.IndexOf(element);
                }

                //if we still do not have a register id assume register id is zero
                if (ChildRegisterId < 0)
                {
                    ChildRegisterId = 0;
                }

                //calcualte the row and column we are in given the registerid
                col = (ChildRegisterId == 0) ? 0 : ChildRegisterId % columns;
                // IDs fill rows left to right, so ID 9 with 4 columns is row 2, column 1.
                row = (ChildRegisterId == 0) ? 0 : ChildRegisterId / columns;

                //position the element within this array
                //calcualte the ensuing position offset of the plot ( number of columns/rows) * its width/height
                double x = element.DesiredSize.Width * col;
                double y = element.DesiredSize.Height * row;

                element.Arrange(new Rect(x, y, itemWidth, itemHeight));
            }

            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            //provide an infinite panel size and let the size be determined exactly by the elements contained by it
            Size infiniteSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
            int totalChildren = Children.Count;
            double maxChildHeight = 0;
            double maxChildWidth = 0;
            int maxRegisterId=0;

            int registerId;
            FrameworkElement child;
            foreach (UIElement element in Children)
            {
                //each child should have a registerID
                child = element as FrameworkElement;
                if (child != null && child.DataContext is IRegister)
                {
                    registerId = ((IRegister)child.DataContext).RegisterID;
                }
                else
                {
                    registerId = this.Children.IndexOf(element);
                }

                // Measured unbounded so each child reports its natural size. The cell is the
                // largest width and height seen.
                element.Measure(infiniteSize);
                if (element.DesiredSize.Height > maxChildHeight)
                {
                    maxChildHeight = element.DesiredSize.Height;
                }
                if (element.DesiredSize.Width > maxChildWidth)
                {
                    maxChildWidth = element.DesiredSize.Width;
                }

                if (registerId > maxRegisterId)
                {
                    maxRegisterId = registerId;
                }
            }

            int columns;
            if (Double.IsPositiveInfinity(availableSize.Width))
            {
                // Unbounded width gives one column per child.
                columns = totalChildren;
            }
            else
            {
                columns = (int)Math.Floor(availableSize.Width / maxChildWidth);
            }
            if (columns < 1)
            {
                columns = 1;
            }

            // Rows are set by the highest register ID, not the child count. Width 250, largest
            // child 60 wide and tall, and highest ID 9 give 4 columns, 3 rows and a 240×180 panel.
            int rows = (int)Math.Ceiling((maxRegisterId + 1) / (double)columns);
            if (rows < 1)
            {
                rows = 1;
            }

            Size size = new Size()
            {
                Width = columns * maxChildWidth,
                Height = rows * maxChildHeight,
            };
            measuredPanelSize = size;

            return size;
        }
    }
}
