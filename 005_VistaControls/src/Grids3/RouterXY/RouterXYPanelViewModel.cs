/*
 * A view model for a router crosspoint panel: it keeps a bindable list of routers in step with the
 * system manager client and shows the current input for a selected output. Startup stores the
 * client and fills the list, and OnDataObjectChanged refreshes it when router data changes.
 * OnDrawingDataUpdate writes the live input for the selected output into SelectedInput. A change
 * to SelectedInput made from the UI is sent to the client as a routing command. Changes coming
 * from drawing data are fenced by isUpdatingSelectedInput so they are not sent back as commands.
 */
using System.Collections.ObjectModel;
using Vista.Net;
using FenvoRix;
using Vista.Controls.Generic;
using System.Windows;
using System.Windows.Data;
using WpfControls.Commands;
using FenvoRix.Bindable;
using System.Windows.Forms;
using Telerik.Windows.Controls;
using System.Linq;
using Vista.SystemManager.Net;
using Vista.SystemManager;
using Vista.Peripherals.Routers;

namespace Vista.Controls.Grids3.RouterXY
{
    /// <summary>
    /// Holds no router state of its own apart from the router list. Routing and crosspoint values
    /// are read from, and written through, the SystemMgrClient given to Startup.
    /// </summary>
    public class RouterXYPanelViewModel : DependencyObject, IControl, IControlClientDataObjectChangedConsumer, IControlDrawingDataUpdateConsumer
                                          , IControlPropertyInfoProvider
    {
        // Properties
        public static readonly DependencyProperty SelectedOutputProperty = DependencyProperty.Register("SelectedOutput", typeof(int), typeof(RouterXYPanelViewModel), new FrameworkPropertyMetadata(-1, onSelectedOutputChanged));
        /// <summary>
        /// Reads the current input for the newly chosen output from the client's drawing data and
        /// shows it as SelectedInput. The default of -1 means no output is selected.
        /// </summary>
        private static void onSelectedOutputChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var f = (RouterXYPanelViewModel)sender;
            if (f != null && f.smc != null && f.smc.DrawingData != null)
            {
                var router = f.SelectedRouter;
                if (router != null)
                {
                    // The flag makes onSelectedInputChanged skip SetRouterOutput, so showing the
                    // existing route does not send it to the router again.
                    f.isUpdatingSelectedInput = true;
                    f.SelectedInput = f.smc.DrawingData.GetRouterInput(router.ID, (int)e.NewValue);
                    f.isUpdatingSelectedInput = false;
                }
            }
        }
        /// <summary>
        /// Is true only while the code itself assigns SelectedInput, which tells a displayed value
        /// apart from a routing request.
        /// </summary>
        private bool isUpdatingSelectedInput = false;
        public static readonly DependencyProperty SelectedInputProperty = DependencyProperty.Register("SelectedInput", typeof(int), typeof(RouterXYPanelViewModel), new FrameworkPropertyMetadata(-1, onSelectedInputChanged));
        /// <summary>
        /// Sends a route only when the output index is in range. For example, with 16 outputs,
        /// output 3 selected and a new value of 7, it calls SetRouterOutput(access, id, 3, 7). With
        /// the default output of -1, nothing is sent.
        /// </summary>
        private static void onSelectedInputChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var f = (RouterXYPanelViewModel)sender;
            if (f != null && f.smc != null && !f.isUpdatingSelectedInput)
            {
                var router = f.SelectedRouter;
                if (router != null && f.SelectedOutput >= 0 && f.SelectedOutput < router.Outputs)
                    f.smc.SetRouterOutput(f.smc.CurrentAccessType, router.ID, f.SelectedOutput, (int)e.NewValue);
            }
        }
        public ObservableCollection<BindableRouterData> Routers { get { return routers; } }
        public int SelectedInput
        {
            get { return (int)GetValue(SelectedInputProperty); }
            set { SetValue(SelectedInputProperty, value); }
        }
        public int SelectedOutput
        {
            get { return (int)GetValue(SelectedOutputProperty); }
            set { SetValue(SelectedOutputProperty, value); }
        }
        /// <summary>
        /// Stores nothing itself and reads the current item of the collection's default view. Any
        /// list bound to Routers that follows the current item therefore shares this selection.
        /// </summary>
        public BindableRouterData SelectedRouter
        {
            get
            {
                if (routers != null)
                {
                    var defView = System.Windows.Data.CollectionViewSource.GetDefaultView(routers);
                    if (defView != null)
                        return defView.CurrentItem as BindableRouterData;
                }
                return null;
            }
            set
            {
                if (routers != null)
                {
                    var defView = System.Windows.Data.CollectionViewSource.GetDefaultView(routers);
                    if (defView != null)
                        defView.MoveCurrentTo(value);
                }
            }
        }
        private ObservableCollection<BindableRouterData> routers = new ObservableCollection<BindableRouterData>();

        protected SystemMgrClient smc;

        public RouterXYPanelViewModel()
        {
        }
        /// <summary>
        /// Merges the client's list into routers by ID instead of rebuilding it. Existing entries
        /// are updated with CopyFrom, so their objects, bindings and the current selection stay in
        /// place.
        /// </summary>
        private void updateRouterList()
        {
            if (smc != null)
            {
                var update = smc.GetRouters(smc.CurrentAccessType);
                if (update != null)
                {
                    foreach (var router in update)
                    {
                        var match = routers.FirstOrDefault(r => r.ID == router.ID);
                        if (match == null) routers.Add(new BindableRouterData(router));
                        else match.CopyFrom(router);
                    }
                    // Advances i only when nothing is removed, because a removal shifts the next
                    // item into slot i. For example, IDs [1,2,3,4] against an update of [2,4]
                    // remove 1, keep 2, remove 3 and keep 4, which leaves [2,4].
                    for (int i = 0; i < routers.Count; )
                    {
                        var router = routers[i];
                        if (update.FirstOrDefault(r => r.ID == router.ID) == null) routers.Remove(router);
                        else i++;
                    }
                }
            }
            // Falls back to the first router when nothing is selected. This also runs when no
            // client is set.
            if (SelectedRouter == null && Routers.Count > 0)
                SelectedRouter = Routers[0];
        }
        private RelayCommand addRouterCommand;
        public RelayCommand AddRouterCommand
        {
            get
            {
                if (addRouterCommand == null)
                    addRouterCommand = new RelayCommand("Add Router", arg =>
                    {
                        if (smc != null)
                        {
                            NewRouterForm dlg = new NewRouterForm(smc);
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                RouterData newRouter = dlg.GetRouterData();
                                smc.AddRouters(smc.CurrentAccessType, new System.Collections.Generic.List<RouterData>() { newRouter });
                                updateRouterList();
                                SelectedRouter = Routers.FirstOrDefault(r => r.ID == newRouter.ID);
                                // Reports the info built from the dialog's data and not from the
                                // list entry.
                                OnPropertyInfoClicked(new RouterInfo(newRouter));
                            }
                        }
                    });
                return addRouterCommand;
            }
        }
        private RelayCommand removeRouterCommand;
        public RelayCommand RemoveRouterCommand
        {
            get
            {
                if (removeRouterCommand == null)
                {
                    // The confirmation does not block. The router is captured in the closure, so a
                    // later change of selection does not change which router is removed.
                    removeRouterCommand = new RelayCommand("Remove Router", obj =>
                    {
                        var router = SelectedRouter;
                        if (router != null)
                        {
                            DialogParameters dlg = new DialogParameters
                            {
                                Content = "Are you sure you want to remove " + router.Name + "?",
                                Header = "Confirmation",
                                Closed = (sender, e) => OnConfirmRemoveRouterDialog_Closed(sender, e, router)
                            };
                            RadWindow.Confirm(dlg);
                        }
                    },
                    obj =>
                    {
                        // Disabled when nothing is selected and for routers whose
                        // IsX20InternalCrosspoint returns true.
                        return SelectedRouter != null && !SelectedRouter.SourceObject.IsX20InternalCrosspoint();
                    });
                }
                return removeRouterCommand;
            }
        }
        /// <summary>
        /// Removes the router only when the dialog closed with a true result and a client is still
        /// set. Afterwards it shows properties for whatever is selected at that point.
        /// </summary>
        private void OnConfirmRemoveRouterDialog_Closed(object sender, WindowClosedEventArgs e, BindableRouterData router)
        {
            if (e.DialogResult.HasValue && e.DialogResult.Value && smc != null)
            {
                smc.RemoveRouter(smc.CurrentAccessType, router.ID);
                // Executed directly, so the command's CanExecute check is not applied here.
                ShowPropertiesCommand.Execute(null);
            }
        }
        private RelayCommand showPropertiesCommand;
        public RelayCommand ShowPropertiesCommand
        {
            get
            {
                if (showPropertiesCommand == null)
                {
                    showPropertiesCommand = new RelayCommand("Show Properties",
                                                             arg =>
                                                             {
                                                                 var router = SelectedRouter;
                                                                 if (router != null)
                                                                     OnPropertyInfoClicked(new RouterInfo(router.SourceObject));
                                                             },
                                                             arg =>
                                                             {
                                                                 return SelectedRouter != null && !SelectedRouter.SourceObject.IsX20InternalCrosspoint();
                                                             });
                }
                return showPropertiesCommand;
            }
        }
        private RelayCommand queryRouterCommand;
        public RelayCommand QueryRouterCommand
        {
            get
            {
                if (queryRouterCommand == null)
                {
                    // Asks the client to query the outputs of the selected router. It does nothing
                    // when no client is set, although its CanExecute only checks the selection.
                    queryRouterCommand = new RelayCommand("Query Router",
                                                          arg =>
                                                          {
                                                              var router = SelectedRouter;
                                                              if (router != null && smc != null)
                                                                  smc.QueryRouterOutputs(smc.CurrentAccessType, router.ID);
                                                          },
                                                          arg =>
                                                          {
                                                              return SelectedRouter != null;
                                                          });
                }
                return queryRouterCommand;
            }
        }

        /// <summary>
        /// Must run before the commands and handlers do any work, since each of them is a no-op
        /// while smc is null.
        /// </summary>
        public void Startup(SystemMgrClient smc)
        {
            this.smc = smc;
            updateRouterList();
        }
        /// <summary>
        /// Only drops the client. The router list and the selection keep their last values.
        /// </summary>
        public void Shutdown()
        {
            this.smc = null;
        }
        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Tests the Routers bit of the change flags, so other kinds of data changes leave the
            // list alone.
            if ((e.ChangeTypes & DataTypes.Routers) > 0)
                updateRouterList();
        }

        public event PropertyInfoHandler PropertyInfoClicked;
        /// <summary>
        /// Hands the info object to whoever is subscribed, such as a properties panel. Nothing
        /// happens when there are no subscribers.
        /// </summary>
        protected void OnPropertyInfoClicked(InfoBase info)
        {
            if (PropertyInfoClicked != null)
                PropertyInfoClicked(this, info);
        }

        /// <summary>
        /// Applies the same range check as a routing request, so the default of -1 or an index past
        /// the router's output count is ignored.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            var output = SelectedOutput;
            var router = SelectedRouter;
            if (router != null && output >= 0 && output < router.Outputs)
            {
                // Sets the flag for the same reason as in onSelectedOutputChanged: a refresh from
                // drawing data must not become a routing command.
                isUpdatingSelectedInput = true;
                SelectedInput = data.GetRouterInput(router.ID, output);
                isUpdatingSelectedInput = false;
            }
        }
    }
}
