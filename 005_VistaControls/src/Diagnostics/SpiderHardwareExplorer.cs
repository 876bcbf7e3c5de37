using System.Drawing;
using System.Windows.Forms;
using Vista.SystemManager;

namespace Vista.Controls.Diagnostics
{
    /// <summary>
    /// Service window for a Spider frame: browses the system's hardware layer (its layers,
    /// outputs, inputs and settings) in a property grid.
    /// </summary>
    public class SpiderHardwareExplorer : Form
    {
        private readonly PropertyGrid grid = new PropertyGrid();

        public SpiderHardwareExplorer()
        {
            Text = "Spider Hardware Explorer";
            ClientSize = new Size(480, 600);
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
        }

        /// <summary>Shows the hardware layer of sys; nothing when sys is null.</summary>
        public void Startup(SystemMgr sys)
        {
            grid.SelectedObject = sys == null ? null : sys.HAL;
        }
    }
}
