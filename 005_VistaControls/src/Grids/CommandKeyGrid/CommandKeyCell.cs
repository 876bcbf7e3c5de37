/*
 * Grid cell that holds a CommandKey, with public flags for preview, program and register-colour
 * state, and two button rectangles stacked in the lower half of the cell.
 */
using System.Drawing;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.Controls.Grids.CommandKeyGrid {

	public class CommandKeyCell : Cell {
		#region Construction
		public CommandKeyCell( CommandKey commandKey ) : base(commandKey) {
		}
		#endregion

		public bool PreviewActive = false;
		public bool ProgramActive = false;
		public bool RegisterColorDefined = false;
		public Color RegisterColor;

		public Rectangle PreviewButton {
			get {
				Rectangle rect = new Rectangle( LocationAbsolute, Size );
				rect.Height = Size.Height / 4;
				rect.Width = Size.Width - 5;
				// The height is split into quarters by integer division: a 60-pixel cell gives 15,
				// so Preview starts 45 below the top and Program 30, each inset 2 on the left and
				// 3 on the right.
				rect.Y = LocationAbsolute.Y + rect.Height*3;
				rect.X += 2;
				return rect;
			}
		}
		public Rectangle ProgramButton {
			get {
				Rectangle rect = new Rectangle( LocationAbsolute, Size );
				rect.Height = Size.Height / 4;
				rect.Width = Size.Width - 5;
				rect.Y = LocationAbsolute.Y + rect.Height*2;
				rect.X += 2;
				return rect;
			}
		}
	}
}
