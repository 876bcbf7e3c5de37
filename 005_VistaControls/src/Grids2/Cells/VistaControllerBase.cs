/*
 * Base cell controller that keeps the grid given to its constructor in a protected field for
 * subclasses.
 */
using System.Windows.Forms;

using SourceGrid3.Cells;
using SourceGrid3.Cells.Virtual;
using SourceGrid3.Cells.Controllers;

namespace Vista.Controls.Grids2.Cells
{
	public class VistaControllerBase: ControllerBase
	{
		protected GridBase grid = null;

		public VistaControllerBase( GridBase grid )
		{
			this.grid = grid;
		}
	}
}
