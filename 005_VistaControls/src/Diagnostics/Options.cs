using System;
using System.Drawing;
using System.Windows.Forms;
using Vista.SystemManager;

namespace Vista.Controls.Diagnostics
{
    /// <summary>
    /// The production diagnostics' options (Tools > Options of SpiderDiagnosticsForm): the
    /// expected versions and ranges of SpiderDiagnosticsSettings in a property grid. OK keeps the
    /// edits in Settings, shared by the diagnostics windows for the life of the program; Cancel
    /// drops them.
    /// </summary>
    public class Options : Form
    {
        private static SpiderDiagnosticsSettings settings = new SpiderDiagnosticsSettings();

        private SystemMgr sys;
        private SpiderDiagnosticsSettings edited;
        private PropertyGrid grid;
        private Button ok;
        private Button cancel;

        public Options()
        {
            InitializeComponent();
        }

        /// <summary>The settings in force.</summary>
        public static SpiderDiagnosticsSettings Settings
        {
            get { return settings; }
        }

        /// <summary>The system the diagnostics run on (null when none); shows its frame in the title.</summary>
        public SystemMgr System
        {
            get { return sys; }
        }

        /// <summary>Shows a copy of the settings in force, to be kept by OK.</summary>
        public void Startup(SystemMgr sys)
        {
            this.sys = sys;
            edited = copy(settings);
            grid.SelectedObject = edited;
            if (sys != null)
            {
                Text = "Diagnostics Options - " + sys.HardwareType;
            }
        }

        private static SpiderDiagnosticsSettings copy(SpiderDiagnosticsSettings from)
        {
            SpiderDiagnosticsSettings to = new SpiderDiagnosticsSettings();
            foreach (System.Reflection.PropertyInfo p in typeof(SpiderDiagnosticsSettings).GetProperties())
            {
                if (p.CanRead && p.CanWrite)
                {
                    p.SetValue(to, p.GetValue(from, null), null);
                }
            }
            return to;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            if (edited != null)
            {
                settings = edited;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            grid = new PropertyGrid();
            ok = new Button();
            cancel = new Button();
            SuspendLayout();

            grid.Location = new Point(8, 8);
            grid.Size = new Size(360, 300);
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.ToolbarVisible = false;

            ok.Text = "OK";
            ok.Location = new Point(212, 318);
            ok.Size = new Size(75, 23);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ok.Click += ok_Click;

            cancel.Text = "Cancel";
            cancel.Location = new Point(293, 318);
            cancel.Size = new Size(75, 23);
            cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancel.DialogResult = DialogResult.Cancel;

            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(376, 349);
            Controls.Add(grid);
            Controls.Add(ok);
            Controls.Add(cancel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Diagnostics Options";
            ResumeLayout(false);
        }
    }
}
