/*
 * Edits one function key in a property panel. When the info object or the system data changes, the
 * key is fetched from the system manager client into current. pushToControls then copies its
 * fields into the controls and shows only the option panel for that key's type. setFromControls
 * writes the control values back onto the same key and stores it with AddFunctionKey. The updating
 * flag stops these two methods from re-entering each other, and the Editing flag holds off pushes
 * while the user is typing. Drop-down lists are rebound with their change handlers detached, and
 * the layer and device check lists are rebuilt when the drawing's layer count changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using FenvoRix;
using Vista.Extensions;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.PropertyPanels;
using Vista.Net;

using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;

using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager.Net;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Net;
using Vista.Controls.PropertyPanels.CommonControls;
using MultiviewerPresetType = FenvoRix.MultiviewerPresetType;
using MultiviewerConfigData = FenvoRix.Multiviewer.MultiviewerConfigData;
using Telerik.WinControls.UI.Data;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    public partial class FunctionKeyPanel : PropertyPanelBase
    {
        /// <summary>
        /// Latest drawing data. It is replaced both by drawing updates and by pushSalvoPanel, which
        /// fetches it again before listing router outputs.
        /// </summary>
        private DrawingData drawingData;
        /// <summary>
        /// The function key being edited. It is fetched again when function key data changes, and
        /// setFromControls changes it in place before storing it.
        /// </summary>
        private FunctionKey current;
        /// <summary>
        /// Set while controls are being filled or read. pushToControls and setFromControls both
        /// return early while it is set, so handlers fired by control changes during a push cannot
        /// write the key back.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Layer count that the layer check list was built from. It is compared with the drawing's
        /// key frame count to decide when to rebuild both check lists.
        /// </summary>
        private int initializedLayerCount;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the controls, then fills the fixed drop-downs from enum values. Each item carries
        /// its enum value, so SelectedValue can be set and read as that enum.
        /// </summary>
        public FunctionKeyPanel()
        {
            InitializeComponent();

            InitializePanelStartState(ScrollablePanelHost.PanelContainer);

            // Cleared first so the list holds only the enum values added below.
            cbNetworkCommandType.Items.Clear();
            foreach (NetworkCommandType cmdType in Enum.GetValues(typeof(NetworkCommandType)))
            {
                cbNetworkCommandType.Items.Add(new RadListDataItem(cmdType.ToString(), cmdType));
            }

            // The same labels and values go into both freeze drop-downs, so layer and device
            // freeze keys share one action list.
            foreach (FreezeKeyAction action in Enum.GetValues(typeof(FreezeKeyAction)))
            {
                string strAction = action.ToString();


                // The members with values 0 and 1 get display text in place of their enum names.
                // Any other member keeps its ToString text.
                if (action == 0)
                    strAction = "Freeze";

                if ((int)action == 1)
                    strAction = "Un-Freeze";

                cbFreezeAction.Items.Add(new RadListDataItem(strAction, action));
                cbDeviceFreezeAction.Items.Add(new RadListDataItem(strAction, action));
            }

            foreach (BackupSourcePresetAction action in Enum.GetValues(typeof(BackupSourcePresetAction)))
            {
                cbBackupSourceAction.Items.Add(new RadListDataItem(action.ToString(), action));
            }
        }

        /// <summary>
        /// When the panel moves to another info object during an edit, the pending edit is written
        /// to current. current still holds the key being left, because it is only fetched again on
        /// a data change.
        /// </summary>
        protected override void OnInfoBaseChanging(InfoBase info)
        {
            base.OnInfoBaseChanging(info);

            if (Editing)
            {
                // Cleared first because setFromControls does nothing while Editing is set.
                Editing = false;
                setFromControls();
            }
        }

        /// <summary>
        /// Choosing a running multiviewer output reloads the preset list with the inactive
        /// configurations on that output's frame.
        /// </summary>
        private void CboMultiViewerOutputListOnSelectedValueChanged(object sender, EventArgs eventArgs)
        {
            GetAndSetMultiviewerPresetsBasedOnOutput(cboMultiviewerOutputList.SelectedValue as MultiviewerConfigData);
        }

        /// <summary>
        /// Starts the salvo router selector with the same client before the check lists are built,
        /// because their sizes come from the client's layer and device counts.
        /// </summary>
        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);

            cbSalvoRouter.Startup(smc);

            InitializeLayerAndDeviceLists();
        }

        public override void Shutdown()
        {
            base.Shutdown();

            cbSalvoRouter.Shutdown();
        }

        /// <summary>
        /// Builds the layer check list in reverse so the highest layer comes first. For example,
        /// four layers give items with LayerID 3, 2, 1, 0, shown as Layer 4 down to Layer 1. With
        /// no client, both lists end up empty.
        /// </summary>
        private void InitializeLayerAndDeviceLists()
        {
            lstCheckAbsolute.Items.Clear();
            int layerNum = smc?.GetLayerCount(smc.CurrentAccessType) ?? 0;
            for (int i = 0; i < layerNum; i++)
            {
                lstCheckAbsolute.Items.Add(new AbsoluteLayerCheckboxItem()
                {
                    LayerID = layerNum - i - 1,
                });
            }

            int deviceNum = smc?.GetDevices(smc.CurrentAccessType)?.Count ?? 0;
            // Device items are capped at the larger of 8 and half the layer count. For example, 24
            // layers give a cap of 12, so 20 devices show as 12 items; 10 layers give a cap of 8.
            // Device IDs run from 0 upward.
            int cap = Math.Max(8, layerNum / 2);
            if (deviceNum > cap)
                deviceNum = cap;

            lstCheckDevices.Items.Clear();
            for (int i = 0; i < deviceNum; i++)
            {
                lstCheckDevices.Items.Add(new DeviceCheckboxItem()
                {
                    DeviceID = i,
                });
            }
            // Stored after both lists are filled. With no client this is 0, so a later drawing
            // update that has key frames triggers a rebuild.
            initializedLayerCount = layerNum;
        }

        /// <summary>
        /// A new info object may differ in every respect, so all data types are reloaded as if
        /// every kind of data had changed.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
        }

        /// <summary>
        /// Passes the drawing to the salvo router selector and keeps it. The check lists are
        /// rebuilt when the number of key frames no longer matches the layer count they were built
        /// for.
        /// </summary>
        protected override void OnDrawingDataUpdate(Object sender, DrawingData e)
        {
            base.OnDrawingDataUpdate(sender, e);

            cbSalvoRouter.OnDrawingDataUpdate(e);
            drawingData = e;

            if (initializedLayerCount != drawingData.DrawingKeyFrames.Count)
                InitializeLayerAndDeviceLists();
        }

        /// <summary>
        /// Reloads in a fixed order: fetch the key, refill the drop-downs its type needs, then push
        /// values into the controls last. This way selections are matched against the freshly
        /// loaded items. Nothing happens until both an info object and a client are present.
        /// </summary>
        protected override void OnDataObjectChanged(Object sender, DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(sender, e);

            if (infoObject == null || smc is null)
                return;

            // The info object's ID is used as the function key ID passed to the client.
            if (e.ChangeTypes.HasFlag(DataTypes.FunctionKeys))
                current = smc.GetFunctionKey(smc.CurrentAccessType, infoObject.ID);

            // Only the list used by the current key type is filled. Backup source keys see only
            // sources whose backup type is not None.
            if (e.ChangeTypes.HasFlag(DataTypes.Sources))
            {
                if (current is AssignSourceKey)
                    GetAndSetSourceList(cbSource, smc.GetSources(smc.CurrentAccessType).Values.Cast<Source>());
                else if (current is BackupSourcePresetKey)
                    GetAndSetSourceList(
                        cbBackupSourceList,
                        smc.GetSources(smc.CurrentAccessType).Values.Cast<Source>().Where(x => x.BackupType != SourceBackup.None)
                    );
                else if (current is SelectOutputAuxKey)
                    GetAndSetSourceList(cbAuxSource, smc.GetSources(smc.CurrentAccessType).Values.Cast<Source>());
            }

            // Output configuration changes refill the aux output list for aux keys, and the
            // running multiviewer list for multiviewer preset keys.
            if (e.ChangeTypes.HasFlag(DataTypes.OutputConfigs))
            {
                if (current is SelectOutputAuxKey)
                    GetAndSetOutputList(cbOutputs, smc.GetUserOutputConfigs(smc.CurrentAccessType).Values.Cast<OutputConfig>());
            }

            if (e.ChangeTypes.HasFlag(DataTypes.OutputConfigs))
            {
                if (current is MultiViewerPresetKey)
                    GetAndSetMultiViewerActiveConfigurations();
            }

            // Pushed after the lists above are filled, so values can be matched against their
            // items.
            if (e.ChangeTypes.HasFlag(DataTypes.FunctionKeys))
                pushToControls();
        }

        /// <summary>
        /// Rebinds the running multiviewer list with both handlers detached, so setting the data
        /// source and clearing the selection neither reloads presets nor writes the key back. The
        /// selection is left empty; pushToControls later selects the entry that matches the key's
        /// active multiviewer.
        /// </summary>
        private void GetAndSetMultiViewerActiveConfigurations()
        {
            // remove for now
            cboMultiviewerOutputList.SelectedIndexChanged -= CboMultiViewerOutputListOnSelectedValueChanged;
            cboMultiviewerOutputList.SelectedIndexChanged -= edit_Complete;

            // get list
            cboMultiviewerOutputList.DataSource = smc.GetActiveMultiviewerConfigs(smc.CurrentAccessType);
            cboMultiviewerOutputList.DisplayMember = "Name";
            cboMultiviewerOutputList.SelectedValue = null;

            // add back
            cboMultiviewerOutputList.SelectedIndexChanged += CboMultiViewerOutputListOnSelectedValueChanged;
            // The handlers are re-added in this order, so a user selection reloads the preset list
            // before edit_Complete writes the key back.
            cboMultiviewerOutputList.SelectedIndexChanged += edit_Complete;
        }

        private void GetAndSetMultiviewerPresetsBasedOnOutput(MultiviewerConfigData output)
        {
            // A null output leaves the preset list as it is.
            if (output == null)
                return;

            // remove for now
            cboPresetList.SelectedIndexChanged -= edit_Complete;

            // get list
            cboPresetList.DataSource = GetMultiviewerInactiveConfigurations(output.FrameId);
            cboPresetList.DisplayMember = "PresetName";
            // The selection is cleared while edit_Complete is detached; selecting the key's preset
            // again is left to pushToControls.
            cboPresetList.SelectedValue = null;

            // add back
            cboPresetList.SelectedIndexChanged += edit_Complete;
        }

        /// <summary>
        /// Binds the sources to a drop-down that displays each Name, with edit_Complete detached so
        /// the rebinding does not write the key back. The sequence is turned into a list before
        /// binding.
        /// </summary>
        private void GetAndSetSourceList(ZenrolioRadDropDownList control, IEnumerable<Source> sources)
        {
            // remove for now
            control.SelectedIndexChanged -= edit_Complete;

            // set config list
            control.DataSource = sources.ToList();
            control.DisplayMember = "Name";

            // add back
            control.SelectedIndexChanged += edit_Complete;
        }

        /// <summary>
        /// Works like GetAndSetSourceList, but for output configurations.
        /// </summary>
        private void GetAndSetOutputList(ZenrolioRadDropDownList control, IEnumerable<OutputConfig> outputs)
        {
            // remove for now
            control.SelectedIndexChanged -= edit_Complete;

            // set config list
            control.DataSource = outputs.ToList();
            control.DisplayMember = "Name";

            // add back
            control.SelectedIndexChanged += edit_Complete;
        }

        /// <summary>
        /// Builds the preset choices for one frame. Each inactive multiviewer configuration on that
        /// frame becomes a Multiviewer preset carrying the configuration's ID. Two entries with ID
        /// -1 follow, one for the operator monitor type and one for the input configuration type.
        /// For example, two inactive configurations on the frame give four entries.
        /// </summary>
        private IEnumerable<MultiViewerPreset> GetMultiviewerInactiveConfigurations(int frameId)
        {
            // make a list from getting the frame configurations, filtering for just the current frame, then 
            //  select mv presets where needed
            var configs = smc.GetInactiveMultiviewerConfigs(smc.CurrentAccessType)
                .Where((c) => c.FrameId == frameId)
                .Select(data => new MultiViewerPreset(data.Name, -1, data.ID, MultiviewerPresetType.Multiviewer))
                .ToList();

            // add 2 new fake ones
            configs.Add(new MultiViewerPreset("Load Op Mon", -1, -1, MultiviewerPresetType.OperatorMonitor));
            configs.Add(new MultiViewerPreset("Load Source Mon", -1, -1, MultiviewerPresetType.InputConfig));

            return configs;
        }

        /// <summary>
        /// Copies the current key into the controls, selects drop-down items by matching values
        /// against the loaded items, and finally shows only the panel for the key's type. It does
        /// nothing while there is no key, while the user is editing, or while a push or write-back
        /// is already running.
        /// </summary>
        protected void pushToControls()
        {
            if (current == null || Editing || updating)
                return;

            try
            {
                updating = true;

                // Layout is suspended while many controls change, and resumed with a layout pass
                // in finally.
                ScrollablePanelHost.PanelContainer.SuspendLayout();

                string targetPanelName = string.Empty;

                txtName.Text = current.Name;
                if (current != null)
                    FunctionKeyColPanel.HeaderText = $"Function Key (ID: {current.ID})";
                else
                    FunctionKeyColPanel.HeaderText = "<Null>";

                // Keys that support relative mode offer both radio buttons, and the layer list is
                // enabled only in absolute mode. Keys without relative support are always shown as
                // absolute.
                if (current.SupportsRelative)
                {
                    rbRelative.Enabled = true;

                    if (current.Absolute)
                    {
                        rbAbsolute.IsChecked = true;
                        lstCheckAbsolute.Enabled = true;
                    }
                    else
                    {
                        rbRelative.IsChecked = true;
                        lstCheckAbsolute.Enabled = false;
                    }

                    // Clears earlier selections and checks, then selects and checks exactly the
                    // items whose LayerID appears in the key's AbsoluteLayers. A null
                    // AbsoluteLayers leaves every item unchecked.
                    lstCheckAbsolute.SelectedItems.Clear();
                    lstCheckAbsolute.UncheckAllItems();
                    ListViewDataItem[] selectedItems = lstCheckAbsolute.Items
                        .Where(x => current.AbsoluteLayers?.Any(layerID => layerID == ((AbsoluteLayerCheckboxItem)x.Value).LayerID) ?? false)
                        .ToArray();
                    lstCheckAbsolute.Select(selectedItems);
                    lstCheckAbsolute.CheckSelectedItems();
                }
                else
                {
                    rbRelative.Enabled = false;
                    rbAbsolute.IsChecked = true;
                    lstCheckAbsolute.Enabled = true;
                }

                // Each key type fills its own fields and names the collapsible panel to show. A
                // type not listed here leaves targetPanelName empty, so only the key header panel
                // and, for relative-capable keys, the absolute/relative panel stay visible.
                if (current is RouterSalvoKey)
                {
                    targetPanelName = SalvoColPanel.Name;
                    pushSalvoPanel(current as RouterSalvoKey);
                }
                else if (current is StillLoaderKey)
                {
                    targetPanelName = StillColPanel.Name;
                    StillLoaderKey key = current as StillLoaderKey;
                    txtStillImage.Text = key.FileName;
                }
                else if (current is PositionOffsetKey)
                {
                    targetPanelName = PositionOffsetColPanel.Name;
                    PositionOffsetKey key = current as PositionOffsetKey;
                    // The key holds the offsets as floats; they are converted to decimal for the
                    // spin boxes.
                    udOffsetHorizontal.Value = (decimal)key.HOffset;
                    udOffsetVertical.Value = (decimal)key.VOffset;
                    udOffsetDuration.Value = key.Duration;
                }
                else if (current is AssignSourceKey)
                {
                    targetPanelName = SourceColPanel.Name;
                    AssignSourceKey key = current as AssignSourceKey;
                    // The source is matched by the item's display text. If no item matches, the
                    // box text is cleared so a source from an earlier key is not left showing.
                    bool found = false;
                    foreach (RadListDataItem item in cbSource.Items)
                    {
                        if (item.Text == key.Source)
                        {
                            cbSource.SelectedItem = item;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        cbSource.Text = string.Empty;
                }
                else if (current is FreezeLayerKey)
                {
                    targetPanelName = LayerFreezeColPanel.Name;
                    FreezeLayerKey key = current as FreezeLayerKey;
                    cbFreezeAction.SelectedValue = key.Freeze;
                }
                else if (current is FreezeDeviceKey)
                {
                    targetPanelName = DeviceFreezeColPanel.Name;
                    FreezeDeviceKey key = current as FreezeDeviceKey;
                    // The key stores freeze as a bool, which is mapped onto the two actions of the
                    // shared enum list.
                    cbDeviceFreezeAction.SelectedValue = key.FreezeEnabled ? FreezeKeyAction.Freeze : FreezeKeyAction.UnFreeze;
                    chkDeviceFreezeTop.Checked = key.SetTopLayer;
                    chkDeviceFreezeBottom.Checked = key.SetBottomLayer;

                    // The selected device IDs are read from the key's AbsoluteLayers, the same
                    // field the layer list uses; setFromControls writes the checked device IDs
                    // back into it.
                    lstCheckDevices.SelectedItems.Clear();
                    lstCheckDevices.UncheckAllItems();
                    ListViewDataItem[] selectedItems = lstCheckDevices.Items
                        .Where(x => current.AbsoluteLayers?.Any(deviceID => deviceID == ((DeviceCheckboxItem)x.Value).DeviceID) ?? false)
                        .ToArray();
                    lstCheckDevices.Select(selectedItems);
                    lstCheckDevices.CheckSelectedItems();

                    // highlight any checked border
                    foreach (var dataItem in lstCheckDevices.Items)
                    {
                        // Every item gets a border color on each push, so an item unchecked since
                        // the last push loses its highlight.
                        if(dataItem.CheckState == ToggleState.On)
                            dataItem.BorderColor = Color.FromArgb(30, 153, 255);
                        else
                            dataItem.BorderColor = Color.FromArgb(31, 31, 31);
                    }

                }
                else if (current is ScriptRecallKey)
                {
                    targetPanelName = ExternalScriptRecallColPanel.Name;
                    ScriptRecallKey key = current as ScriptRecallKey;
                    // A null server address shows as empty text, and setFromControls turns empty
                    // text back into null.
                    txtCmdKeyIP.Text = key.ServerIP == null ? string.Empty : key.ServerIP.ToString();
                    udCmdKeyScript.Value = key.ScriptID;
                    udCmdKeyCue.Value = key.CueID;
                }
                else if (current is MixBackgroundKey)
                {
                    targetPanelName = MixBackgroundColPanel.Name;
                    MixBackgroundKey key = current as MixBackgroundKey;
                    udBackgroundDuration.Value = key.Duration;
                }
                else if (current is NetworkCommandKey)
                {
                    targetPanelName = NetworkCommandColPanel.Name;
                    NetworkCommandKey key = current as NetworkCommandKey;
                    // Selecting by value works because the constructor stored each
                    // NetworkCommandType as its item's value.
                    cbNetworkCommandType.SelectedValue = key.CommandType;
                    txtNetworkCommandCmd.Text = key.Command;
                    udNetworkCommandPort.Value = key.Port;
                    txtNetworkCommandIP.Text = key.ServerAddress;
                }
                else if (current is MultiViewerPresetKey multiKey)
                {
                    // Nothing is selected when the key has no preset. Otherwise the running
                    // multiviewer is matched by ID, and the preset by its inactive ID, type, tag
                    // and input. Operator monitor or input configuration presets have no name and
                    // an inactive ID of -1; for these, if the strict match fails, a looser match
                    // on ID and type is tried.
                    targetPanelName = MultiViewerPresetColPanel.Name;

                    // if there is already a multiviewer key running, then set selected index to it
                    if (multiKey.Preset != null)
                    {
                        // check for running multiviewers
                        cboMultiviewerOutputList.SelectedItem = cboMultiviewerOutputList.Items.FirstOrDefault(x => x.Value is MultiviewerConfigData data && data.ID == multiKey.Preset.ActiveMultiviewerId);
                        
                        // check for PIP presets
                        var preset = cboPresetList.Items.FirstOrDefault(x => x.Value is MultiViewerPreset data && data.InactiveMultiviewerId == multiKey.Preset.InactiveMultiviewerId && data.PresetType == multiKey.Preset.PresetType && data.Tag == multiKey.Preset.Tag && data.InputId == multiKey.Preset.InputId);
                        
                        // check for opmon/input config presets (wants the preset name set to be empty, and ids to be -1)
                        if (preset == null &&
                            multiKey.Preset.InactiveMultiviewerId == -1 &&
                            string.IsNullOrWhiteSpace(multiKey.Preset.PresetName) &&
                            multiKey.Preset.PresetType != MultiviewerPresetType.Multiviewer)
                        {
                            // The looser match compares only the inactive ID and the type, which
                            // finds the entries with ID -1 added by
                            // GetMultiviewerInactiveConfigurations.
                            preset = cboPresetList.Items.FirstOrDefault(x =>
                            {
                                var data = x.Value as MultiViewerPreset;
                                return data?.InactiveMultiviewerId == multiKey.Preset.InactiveMultiviewerId
                                       && data.PresetType == multiKey.Preset.PresetType;
                            });
                        }

                        // set index
                        cboPresetList.SelectedItem = preset;
                    }
                }
                else if (current is BackupSourcePresetKey backupKey)
                {
                    targetPanelName = UseBackupColPanel.Name;

                    // The primary source is matched by name against the filtered list. No match
                    // leaves the selection null, and FillBackupSourceLabels then shows both labels
                    // as not set.
                    cbBackupSourceList.SelectedItem = cbBackupSourceList.Items.FirstOrDefault((i) =>
                    {
                        return i.Value is Source source && source.Name == backupKey.SourceName;
                    });
                    cbBackupSourceAction.SelectedValue = backupKey.Action;
                    chbImmediateSwitch.Checked = backupKey.ImmediateSwitch;

                    FillBackupSourceLabels(backupKey);
                }
                else if (current is SelectOutputAuxKey auxKey)
                {
                    targetPanelName = SelectOutputAuxColPanel.Name;

                    // The output is matched by ID and the aux source by name; either can end up
                    // with no selection.
                    cbOutputs.SelectedItem = cbOutputs.Items.FirstOrDefault((i) =>
                    {
                        return i.Value is OutputConfig config && config.ID == auxKey.OutputId;
                    });
                    cbAuxSource.SelectedItem = cbAuxSource.Items.FirstOrDefault((i) =>
                    {
                        return i.Value is Source source && source.Name == auxKey.Source;
                    });
                }

                // Runs after the type branches, so panel visibility follows the current key's
                // type.
                SetVisiblePanels(targetPanelName);
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown. Controls set before the failure keep their
                // new values, and panel visibility is not updated.
                TraceQueue.Warn(this, $"Exception pushing to controls: {e.Message}");
            }
            finally
            {
                updating = false;
                ScrollablePanelHost.PanelContainer.ResumeLayout(true);
            }
        }

        /// <summary>
        /// The labels show the stored backup source and type only while a primary source is
        /// selected. An empty name, a None type, or a type value outside the enum each show as not
        /// set.
        /// </summary>
        private void FillBackupSourceLabels(BackupSourcePresetKey backupKey)
        {
            if (cbBackupSourceList.SelectedItem == null)
            {
                lblBackupType.Text = "< not set >";
                lblBackupSource.Text = "< not set >";
            }
            else
            {
                lblBackupSource.Text = String.IsNullOrWhiteSpace(backupKey.BackupSourceName) ? "< not set >" : backupKey.BackupSourceName;
                if (Enum.IsDefined(typeof(SourceBackup), backupKey.BackupType))
                    lblBackupType.Text = backupKey.BackupType == SourceBackup.None ? "< not set >" : backupKey.BackupType.ToString();
                else
                    lblBackupType.Text = "< not set >";
            }
        }

		/// <summary>
		/// Shows the named option panel and the key header panel and hides the other collapsible
		/// panels. The two special panels are then set on their own: the device list only for
		/// device freeze, and the absolute/relative panel only for keys that support relative mode.
		/// </summary>
		private void SetVisiblePanels(string visibleOptionsPanel)
		{
			foreach (ZenrolioRadCollapsiblePanel panel in ScrollablePanelHost.PanelContainer.Controls.OfType<ZenrolioRadCollapsiblePanel>())
			{
                if (panel.Name == "AbsoluteRelativeColPanel" || panel.Name == "SelectedDeviceColPanel")      // Panel is always visible
                {
                }
                else
                    panel.Visible = panel.Name == visibleOptionsPanel || panel.Name == "FunctionKeyColPanel"; // First panel is always visible
			}

            // Compared against a literal name, so this depends on DeviceFreezeColPanel.Name
            // keeping that value.
            SelectedDeviceColPanel.Visible = visibleOptionsPanel == "DeviceFreezeColPanel";
            AbsoluteRelativeColPanel.Visible = current.SupportsRelative;

			ExpandFirstPanelIfNone();
		}


		/// <summary>
		/// Sets the Function key from the current control settings.
		/// </summary>
		protected void setFromControls()
		{
			// Guarded the same way as pushToControls, and also skipped with no client. Callers
			// must clear Editing first, as OnEditComplete and OnInfoBaseChanging do, or nothing is
			// written.
			if (current is null || updating || Editing || smc is null)
				return;

			try
			{
				updating = true;

				if (current is null)
					return;

				// Common controls
				if (current.SupportsRelative)
				{
					// In absolute mode the checked layers replace AbsoluteLayers. Switching to
					// relative leaves the stored layer list untouched.
					if (rbAbsolute.IsChecked)
					{
						current.Absolute = true;

							List<int> selectedLayersIDs = new List<int>();
							foreach (var x in lstCheckAbsolute.CheckedItems.Select(x => (AbsoluteLayerCheckboxItem)x.Value))
							{
								selectedLayersIDs.Add(x.LayerID);								
							}							
							current.AbsoluteLayers = selectedLayersIDs.ToArray();
					}
					else
					{
						current.Absolute = false;
					}
				}

				// function specific controls
				if (current is RouterSalvoKey)
				{
					// Each key type copies its own controls onto the key. An assign source key is
					// left unchanged while no source is selected.
					RouterSalvoKey salvoKey = current as RouterSalvoKey;
					setRouterSalvoFromControls(salvoKey);
				}
				else if (current is StillLoaderKey)
				{
					StillLoaderKey loaderKey = current as StillLoaderKey;

					string text = txtStillImage.Text;
					// A chosen image outside the image folder is copied into that folder, unless a
					// file with the same name already exists there. The key keeps only the file
					// name, and empty text clears it.
					if (text.Length > 0)
					{
						// get the file name
						string fileName = Path.GetFileName(text);
						// set path to image folder
						string imageFile = Path.Combine(smc.ImageFolder, fileName);
						// copy the image if needed
						if (File.Exists(text) && !Path.GetDirectoryName(text).Equals(smc.ImageFolder) && !File.Exists(imageFile))
							File.Copy(text, imageFile);
						// store only file name
						loaderKey.FileName = fileName;
					}
					else
						loaderKey.FileName = string.Empty;
				}
				else if (current is PositionOffsetKey)
				{
					PositionOffsetKey posKey = current as PositionOffsetKey;
					// Spin box decimals are narrowed to float and int for the key.
					posKey.HOffset = (float)udOffsetHorizontal.Value;
					posKey.VOffset = (float)udOffsetVertical.Value;
					posKey.Duration = (int)udOffsetDuration.Value;
				}
				else if (current is AssignSourceKey && cbSource.SelectedItem != null)
				{
					AssignSourceKey assignSourceKey = current as AssignSourceKey;
					assignSourceKey.Source = cbSource.SelectedItem.Text;
				}
				else if (current is FreezeLayerKey)
				{
					FreezeLayerKey freeze = current as FreezeLayerKey;
					freeze.Freeze = (FreezeKeyAction)cbFreezeAction.SelectedValue;
				}
				else if (current is FreezeDeviceKey)
				{
					FreezeDeviceKey freeze = current as FreezeDeviceKey;
					// Only the Freeze action turns freezing on; any other action stores false.
					freeze.FreezeEnabled = (FreezeKeyAction)cbDeviceFreezeAction.SelectedValue == FreezeKeyAction.Freeze;
					freeze.SetTopLayer = chkDeviceFreezeTop.Checked;
					freeze.SetBottomLayer = chkDeviceFreezeBottom.Checked;

					List<int> selectedDevicesIDs = new List<int>();
					foreach (var x in lstCheckDevices.CheckedItems.Select(x => (DeviceCheckboxItem)x.Value))
					{
						selectedDevicesIDs.Add(x.DeviceID);
					}
					current.AbsoluteLayers = selectedDevicesIDs.ToArray();
				}
				else if (current is ScriptRecallKey)
				{
					ScriptRecallKey cmdKey = current as ScriptRecallKey;
					cmdKey.ScriptID = (int)udCmdKeyScript.Value;
					cmdKey.CueID = (int)udCmdKeyCue.Value;

					// IP Address may or may not have any text
					try
					{
						// Empty text clears the address. Text that fails to parse shows a warning,
						// puts the last stored address back in the box and selects it for
						// correction. ServerIP then stays unchanged while the rest of the key is
						// still saved.
						if (txtCmdKeyIP.Text != null && txtCmdKeyIP.Text.Length > 0)
							cmdKey.ServerIP = IPAddress.Parse(txtCmdKeyIP.Text);
						else
							cmdKey.ServerIP = null;
					}
					catch
					{
						DefaultMessageBox.Show(this, "Specified IP Address for remote Spyder is invalid.", "Invalid IP Address", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						txtCmdKeyIP.Text = cmdKey.ServerIP == null ? string.Empty : cmdKey.ServerIP.ToString();
						txtCmdKeyIP.SelectAll();
						txtCmdKeyIP.TextBoxElement.Focus();
					}
				}
				else if (current is MixBackgroundKey)
				{
					MixBackgroundKey mbKey = current as MixBackgroundKey;
					mbKey.Duration = (int)udBackgroundDuration.Value;
				}
				else if (current is NetworkCommandKey)
				{
					NetworkCommandKey key = current as NetworkCommandKey;
					key.ServerAddress = txtNetworkCommandIP.Text;
					key.Port = (int)udNetworkCommandPort.Value;
					key.Command = txtNetworkCommandCmd.Text;
					key.CommandType = (NetworkCommandType)cbNetworkCommandType.SelectedValue;
				}
                else if (current is MultiViewerPresetKey mvPresetKey)
                {
                    // Missing selections fall back to -1 for the IDs and to Mixed for the preset
                    // type. The key's Preset is updated in place, so it must already exist.
                    mvPresetKey.Preset.ActiveMultiviewerId = ((MultiviewerConfigData)cboMultiviewerOutputList.SelectedItem?.Value)?.ID ?? -1;

					mvPresetKey.Preset.InactiveMultiviewerId = ((MultiViewerPreset)cboPresetList.SelectedItem?.Value)?.InactiveMultiviewerId ?? -1;
					mvPresetKey.Preset.PresetType = ((MultiViewerPreset)cboPresetList.SelectedItem?.Value)?.PresetType ?? MultiviewerPresetType.Mixed;
				}
				else if (current is BackupSourcePresetKey backupSourcePresetKey)
				{
					backupSourcePresetKey.Action = (BackupSourcePresetAction)cbBackupSourceAction.SelectedValue;
					backupSourcePresetKey.ImmediateSwitch = chbImmediateSwitch.Checked;

					// Only when a source is selected are its name, register lookup ID and backup
					// details copied. The register is found by a case-insensitive name match, and
					// if none matches the lookup ID is -1. With no selection, the key's source
					// fields stay as they were.
					object source = cbBackupSourceList.SelectedItem?.Value;
					if (source is FenvoRix.Source sourceToMakePrimary)
					{
						var sources = smc?.GetRegisterList(smc.CurrentAccessType, RegTypes.Source);
						var sourceRegister = sources?.Values.Cast<Register>().FirstOrDefault(x =>
							x.Name.Equals(sourceToMakePrimary.Name, StringComparison.InvariantCultureIgnoreCase));

						backupSourcePresetKey.SourceName = sourceToMakePrimary.Name;
						backupSourcePresetKey.SourceLookupId = sourceRegister?.LookupID ?? -1;
						backupSourcePresetKey.BackupSourceName = sourceToMakePrimary.BackupSource;
						backupSourcePresetKey.BackupType = sourceToMakePrimary.BackupType;
					}
				}
				else if (current is SelectOutputAuxKey selectOutAuxKey)
				{
					// An unselected output gives ID -1, and an unselected aux source gives a null
					// name.
					selectOutAuxKey.OutputId = (cbOutputs.SelectedValue as OutputConfig)?.ID ?? -1;
					selectOutAuxKey.Source = (cbAuxSource.SelectedValue as FenvoRix.Source)?.Name;
				}

				// Do the rename, and the sys registry class directly since we're not reading from the controls
				if (current.Name != txtName.Text)
				{
					// On a rename, each function key register whose lookup ID equals this key's ID
					// is renamed and written back with Overwrite.
					System.Collections.SortedList systemKeys = smc.GetRegisterList(
						smc.CurrentAccessType,
						RegTypes.FuncKey);

					if (systemKeys is not null)
					{
						foreach (Register register in systemKeys.Values)
						{
							if (register.LookupID == current.ID)
							{
								register.Name = txtName.Text;
								smc.SetRegister(smc.CurrentAccessType, RegTypes.FuncKey, register.RegisterID, register, RegisterSetOptions.Overwrite);
							}
						}
					}
				}

				// The key is stored through AddFunctionKey after each write-back that reaches this
				// point, whether or not anything changed.
				current.Name = txtName.Text;
				smc.AddFunctionKey(smc.CurrentAccessType, current);
			}
			catch (Exception err)
			{
				TraceQueue.Warn(this, $"Exception setting from controls: {err.Message}");
			}
			finally
			{
				updating = false;
				// Pushing after updating is cleared shows the stored values, such as a restored IP
				// address or a source left unchanged.
				pushToControls();
			}
		}

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Designer components are released only when disposing is true.
			if (disposing)
			{
				if (components is not null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


        #endregion

        #region Control Event Handlers

        /// <summary>
        /// Marks the panel as editing so pushes from incoming data do not overwrite what the user
        /// is entering.
        /// </summary>
        private void edit_Begin(object sender, EventArgs e)
        {           
            Editing = true;          
        }

        /// <summary>
        /// Two overloads let the same completion logic be wired to plain events and to
        /// position-changed events.
        /// </summary>
        private void edit_Complete(object sender, EventArgs e)
        {
            OnEditComplete(sender);
        }

        private void edit_Complete(object sender, PositionChangedEventArgs e)
        {
            OnEditComplete(sender);
        }

        /// <summary>
        /// Each completed edit, from any control, ends the editing state and writes the whole key
        /// back from all controls, not just the one that changed.
        /// </summary>
        private void OnEditComplete(object sender)
        {
            Editing = false;
            setFromControls();
        }

        /// <summary>
        /// BrowseAndAddImage calls back with the chosen path. Only the file name goes into the text
        /// box before the key is written, and an empty result changes nothing.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            BrowseAndAddImage(file =>
            {
                if (file.IsNotNullOrEmpty())
                {
                    txtStillImage.Text = Path.GetFileName(file);
                    edit_Complete(sender, e);
                }
            });
        }

        private void btnDeviceSelectAll_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckDevices?.CheckAllItems();
        }

        private void btnDeviceSelectNone_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckDevices?.UncheckAllItems();
        }

        private void btnLayerSelectAll_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckAbsolute?.CheckAllItems();
        }

        private void btnLayerSelectNone_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckAbsolute?.UncheckAllItems();
        }

        /// <summary>
        /// Return completes the edit; Escape calls pushToControls instead of writing back. Either
        /// way the text stays selected and focused. Other keys, and senders that are not text
        /// boxes, are ignored.
        /// </summary>
        private void edit_keydown(object sender, KeyEventArgs e)
        {
            var c = sender as ZenrolioRadTextBox;
            if (c == null) return;

            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                if (e.KeyCode == Keys.Return)
                {
                    edit_Complete(sender, EventArgs.Empty);
                }
                else
                {
                    pushToControls();
                }
                c.SelectAll();
                c.Focus();
            }
        }

        private void check_changed(object sender, EventArgs e)
        {
            var c = sender as ZenrolioRadRadioButton;
            // Only a radio button that is now checked writes the key back; an unchecked sender
            // does nothing.
            if (c != null && c.Checked) edit_Complete(sender, e);
        }
       
        #endregion 
        #region Methods

        /// <summary>
        /// Lets the host finish a pending edit when focus leaves the panel.
        /// </summary>
        public void OnLostFocus()
        {
            if (Editing) edit_Complete(this, EventArgs.Empty);
        } 
        #endregion

        #region Router Function Key

        /// <summary>
        /// Fills the connection list with one row per patched router output, reusing existing rows
        /// and trimming any surplus. If there is no drawing data, no salvo, no matching router or
        /// no patched output, the list is cleared instead. A missing salvo also resets the router
        /// selector to -1.
        /// </summary>
        protected void pushSalvoPanel(RouterSalvoKey key)
        {
            var clearControls = true;
            try
            {
                lvConnections.BeginUpdate();
                drawingData = smc.GetDrawingData(smc.CurrentAccessType);
                if (drawingData == null) return;

                var salvo = key.Salvo;
                if (salvo == null)
                {
                    cbSalvoRouter.CurrentRouterID = -1;
                    return;
                }

                var router = drawingData.Routers?.FirstOrDefault(r => r.ID == salvo.RouterID);
                if (router == null) return;

                clearControls = false;
                cbSalvoRouter.CurrentRouterID = salvo.RouterID;

                var index = 0;

                // Only outputs present in the router's patch get a row. For example, a four-output
                // router patched at outputs 1 and 3 gives two rows, Output 2 and Output 4, with
                // Tag 1 and 3.
                for (var output = 0; output < router.Outputs; output++)
                {
                    if (router.Patch.ContainsKey(output))
                    {
                        ListViewDataItem item;
                        if(index < lvConnections.Items.Count)
                        {
                            item = lvConnections.Items[index];
                        }
                        else
                        {
                            item = new ListViewDataItem();
                            item[1] = string.Empty;
                            lvConnections.Items.Add(item);
                        }

                        index++;
                        item[0] = $"Output {output + 1}";
                        item.Tag = output;

                        var input = salvo.GetInput(output);
                        // A negative input means no connection and shows blank. Otherwise the
                        // input is shown one-based, so input 4 appears as 5.
                        item[1] = input < 0 ? string.Empty : $"{input + 1}";
                    }
                }

                // Removing items is slow, so reuse the existing items above and only trim the surplus
                if (index > 0)
                {
                    while (index < lvConnections.Items.Count) lvConnections.Items.RemoveAt(lvConnections.Items.Count - 1);
                }
                else clearControls = true;
            }
            catch (Exception x)
            {
                TraceQueue.Warn(this, $"Exception initializing list view: {x.Message}");
            }                   
            finally
            {
                if (clearControls) 
                {
                    lvConnections.Items.Clear();
                }
                lvConnections.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the salvo from the list. The salvo is created if missing, named from the name
        /// box and tied to the selected router, and its earlier connections are cleared. Each row
        /// holding a positive number then adds a connection from its Tag output to that number
        /// minus one; for example, the row tagged 2 holding 5 adds output 2 to input 4. Blank or
        /// zero rows add nothing.
        /// </summary>
        protected void setRouterSalvoFromControls(RouterSalvoKey key)
        {
            if (smc == null || key == null) return;

            var salvo = key.Salvo ?? (key.Salvo = new RouterSalvo());
            salvo.Name = txtName.Text;
            salvo.RouterID = cbSalvoRouter.CurrentRouterID;
            salvo.Salvos.Clear();
            foreach (var item in lvConnections.Items)
            {
                if (int.TryParse(item[1]?.ToString(), out var dest) && dest > 0) salvo.AddSalvo((int)item.Tag, dest - 1);
            }
        }

        #region Controls

        /// <summary>
        /// A click first finishes any open cell edit and any pending key edit. Then, if exactly one
        /// row is selected, its input column opens for editing and the panel is marked as editing.
        /// </summary>
        private void lvConnections_ItemMouseUp(object sender, ListViewItemMouseEventArgs e)
        {
            if (lvConnections.IsEditing)
            {
                lvConnections.EndEdit();
            }
            if (Editing) edit_Complete(sender, EventArgs.Empty);

            if (lvConnections.SelectedItems.Count == 1)
            {
                lvConnections.CurrentColumn = lvConnections.Columns[1];
                lvConnections.BeginEdit();
                edit_Begin(this, EventArgs.Empty);
            } 
        }

        private void lvConnections_ItemEditing(object sender, ListViewItemEditingEventArgs e)
        {
            // The output column is read only; only the input column can be edited.
            e.Cancel = e.ListViewElement.CurrentColumn == lvConnections.Columns[0];
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var key = (Keys)((int)msg.WParam & 0xFFFF);
     
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void lvConnections_Resize(object sender, EventArgs e)
        {
            // The input column stays 80 wide and the output column takes the client width minus
            // 100. A result of 0 or less leaves the output column's width as it was.
            lvConnections.Columns[1].Width = 80;
            var w = lvConnections.ClientRectangle.Width - 80 - 20;
            if (w > 0) lvConnections.Columns[0].Width = w;
        }

        private void lvConnections_Leave(object sender, EventArgs e)
        {
            edit_Complete(sender, e);
        }

        private void LvConnections_EditorRequired(object sender, ListViewItemEditorRequiredEventArgs e)
        {
            // Input cells are edited with a spin editor.
            if (e.ListViewElement.CurrentColumn == e.ListViewElement.Columns[1]) e.Editor = new ListViewSpinEditor();
        }

        private void LvConnections_EditorInitialized(object sender, ListViewItemEditorInitializedEventArgs e)
        {
            if (e.Editor is ListViewSpinEditor spin)
            {
                // The range starts at 0, which stores no connection on write-back, and goes up to
                // the user's MaxSalvos setting.
                spin.MinValue = 0;
                spin.MaxValue = GlobalSettings.User.MaxSalvos; 
            }
        }

        private void lnkClearSalvos_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Blanks every input cell and writes the key back, so the salvo is rebuilt with no
            // connections.
            foreach (var item in lvConnections.Items) item[1] = string.Empty;
            setFromControls();
        }

        private void cbSalvoRouter_PropertyInfoClicked(object sender, InfoBase info)
        {
            OnPropertyInfoClicked(info);
        }

        /// <summary>
        /// Any check change in either list writes the key back at once.
        /// </summary>
        private void lstCheckAbsolute_CheckedChanged(object sender, ListViewItemEventArgs e)
        {
            edit_Complete(sender, e);
        }

        private void lstCheckDevices_CheckedChanged(object sender, ListViewItemEventArgs e)
        {
            edit_Complete(sender, e);
        }

        /// <summary>
        /// List item value for one device, shown one-based, with the name appended when one is set.
        /// </summary>
        private class DeviceCheckboxItem
        {
            public int DeviceID { get; set; }
            public string DeviceName { get; set; }

            public override string ToString()
            {
                return string.IsNullOrEmpty(DeviceName) ?
                    $"Device {DeviceID + 1}" :
                    $"Device {DeviceID + 1}: {DeviceName}";
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// List item value for one layer, shown one-based: LayerID 0 is displayed as Layer 1.
        /// </summary>
        private class AbsoluteLayerCheckboxItem
        {
            public int LayerID { get; set; }

            public override string ToString()
            {
                return "Layer " + (LayerID + 1);
            }


            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        #endregion

        #endregion
    }
}
