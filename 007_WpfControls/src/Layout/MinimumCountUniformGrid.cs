using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Layout
{
	/// <summary>
	/// Uniform grid whose row and column counts come from the child count and Columns or Rows, then
	/// are raised to MinimumRows and MinimumColumns; every cell has the same size.
	/// </summary>
	public class MinimumCountUniformGrid : Panel, INotifyPropertyChanged
	{
		const FrameworkPropertyMetadataOptions affectsBoth = FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange;

		/// <summary>
		/// Every one of these properties invalidates measure and arrange and also raises
		/// PropertyChanged with its own name.
		/// </summary>
		public static readonly DependencyProperty RowsProperty = DependencyProperty.Register(
			"Rows", typeof( int ), typeof( MinimumCountUniformGrid ),
			new FrameworkPropertyMetadata( 0, affectsBoth, onValueChanged ) );

		public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
			"Columns", typeof( int ), typeof( MinimumCountUniformGrid ),
			new FrameworkPropertyMetadata( 0, affectsBoth, onValueChanged ) );
		
		public static readonly DependencyProperty MinimumRowsProperty = DependencyProperty.Register(
			"MinimumRows", typeof( int ), typeof( MinimumCountUniformGrid ),
			new FrameworkPropertyMetadata( 0, affectsBoth, onValueChanged ) );

		public static readonly DependencyProperty MinimumColumnsProperty = DependencyProperty.Register(
			"MinimumColumns", typeof( int ), typeof( MinimumCountUniformGrid ),
			new FrameworkPropertyMetadata( 0, affectsBoth, onValueChanged ) );

		/// <summary>
		/// Handle mandatory property change.
		/// </summary>
		/// <param name="sender">The object.</param>
		/// <param name="e">The event arguments.</param>
		protected static void onValueChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			( (MinimumCountUniformGrid)sender ).OnPropertyChanged( e.Property.Name );
		}

		/// <summary>	Gets or sets the rows.  </summary>
		///
		/// <value>	The rows.  </value>
		public int Rows
		{
			get { return (int)GetValue( RowsProperty ); }
			set { SetValue( RowsProperty, value ); }
		}

		/// <summary>	Gets or sets the columns.  </summary>
		///
		/// <value>	The columns.  </value>
		public int Columns
		{
			get { return (int)GetValue( ColumnsProperty ); }
			set { SetValue( ColumnsProperty, value ); }
		}

		/// <summary>
		/// Gets or sets the minimum count of rows.
		/// </summary>
		/// <value>	The minimum rows.  </value>
		public int MinimumRows
		{
			get { return (int)GetValue( MinimumRowsProperty ); }
			set { SetValue( MinimumRowsProperty, value ); }
		}

		/// <summary>	Gets or sets the minimum count of columns.  </summary>
		///
		/// <value>	The minimum columns.  </value>
		public int MinimumColumns
		{
			get { return (int)GetValue( MinimumColumnsProperty ); }
			set { SetValue( MinimumColumnsProperty, value ); }
		}

		/// <summary>
		/// Handle the measure override
		/// </summary>
		/// <param name="availableSize">The available size.</param>
		/// <returns>the desired size.</returns>
		protected override Size MeasureOverride( Size availableSize )
		{
			// get row and column sizes
			int rows, columns;
			// With no children and no minimums, rows or columns can be 0; the resulting non-finite
			// cell sizes go unused because no child is measured or arranged.
			getRowsAndColumns( out rows, out columns );

			// create new available size
			Size newSize = new Size
			{
				Width = double.IsInfinity( availableSize.Width ) ? availableSize.Width : availableSize.Width / columns,
				Height = double.IsInfinity( availableSize.Height ) ? availableSize.Height : availableSize.Height / rows,
			};

			// create new desired size
			Size desiredSize = new Size(0, 0);

			// measure children
			foreach ( UIElement child in Children )
			{
				// measure
				child.Measure( newSize );

				// use largest individual specfied size
				if ( child.DesiredSize.Width > desiredSize.Width ) desiredSize.Width = child.DesiredSize.Width;
				// Every cell takes the largest child's size, e.g. 5 children with Columns 2 give 3
				// rows, and a widest child of 40 with a tallest of 20 gives a desired 80 by 60.
				if ( child.DesiredSize.Height > desiredSize.Height ) desiredSize.Height = child.DesiredSize.Height;
			}

			// calclate desired size to include all cells
			newSize = new Size
			{
				Width = desiredSize.Width * columns,
				Height = desiredSize.Height * rows
			};

			// assign new size
			return newSize;
		}

		/// <summary>
		/// Handle arrange override
		/// </summary>
		/// <param name="finalSize">The final size.</param>
		/// <returns>the final size.</returns>
		protected override Size ArrangeOverride( Size finalSize )
		{
			// get row and column sizes
			int rows, columns;
			getRowsAndColumns( out rows, out columns );

			// create new rect
			Rect rect = new Rect
			{
				Width = finalSize.Width / columns,
				Height = finalSize.Height / rows
			};

			// arrange
			int count = Children.Count;
			for ( int i = 0; i < count; i++ )
			{
				// Row-major fill: with 3 columns, child 5 lands at row 1, column 2; cells beyond
				// the last child stay empty.
				int r = i / columns;
				int c = i % columns;

				rect.X = c * rect.Width;
				rect.Y = r * rect.Height;

				Children[i].Arrange( rect );
			}

			// return
			return finalSize;
		}

		/// <summary>	Gets the rows and columns.  </summary>
		///
		/// <param name="rows">	   	[out] The rows.   </param>
		/// <param name="columns">	[out] The columns.	  </param>
		private void getRowsAndColumns( out int rows, out int columns )
		{
			int nCount = Children.Count;
			// Columns takes precedence; Rows is used only when Columns is 0 or less.
			if ( Columns > 0 )
			{
				columns = Columns;
				// Float division so the count rounds up: 7 children in 3 columns give 3 rows.
				rows = (int)( Math.Ceiling( nCount / (float)( columns ) ) );
			}
			else
			{
				// A Rows of 0 or less acts as 1, putting every child in one row.
				rows = Math.Max( 1, Rows );
				columns = (int)( Math.Ceiling( nCount / (float)( rows ) ) );
			}
			// Minimums only raise counts. With 6 children, Rows 2 and MinimumColumns 4, children
			// wrap at 4 per row, leaving 2 empty cells.
			if ( rows < MinimumRows )
				rows = MinimumRows;
			if ( columns < MinimumColumns )
				columns = MinimumColumns;
		}
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Event that is raised when any of the layout properties change
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="E:PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged( string propertyName )
		{
			if ( null != PropertyChanged )
				PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
		}
		#endregion
	}
}
