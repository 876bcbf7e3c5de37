/*
 * Lists, in a WPF grid view, each source with a stereo sync router assigned, with the router's
 * name and the sync input. Startup stores the client and fills the list, and the Refresh button
 * fills it again. Shutdown drops the client and empties the list, and fill then does nothing until
 * Startup runs again. Each fill rebuilds every row from the client's sources and routers for its
 * current access type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenvoRix;
using Vista.Peripherals.Routers;
using Vista.SystemManager.Net;

namespace Vista.Controls
{
    /// <summary>
    /// The stereo sync panel of the main window: each source whose stereo sync signal comes
    /// through a router, with that router and its (one-based) input. Filled when the message
    /// router starts it, and again on Refresh.
    /// </summary>
    public class SteroSyncMonitorControl : UserControl, IControl
    {
        /// <summary>
        /// Set by Startup and cleared by Shutdown; while it is null, fill returns without touching
        /// the list.
        /// </summary>
        private SystemMgrClient smc;
        private readonly ListView list = new ListView();

        /// <summary>One line of the list (public, for the WPF bindings).</summary>
        public class Row
        {
            public string Source { get; set; }
            public string Router { get; set; }
            public string Input { get; set; }
        }

        /// <summary>
        /// The column bindings name Row's properties as strings, so renaming a Row property leaves
        /// its column empty with no error.
        /// </summary>
        public SteroSyncMonitorControl()
        {
            var view = new GridView();
            view.Columns.Add(new GridViewColumn { Header = "Source", DisplayMemberBinding = new System.Windows.Data.Binding("Source") });
            view.Columns.Add(new GridViewColumn { Header = "Sync Router", DisplayMemberBinding = new System.Windows.Data.Binding("Router") });
            view.Columns.Add(new GridViewColumn { Header = "Sync Input", DisplayMemberBinding = new System.Windows.Data.Binding("Input") });
            list.View = view;

            var refresh = new Button { Content = "Refresh", HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(2) };
            refresh.Click += (s, e) => fill();
            var panel = new DockPanel();
            DockPanel.SetDock(refresh, Dock.Top);
            panel.Children.Add(refresh);
            panel.Children.Add(list);
            Content = panel;
        }

        public void Startup(SystemMgrClient smc)
        {
            this.smc = smc;
            fill();
        }

        public void Shutdown()
        {
            smc = null;
            list.ItemsSource = null;
        }

        private void fill()
        {
            if (smc == null)
                return;
            SourceSortedList sources = smc.GetSources(smc.CurrentAccessType);
            // A null router list becomes an empty one, so a missing router falls back to a "Router
            // N" label instead of throwing.
            List<RouterData> routers = smc.GetRouters(smc.CurrentAccessType) ?? new List<RouterData>();
            var rows = new List<Row>();
            if (sources != null)
            {
                // A sync router ID of -1 means none, so those sources get no row; entries that are
                // not a Source are skipped too.
                foreach (Source source in sources.Values.OfType<Source>().Where(s => s.StereoSyncRouterID != -1))
                {
                    RouterData router = routers.FirstOrDefault(r => r.ID == source.StereoSyncRouterID);
                    // Router ID 3 with no match and input 0 gives "Router 3" and "1"; a negative
                    // input shows "Disconnected".
                    rows.Add(new Row
                    {
                        Source = source.Name,
                        Router = router != null ? router.Name : "Router " + source.StereoSyncRouterID,
                        Input = source.StereoSyncRouterInput < 0 ? "Disconnected" : (source.StereoSyncRouterInput + 1).ToString()
                    });
                }
            }
            // A new list replaces the old one on each fill, so the view redraws all rows rather
            // than tracking changes.
            list.ItemsSource = rows;
        }
    }
}
