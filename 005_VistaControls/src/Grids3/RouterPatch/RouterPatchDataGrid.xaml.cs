/*
 * Shows and edits the output patch of one router picked in a combo box. Startup and router-change
 * notifications reload the router list from the SystemMgrClient and only set a flag. The next
 * drawing update then rebinds the combo box, keeps the same router selected by ID, and rebuilds
 * the grid. Committed cell edits, Disconnect All and the unity patch each send an updated router
 * back through AddRouters. Startup must run first, because refreshData and the edit handler use
 * smc.
 */
using Vista.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using FenvoRix;
using Vista.Extensions;
using Vista.Net;
using Vista.Peripherals.Routers;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids3.RouterPatch
{
    public partial class RouterPatchDataGrid : UserControl, IControl, IControlClientDataObjectChangedConsumer, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider
    {
        private SystemMgrClient smc;
        private IList<RouterData> routers;
        /// <summary>
        /// Set by refreshData and cleared by OnDrawingDataUpdate, so controls are only touched
        /// during a drawing update, and only once per reload.
        /// </summary>
        private bool pushDataToControlsOnDrawingDataUpdate;

        public RouterPatchDataGrid()
        {
            InitializeComponent();
        }

        private void cbRouter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var router = cbRouter.SelectedValue as RouterData;
                if (router == null) return;
                // Outputs with no stored patch get a placeholder with ID int.MinValue ("Not
                // Connected") and input -1, so every output from 0 to Outputs-1 has a row. For
                // example, with Outputs 4 and patches on 0 and 2, rows 1 and 3 are added.
                var patches = router.Patch.Values.ToList();
                for (int x = 0; x < router.Outputs; x++)
                {
                    if (!patches.Any(patch => patch.RouterOutput == x))
                        patches.Add(new Vista.Peripherals.Routers.RouterPatch { DownstreamRouterID = int.MinValue, RouterOutput = x, DownstreamRouterInput = -1 });
                }
                // Placeholders are appended at the end, so sorting by output number puts them back
                // in place.
                patches.Sort((x, y) => x.RouterOutput - y.RouterOutput);
                grid.ItemsSource = patches;

                // Keys sort ascending, so int.MinValue, -2 and -1 come before the router IDs in
                // the downstream column.
                var list = new SortedList<int, string>();

                foreach (var r in routers)
                {
                    if (r.ID != router.ID)
                        list.Add(r.ID, r.Name);
                }
                // Internal-crosspoint routers get the extra -2 target, lose the properties and
                // disconnect buttons, and make the grid read-only.
                if (router.IsX20InternalCrosspoint())
                {
                    list.Add(-2, "Direct to Layer (Linear Cut)");
                    btnShowProperties.IsEnabled = false;
                    btnDisconnect.IsEnabled = false;
                }
                else
                {
                    btnShowProperties.IsEnabled = true;
                    btnDisconnect.IsEnabled = true;
                }
                list.Add(-1, "Direct to Layer");
                list.Add(int.MinValue, "Not Connected");
                downstreamIDColumn.ItemsSource = list;

                grid.IsReadOnly = router.IsX20InternalCrosspoint();
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the grid keeps whatever it showed before.
                TraceQueue.Warn(this, "Exception loading grid: " + ex.Message);
            }
        }

        private void btnDisconnectAll_Click(object sender, RoutedEventArgs e)
        {
            var router = cbRouter.SelectedValue as RouterData;
            if (smc != null && router != null)
            {
                // The router is sent with an empty patch; the rebuild below then shows every
                // output as a "Not Connected" placeholder.
                router.Patch.Clear();
                smc.AddRouters(smc.CurrentAccessType, new List<RouterData> { router });
            }
            cbRouter_SelectionChanged(this, null);
        }

        private void btnPatchUnity_Click(object sender, RoutedEventArgs e)
        {
            var router = cbRouter.SelectedValue as RouterData;
            if (smc != null && router != null)
            {
                RouterSelectionForm form = new RouterSelectionForm(smc, router.ID);
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The patch is built against the router chosen in the dialog; Cancel sends
                    // nothing, but the grid is still rebuilt.
                    RouterPatchHelper.BuildDefaultPatch(smc, router, form.SelectedRouter, RouterX20AnalogPatch.Both);

                    smc.AddRouters(smc.CurrentAccessType, new List<RouterData>(){router});
                }
            }
            cbRouter_SelectionChanged(this, null);
        }

        private void btnShowProperties_Click(object sender, RoutedEventArgs e)
        {
            var router = cbRouter.SelectedValue as RouterData;
            if (router == null) return;
            var routerInfo = new RouterInfo(router);
            OnPropertyInfoClicked(routerInfo);
        }

        #region IControl
        public void Startup(SystemMgrClient smc)
        {
            this.smc = smc;
            refreshData();
        }

        public void Shutdown()
        {
            smc = null;
        }
        #endregion
        #region IControlPropertyInfoProvider
        public event PropertyInfoHandler PropertyInfoClicked;

        protected void OnPropertyInfoClicked(InfoBase info)
        {
            if (PropertyInfoClicked != null) PropertyInfoClicked.Invoke(this, info);
        }

        #endregion
        #region IControlClientDataObjectChangedConsumer
        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Only changes that include the Routers flag in the change mask trigger a reload.
            if ((e.ChangeTypes & DataTypes.Routers) > 0)
            {
                refreshData();
            }
        }

        private void refreshData()
        {
            routers = smc.GetRouters(smc.CurrentAccessType);
            pushDataToControlsOnDrawingDataUpdate = true;
        }
        #endregion
        #region IControlDrawingDataUpdateConsumer
        public void OnDrawingDataUpdate(DrawingData data)
        {
            if (pushDataToControlsOnDrawingDataUpdate)
            {
                try
                {
                    if (smc == null || routers == null) return;
                    // The reloaded list holds new objects, so the old selection is found again by
                    // ID. If none is found it falls back to the first router, or to no selection
                    // if the list is empty.
                    var selected = cbRouter.SelectedValue as RouterData;
                    RouterData sSelected = null;
                    if (selected != null)
                        sSelected = routers.FirstOrDefault(r => r.ID == selected.ID);
                    cbRouter.ItemsSource = routers;
                    if (sSelected != null)
                        cbRouter.SelectedValue = sSelected;
                    else
                        if (routers.Count > 0)
                            cbRouter.SelectedValue = routers[0];

                    // Called directly so the grid and downstream list are rebuilt even when the
                    // selected item did not change.
                    cbRouter_SelectionChanged(cbRouter, null);
                }
                finally
                {
                    // The flag is cleared even if rebinding throws, so a failed push is not
                    // retried until the next reload.
                    pushDataToControlsOnDrawingDataUpdate = false;
                }
            }
        }
        #endregion

        private void DataGrid_CellEditEnding(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.EditAction == GridViewEditAction.Commit)
            {
                var router = cbRouter.SelectedValue as RouterData;
                var patch = e.Cell.ParentRow.DataContext as Vista.Peripherals.Routers.RouterPatch;
                if (patch != null && router != null)
                {
                    if (e.EditingElement is TextBox)
                    {
                        int value;
                        string newValue = ((TextBox)e.EditingElement).Text;
                        // Users type 1-based input numbers, which are stored 0-based: typing 3
                        // stores 2. Empty or non-numeric text leaves the input unchanged.
                        if (!string.IsNullOrEmpty(newValue) && Int32.TryParse(newValue, out value))
                            patch.DownstreamRouterInput = value - 1;
                    }
                    else
                        if (e.EditingElement is RadComboBox)
                        {
                            var combo = (RadComboBox)e.EditingElement;
                            // Only integer values are written, which matches the SortedList keys
                            // used as the column's items.
                            if (combo.SelectedValue is Int32)
                                patch.DownstreamRouterID = (int)combo.SelectedValue;
                        }

                    // The edit is applied to the router instance held by smc, looked up by ID, not
                    // to the combo box's object.
                    var routers = this.smc.GetRouters(smc.CurrentAccessType);
                    if (routers != null)
                    {
                        router = routers.FirstOrDefault(r => r.ID == router.ID);
                        if (router != null)
                        {
                            // A target of -1 or an existing router ID is stored. Any other value,
                            // including int.MinValue and -2 unless a router has that ID, removes
                            // the output's patch entry.
                            if (patch.DownstreamRouterID == -1 || routers.FirstOrDefault(r => r.ID == patch.DownstreamRouterID) != null)
                                router.SetRouterOutputPatch(patch.RouterOutput, patch.DownstreamRouterID, patch.DownstreamRouterInput);
                            else
                                router.Patch.Remove(patch.RouterOutput);

                            // The copy is cleaned of int.MinValue placeholder entries before
                            // sending. x only advances when nothing was removed, because RemoveAt
                            // shifts the later entries down.
                            router = new RouterData(router);

                            int x = 0;
                            while (x < router.Patch.Count)
                            {
                                var value = router.Patch.Values[x];
                                if (value.DownstreamRouterID == Int32.MinValue)
                                    router.Patch.RemoveAt(x);
                                else x++;
                            }
                            this.smc.AddRouters(this.smc.CurrentAccessType, new List<RouterData>() { router });
                        }
                    }
                }
            }
        }
    }
}
