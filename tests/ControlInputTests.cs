using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.Diagnostics;
using Vista.Controls.Generic;
using Vista.Controls.Grids2;
using Vista.Controls.Grids2.ScriptGrids;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The client's small controls: what the number box lets a user type, the keys the
	/// preview-only scripting bar answers, the grid lines of the Grids2 grids, and a calibration
	/// box's value read for a packet.
	/// </summary>
	public class ControlInputTests
	{
		class TypedBox : UpDownControl
		{
			public TextBox Box => (TextBox)typeof(UpDownControl).GetField("txtBox", Flags).GetValue(this);
			const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

			/// <summary>Types one key into the text box, as KeyDown then KeyPress; true when it is let through.</summary>
			public bool Type(Keys key, char ch)
			{
				typeof(Control).GetMethod("OnKeyDown", Flags).Invoke(Box, new object[] { new KeyEventArgs(key) });
				var e = new KeyPressEventArgs(ch);
				typeof(Control).GetMethod("OnKeyPress", Flags).Invoke(Box, new object[] { e });
				return !e.Handled;
			}
		}

		[Fact]
		public void The_number_box_lets_digits_and_a_leading_minus_through_but_not_letters()
		{
			using (var box = new TypedBox())
			{
				Assert.True(box.Type(Keys.D5, '5'));
				Assert.True(box.Type(Keys.OemPeriod, '.'));
				Assert.False(box.Type(Keys.A, 'a'));
				Assert.False(box.Type(Keys.Oemplus, '='));

				box.Box.Text = "5";
				box.Box.SelectionStart = 0;
				Assert.True(box.Type(Keys.OemMinus, '-'));
				box.Box.SelectionStart = 1;
				Assert.False(box.Type(Keys.OemMinus, '-'));
			}
		}

		class PressedBar : ProgramDisconnectMessageBar
		{
			public bool Press(Keys key)
			{
				var e = new KeyEventArgs(key);
				OnKeyDown(e);
				return e.Handled;
			}
		}

		[Fact]
		public void The_preview_only_scripting_bar_takes_space_and_leaves_other_keys_alone()
		{
			using (var bar = new PressedBar())
			{
				Assert.False(bar.Press(Keys.Tab));
				Assert.False(bar.Press(Keys.Down));
				Assert.True(bar.Press(Keys.Space));
			}
		}

		[Fact]
		public void Grid_lines_that_are_switched_on_show_over_the_cells()
		{
			using (var grid = new GridModifier { Size = new Size(100, 80), ShowHorizontalGridLines = true, GridLineAlpha = 255, GridLineColor = Color.Red })
			using (var bmp = new Bitmap(100, 80))
			{
				grid.Redim(3, 1);
				for (int r = 0; r < 3; r++)
					grid[r, 0] = new SourceGrid3.Cells.Real.Cell("");
				grid.DrawToBitmap(bmp, new Rectangle(0, 0, 100, 80));

				Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(grid.Columns.GetLeft(0) + 10, grid.Rows.GetTop(1)).ToArgb());
			}
		}

		class CalibrationForm { }

		[Fact]
		public void A_calibration_value_that_is_not_hex_is_not_read_as_zero()
		{
			// the user has ticked "don't show again" on the alert
			var options = Vista.Controls.GlobalSettings.User;
			if (options.DialogResponses == null)
				options.DialogResponses = new System.Collections.Generic.SortedList<string, string>();
			options.DialogResponses["CalibrationFormSetError"] = "OK";
			try
			{
				using (var box = new TextBox { Text = "zz" })
					Assert.Throws<System.FormatException>(() => CalibrationFormHelpers.FormatForPacket(new CalibrationForm(), box));
			}
			finally
			{
				options.DialogResponses.Remove("CalibrationFormSetError");
			}
		}
	}
}
