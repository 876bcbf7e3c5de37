/*
 * A grid cell that holds an InfoBase and keeps tally (program and preview) and config-mode flags,
 * which the visual model reads when painting. Each setter repaints only when a flag actually
 * changes, and key presses are swallowed.
 */
using System.Windows.Forms;
using SourceGrid2.Cells.Views;
using SourceGrid2.Cells;

namespace Vista.Controls.Grids
{
    public class InfoCell : SourceGrid2.Cells.Real.Cell
    {
        private bool configMode = false;
        public bool ConfigMode { get { return configMode; } }
        private bool tallyProgram = false;
        public bool TallyProgram { get { return tallyProgram; } }
        private bool tallyPreview = false;
        public bool TallyPreview { get { return tallyPreview; } }

        public InfoCell(InfoBase info, SourceGrid2.VisualModels.VisualModelBase visualModel) : base(info)
        {
            VisualModel = visualModel;
        }

        /// <summary>
        /// Both flags are compared together, so one Invalidate covers any change to either of them.
        /// </summary>
        public void SetTally(bool pvw, bool pgm)
        {
            if (tallyPreview != pvw || tallyProgram != pgm)
            {
                tallyProgram = pgm;
                tallyPreview = pvw;
                Invalidate();
            }
        }

        public void SetConfigMode(bool enabled)
        {
            if (configMode != enabled)
            {
                configMode = enabled;
                Invalidate();
            }
        }

        /// <summary>
        /// Marks every key as handled, so no keyboard input is acted on while this cell has focus.
        /// </summary>
        public override void OnKeyDown(SourceGrid2.PositionKeyEventArgs e)
        {
            e.KeyEventArgs.Handled = true;
        }
    }
}
