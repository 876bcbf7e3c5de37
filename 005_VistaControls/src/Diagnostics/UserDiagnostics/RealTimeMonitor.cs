using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vista.SystemManager.Diagnostics;
using Vista.SystemManager.Net;

namespace Vista.Controls.Diagnostics.UserDiagnostics
{
    /// <summary>
    /// The main window's component for the user diagnostics: the message router hands it the
    /// system manager client (IControl), and the Tools menu opens its two windows, the realtime
    /// protection settings (mode and excepted tests, kept in the user options) and the user
    /// diagnostics (the current result of each test, run again or reset on request).
    /// </summary>
    public class RealTimeMonitor : Component, IControl
    {
        private SystemMgrClient smc;

        public RealTimeMonitor(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public void Startup(SystemMgrClient smc)
        {
            this.smc = smc;
        }

        public void Shutdown()
        {
            smc = null;
        }

        /// <summary>
        /// Lets the user choose the realtime protection mode and, for EnabledWithExceptions, the
        /// tests it leaves out; OK stores both in the user options.
        /// </summary>
        public void ShowRealTimeConfigurationForm()
        {
            using (Form form = newDialog("RealTime Protection Settings", 300, 330))
            {
                var modes = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 276 };
                foreach (RealtimeProtectionMode mode in Enum.GetValues(typeof(RealtimeProtectionMode)))
                    modes.Items.Add(mode);
                modes.SelectedItem = GlobalSettings.User.UserDiagnosticsMode;

                var exceptions = new CheckedListBox { Location = new Point(12, 45), Size = new Size(276, 240), CheckOnClick = true };
                foreach (DiagnosticType type in Enum.GetValues(typeof(DiagnosticType)))
                    exceptions.Items.Add(type, GlobalSettings.User.UserDiagnosticsExceptions.Contains(type));
                modes.SelectedIndexChanged += (s, e) => exceptions.Enabled = (RealtimeProtectionMode)modes.SelectedItem == RealtimeProtectionMode.EnabledWithExceptions;
                exceptions.Enabled = GlobalSettings.User.UserDiagnosticsMode == RealtimeProtectionMode.EnabledWithExceptions;

                form.Controls.Add(modes);
                form.Controls.Add(exceptions);
                addButtons(form, 295, true);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    GlobalSettings.User.UserDiagnosticsMode = (RealtimeProtectionMode)modes.SelectedItem;
                    // A new collection is assigned, so that the user options store it.
                    GlobalSettings.User.UserDiagnosticsExceptions = new ObservableCollection<DiagnosticType>(exceptions.CheckedItems.Cast<DiagnosticType>());
                }
            }
        }

        /// <summary>
        /// Shows the current result of each user diagnostic test of the system the client works
        /// with; the tests can be run again and their error counters reset from here.
        /// </summary>
        public void ShowUserDiagnosticsForm()
        {
            using (Form form = newDialog("User Diagnostics", 360, 330))
            {
                var results = new ListView { View = View.Details, FullRowSelect = true, Location = new Point(12, 12), Size = new Size(336, 240) };
                results.Columns.Add("Test", 200);
                results.Columns.Add("Status", 120);
                var runNow = new Button { Text = "Run Now", Location = new Point(12, 262) };
                var reset = new Button { Text = "Reset Counters", Location = new Point(93, 262), Width = 100 };
                runNow.Click += (s, e) => { if (smc != null) smc.RunUserDiagnosticsNow(smc.CurrentAccessType); fill(results); };
                reset.Click += (s, e) => { if (smc != null) smc.ResetUserDiagnosticErrorCounters(smc.CurrentAccessType); fill(results); };

                form.Controls.AddRange(new Control[] { results, runNow, reset });
                addButtons(form, 295, false);
                fill(results);
                form.ShowDialog();
            }
        }

        private void fill(ListView results)
        {
            results.Items.Clear();
            ServerDiagnosticsData data = smc == null ? null : smc.GetUserDiagnosticData(smc.CurrentAccessType);
            if (data == null)
            {
                results.Items.Add(new ListViewItem(new[] { "No diagnostic data", string.Empty }));
                return;
            }
            foreach (KeyValuePair<DiagnosticType, DiagnosticStatus> result in data.GetCurrentStatus())
                results.Items.Add(new ListViewItem(new[] { result.Key.ToString(), result.Value.ToString() }));
        }

        private static Form newDialog(string title, int width, int height)
        {
            return new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(width, height)
            };
        }

        private static void addButtons(Form form, int top, bool withCancel)
        {
            int right = form.ClientSize.Width - 12;
            var ok = new Button { Text = withCancel ? "OK" : "Close", DialogResult = withCancel ? DialogResult.OK : DialogResult.Cancel };
            if (withCancel)
            {
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                cancel.Location = new Point(right - cancel.Width, top);
                ok.Location = new Point(cancel.Left - 6 - ok.Width, top);
                form.Controls.Add(cancel);
                form.CancelButton = cancel;
                form.AcceptButton = ok;
            }
            else
            {
                ok.Location = new Point(right - ok.Width, top);
                form.CancelButton = ok;
            }
            form.Controls.Add(ok);
        }
    }
}
