namespace Vista.Controls.Grids2.Cells
{
	/// <summary>
	/// Placeholder of a grid position that holds no item; it shows the empty view when the grid
	/// shows empty cells, else nothing.
	/// </summary>
	public class EmptyCell : InfoCell
	{
		public EmptyCell( VistaViewBase view, InfoBase info ) : base( view, info )
		{
		}
	}
}
