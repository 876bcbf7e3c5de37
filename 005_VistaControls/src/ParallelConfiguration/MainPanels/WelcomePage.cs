using System.Windows.Forms;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    /// <summary>
    /// First page of the parallel configuration tool: says what the following pages do, while
    /// the display shows the logo.
    /// </summary>
    public class WelcomePage : PageBase
    {
        public WelcomePage()
        {
            Controls.Add(new Label()
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(10),
                Text = "This tool sets up a parallel configuration of Spyder frames.\r\n\r\n" +
                    "Select the frames to use, lay out the pixel spaces from templates, divide them into " +
                    "virtual partitions over the frames, choose the data to initialize, and apply the " +
                    "configuration to the frames.\r\n\r\nClick Next to begin."
            });
        }

        public override string PanelName
        {
            get { return "Welcome"; }
        }

        public override void PanelLoad()
        {
            Configuration.GUIDisplayMode = DisplayMode.Logo;
        }
    }
}
