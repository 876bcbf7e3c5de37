using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Vista.HAL.Cricket;

namespace WpfControls.Diagnostics.LLDiag.Controls
{
	/// <summary>
	/// Picks the input slot and port and the output slot and port that LLDiag reads, writes and
	/// loops back. Inputs may sit in any of the frame's slots; outputs only in the slots that hold
	/// output modules. The port lists are the ports the frame's modules have.
	/// </summary>
	public class LLDiagPortSelector : UserControl
	{
		private readonly ComboBox inputSlot = new ComboBox();
		private readonly ComboBox inputPort = new ComboBox();
		private readonly ComboBox outputSlot = new ComboBox();
		private readonly ComboBox outputPort = new ComboBox();

		/// <summary>
		/// Raised when any of the four selections changes.
		/// </summary>
		public event EventHandler SlotOrPortChanged;

		public LLDiagPortSelector()
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

			addRow(grid, 0, "Input", inputSlot, Enumerable.Range(0, CricketUSB.MaxSlots).ToArray(), inputPort, CricketUSB.ValidInputPorts);
			addRow(grid, 1, "Output", outputSlot, CricketUSB.ValidSlots, outputPort, CricketUSB.ValidOutputPorts);

			this.Content = grid;
		}

		private void addRow(Grid grid, int row, string label, ComboBox slot, int[] slots, ComboBox port, int[] ports)
		{
			grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			addCell(grid, row, 0, new TextBlock() { Text = label + " Slot:", Margin = new Thickness(0, 0, 4, 2), VerticalAlignment = VerticalAlignment.Center });
			addCell(grid, row, 1, slot);
			addCell(grid, row, 2, new TextBlock() { Text = "Port:", Margin = new Thickness(8, 0, 4, 2), VerticalAlignment = VerticalAlignment.Center });
			addCell(grid, row, 3, port);

			slot.ItemsSource = slots;
			port.ItemsSource = ports;
			slot.SelectedIndex = 0;
			port.SelectedIndex = 0;
			slot.MinWidth = port.MinWidth = 48;
			// Hooked after the first selection, so that construction raises nothing.
			slot.SelectionChanged += selection_Changed;
			port.SelectionChanged += selection_Changed;
		}

		private static void addCell(Grid grid, int row, int column, UIElement element)
		{
			Grid.SetRow(element, row);
			Grid.SetColumn(element, column);
			grid.Children.Add(element);
		}

		private void selection_Changed(object sender, SelectionChangedEventArgs e)
		{
			if (this.SlotOrPortChanged != null)
				this.SlotOrPortChanged(this, EventArgs.Empty);
		}

		private static int selected(ComboBox box)
		{
			return box.SelectedItem is int ? (int)box.SelectedItem : 0;
		}

		public int SelectedInputSlot { get { return selected(inputSlot); } }
		public int SelectedInputPort { get { return selected(inputPort); } }
		public int SelectedOutputSlot { get { return selected(outputSlot); } }
		public int SelectedOutputPort { get { return selected(outputPort); } }
	}
}
