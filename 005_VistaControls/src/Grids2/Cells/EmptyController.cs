/*
 * A controller type with only a parameterless constructor and no behavior.
 */
using System.Windows.Forms;
using SourceGrid3;

namespace Vista.Controls.Grids2.Cells
{
    public class EmptyController
    {
        public EmptyController() { }
    }
}
