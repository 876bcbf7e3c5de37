namespace Vista.Controls.Grids2.Cells
{
	/// <summary>
	/// The areas of an info cell that InfoView.GetCellRegion lays out.
	/// </summary>
	public enum CellRegion
	{
		Name,
		InfoString,
		PgmTally,
		PvwTally,
		Register,
		Thumbnail,
		BottomEdge,
		RightEdge
	}
}
