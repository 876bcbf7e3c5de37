using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using FenvoRix;
using FenvoRix.Bindable;
using Vista.Diagnostics;
using Vista.Net;
using Vista.SystemManager.Net.Bindable;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Provides a mirrored collection of available servers for data-binding with xaml.
    /// </summary>
    public class BindableServerList : System.Windows.Threading.DispatcherObject
    {
        private ServerListManager listManager = null;

        private delegate void updateHandler();

        /// <summary>
        /// Occurs when the UDP server manager has received drawing data.
        /// </summary>
        public event DrawingDataBroadcastHandler DrawingDataReceived;
        /// <summary>
        /// Raises the <see cref="DrawingDataReceived"/> event.
        /// </summary>
        /// <param name="serverIP">IP of server that send drawing data.</param>
        /// <param name="data">Drawing data that was received.</param>
        protected void OnDrawingDataReceived(string serverIP, DrawingData data)
        {
            // Raised on the dispatcher thread so WPF handlers can touch UI objects; the handler
            // null check happens when the queued call runs, not when data arrives.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)(() =>
                {
                    if (DrawingDataReceived != null)
                        DrawingDataReceived(this, serverIP, data);
                }));

        }





        /// <summary>
        /// Gets a reference to the collection of servers for data binding.
        /// </summary>
        public ObservableCollection<BindableServerEntry> AvailableServers { get; private set; }


        /// <summary>
        /// Creates a new instance of <see cref="M:BindableServerList"/>.
        /// </summary>
        public BindableServerList()
        {
            AvailableServers = new ObservableCollection<BindableServerEntry>();

            // The default view is what bound controls show, so filtering here hides entries
            // without removing them from AvailableServers.
            ICollectionView newView = CollectionViewSource.GetDefaultView(AvailableServers);
            if (newView != null)
                newView.Filter = (item) =>
                {
                    // The local machine is hidden by comparing against the first local IP; the
                    // address is looked up again for every item each time the view refilters.
                    return item != null && ((BindableServerEntry)item).Address != Utilities.GetFirstLocalIPAddress();         
                };

        }

        /// <summary>
        /// Initializes the list manager and begins listening various networking tasks.
        /// </summary>
        public void Startup(EnvironmentVariables applicationEnvironment)
        {

            // Calling Startup twice first tears down the previous manager, so handlers are never
            // attached to two managers at once.
            Shutdown();

            listManager = new ServerListManager(applicationEnvironment);
            listManager.Startup();
            // Handlers are attached after Startup, so any list change or drawing data raised
            // during Startup itself is not forwarded.
            listManager.ServerListChanged += listManager_ServerListChanged;
            listManager.DrawingDataReceived += listManager_DrawingDataReceived; 
        }

        /// <summary>
        /// Deinitializes the list manager.
        /// </summary>
        public void Shutdown()
        {
            if (listManager != null)
            {
                // Unhooking before Shutdown stops late events from the old manager queuing updates
                // that would read a null listManager.
                listManager.DrawingDataReceived -= listManager_DrawingDataReceived; 
                listManager.ServerListChanged -= listManager_ServerListChanged;
                listManager.Shutdown();
                listManager = null;
            }

            // Clearing here runs on the calling thread, so Shutdown should be called on the
            // dispatcher thread that owns the collection.
            AvailableServers.Clear();
        }


        #region [ Event Handlers ]
        /// <summary>
        /// Triggered when a new server ping is received.
        /// Used to update the AvailableServers list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listManager_ServerListChanged(object sender, EventArgs e)
        {
            // Only a refresh is queued; the full diff runs later on the dispatcher thread and
            // reads the current list, so several quick changes each cause a full resync.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (updateHandler)updateCollection);
        }


        /// <summary>
        /// Triggered when data is received over UDP.
        /// Used to pass DrawingData collection to parent (MainWindow).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="serverIP">Origin of drawing data.</param>
        /// <param name="data">Drawing data.</param>
        private void listManager_DrawingDataReceived(object sender, string serverIP, DrawingData data)
        {
            OnDrawingDataReceived(serverIP, data);
        }

        #endregion



        /// <summary>
        /// Really does the diff and sync between AvailableServers and listManager.ServerList.
        /// </summary>
        private void updateCollection()
        {
            if (listManager == null)
                return;

            //Only work with the IList of the dictionary's values.
            IList<ServerEntry> servers = new List<ServerEntry>(listManager.ServerList.Values);

            // Any failure during the sync is traced as a warning and the collection is left partly
            // updated until the next change.
            try
            {
                #region [ Add/Update Missing Servers ]
                BindableServerEntry matching;
                foreach (ServerEntry server in servers)
                {
                    // Entries are matched by Address, so two servers sharing an address collapse
                    // into one entry.
                    matching = AvailableServers.FirstOrDefault(s => s.Address == server.Address);

                    // Existing entries are updated in place so bound items keep their identity and
                    // selection.
                    if (matching == null)
                        AvailableServers.Add(new BindableServerEntry(server));
                    else
                        matching.CopyFrom(server);
                }
                #endregion

                #region [ Remove Extra Servers ]
                //The index is only advanced when no item was removed, so no entry is skipped.
                if (AvailableServers.Count != servers.Count)
                {
                    // The removal pass only runs when counts differ; after the add pass every
                    // server is present, so equal counts mean nothing extra remains.
                    int i = 0;
                    while (i < AvailableServers.Count)
                    {
                        BindableServerEntry existing = AvailableServers[i];
                        var match = servers.FirstOrDefault(s => s.Address == existing.Address);
                        if (match == null)
                            AvailableServers.RemoveAt(i);
                        else
                            i++;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception updating server list: " + ex.Message, TracingLevel.Warning, this);
            }
        }

    }
}
