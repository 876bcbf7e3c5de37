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

namespace Vista.Controls.PropertyPanels
{
    public partial class FunctionKeyPanel : PropertyPanelBase
    {
        private DrawingData drawingData;
        private FunctionKey current;
        private bool updating;

        private ZenrolioRadTextBox txtStillImage;
        private ZenrolioRadButton btnBrowse;
        private ZenrolioRadLabel lblStillImage;
        private ZenrolioRadLabel label2;
        private ZenrolioRadLabel label3;
        private ZenrolioSpinEditorValueWrapper udOffsetVertical;
        private ZenrolioSpinEditorValueWrapper udOffsetHorizontal;
        private CommonControls.ContentNameEditor txtName;
        private ZenrolioRadDropDownList cbSource;
        private ZenrolioRadLabel label4;
        private ZenrolioRadRadioButton rbAbsolute;
        private ZenrolioRadRadioButton rbRelative;
        private ZenrolioRadLabel label1;
        private ZenrolioRadLabel label5;
        private ZenrolioRadLabel label6;
        private ZenrolioRadLabel label7;
        private ZenrolioRadTextBox txtCmdKeyIP;
        private ZenrolioSpinEditorValueWrapper udCmdKeyScript;
        private ZenrolioSpinEditorValueWrapper udCmdKeyCue;
        private ZenrolioLinkLabel lnkClearSalvos;
        private ZenrolioRadListView lvConnections;
        private CommonControls.AddEditRemoveRouter cbSalvoRouter;
        private ZenrolioSpinEditorValueWrapper udBackgroundDuration;
        private ZenrolioRadLabel label8;
        private ZenrolioRadTextBox txtNetworkCommandCmd;
        private ZenrolioRadLabel label11;
        private ZenrolioSpinEditorValueWrapper udNetworkCommandPort;
        private ZenrolioRadTextBox txtNetworkCommandIP;
        private ZenrolioRadLabel label9;
        private ZenrolioRadLabel label10;
        private ZenrolioRadDropDownList cbNetworkCommandType;
        private ZenrolioRadLabel label12;
        private RadCheckedListBox lstCheckAbsolute;
        private ZenrolioRadCheckBox chkDeviceFreezeBottom;
        private ZenrolioRadCheckBox chkDeviceFreezeTop;
        private RadCheckedListBox lstCheckDevices;
        private ZenrolioSpinEditorValueWrapper udOffsetDuration;
        private ZenrolioRadLabel label13;
        private ZenrolioRadLabel zenrolioRadLabel2;
        private ZenrolioRadLabel zenrolioRadLabel1;
        private ZenrolioRadDropDownList cboPresetList;
        private ZenrolioRadDropDownList cboMultiviewerOutputList;
        private ZenrolioRadScrollablePanel ScrollablePanelHost;
        private ZenrolioRadCollapsiblePanel MultiViewerPresetColPanel;
        private ZenrolioRadCollapsiblePanel NetworkCommandColPanel;
        private ZenrolioRadCollapsiblePanel MixBackgroundColPanel;
        private ZenrolioRadCollapsiblePanel ExternalScriptRecallColPanel;
        private ZenrolioRadCollapsiblePanel SelectedDeviceColPanel;
        private ZenrolioRadCollapsiblePanel AbsoluteRelativeColPanel;
        private ZenrolioRadCollapsiblePanel DeviceFreezeColPanel;
        private ZenrolioRadCollapsiblePanel LayerFreezeColPanel;
        private ZenrolioRadCollapsiblePanel SourceColPanel;
        private ZenrolioRadCollapsiblePanel PositionOffsetColPanel;
        private ZenrolioRadCollapsiblePanel SalvoColPanel;
        private ZenrolioRadCollapsiblePanel StillColPanel;
        private ZenrolioRadCollapsiblePanel FunctionKeyColPanel;
        private ZenrolioRadCollapsiblePanel SelectOutputAuxColPanel;
        private ZenrolioRadLabel zenrolioRadLabel3;
        private ZenrolioRadDropDownList cbOutputs;
        private ZenrolioRadLabel zenrolioRadLabel4;
        private ZenrolioRadCollapsiblePanel UseBackupColPanel;
        private ZenrolioRadLabel zenrolioRadLabel5;
        private ZenrolioRadDropDownList cbBackupSourceList;
        private ZenrolioRadLabel lblBackupSource;
        private ZenrolioRadLabel lblBackupType;
        private ZenrolioRadLabel zenrolioRadLabel7;
        private ZenrolioRadLabel zenrolioRadLabel6;
        private ZenrolioRadDropDownList cbFreezeAction;
        private ZenrolioRadDropDownList cbDeviceFreezeAction;
        private ZenrolioRadLabel zenrolioRadLabel8;
        private ZenrolioRadLabel zenrolioRadLabel9;
        private ZenrolioRadDropDownList cbBackupSourceAction;
        private ZenrolioLinkLabel btnDeviceSelectNone;
        private ZenrolioLinkLabel btnDeviceSelectAll;
        private ZenrolioLinkLabel btnLayerSelectNone;
        private ZenrolioLinkLabel btnLayerSelectAll;
        private ZenrolioRadDropDownList cbAuxSource;
        private ZenrolioRadCheckBox chbImmediateSwitch;
        private int initializedLayerCount;
        private System.ComponentModel.IContainer components = null;

        public FunctionKeyPanel()
        {
            InitializeComponent();

            InitializePanelStartState(ScrollablePanelHost.PanelContainer);

            // The list is built from the enum, so every command type appears and SelectedValue can
            // match any stored value.
            cbNetworkCommandType.Items.Clear();
            foreach (NetworkCommandType cmdType in Enum.GetValues(typeof(NetworkCommandType)))
            {
                cbNetworkCommandType.Items.Add(new RadListDataItem(cmdType.ToString(), cmdType));
            }

            foreach (FreezeKeyAction action in Enum.GetValues(typeof(FreezeKeyAction)))
            {
                string strAction = action.ToString();


                // The first two freeze actions get friendlier labels. Any other value keeps its
                // enum name. Both freeze lists share the same items.
                if ((int)action == 0)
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

        protected override void OnInfoBaseChanging(InfoBase info)
        {
            base.OnInfoBaseChanging(info);

            // Any edit still in progress is written back to the outgoing key before the panel
            // switches objects, so unsaved changes are not lost.
            if (Editing)
            {
                Editing = false;
                // Editing is cleared first, because pushToControls returns early while Editing is
                // set.
                setFromControls();
            }
        }

        private void CboMultiViewerOutputListOnSelectedValueChanged(object sender, EventArgs eventArgs)
        {
            GetAndSetMultiviewerPresetsBasedOnOutput(cboMultiviewerOutputList.SelectedValue as MultiviewerConfigData);
        }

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

        private void InitializeLayerAndDeviceLists()
        {
            lstCheckAbsolute.Items.Clear();
            // One entry per layer, listed in reverse so the highest layer ID comes first. With 4
            // layers the list holds IDs 3, 2, 1, 0. A missing client gives 0 layers and an empty
            // list.
            int layerNum = smc?.GetLayerCount(smc.CurrentAccessType) ?? 0;
            for (int i = 0; i < layerNum; i++)
            {
                lstCheckAbsolute.Items.Add(new AbsoluteLayerCheckboxItem()
                {
                    LayerID = layerNum - i - 1,
                });
            }

            int deviceNum = smc?.GetDevices(smc.CurrentAccessType)?.Count ?? 0;
            // The device list is capped at the larger of 8 and half the layer count. With 20
            // layers the cap is 10; with 6 layers it stays 8. Fewer devices than the cap leaves
            // the count unchanged.
            int cap = Math.Max(8, layerNum / 2);
            if (deviceNum > cap)
                deviceNum = cap;

            lstCheckDevices.Items.Clear();
            // Device IDs are plain indexes from 0 to deviceNum - 1, not taken from the device
            // objects.
            for (int i = 0; i < deviceNum; i++)
            {
                lstCheckDevices.Items.Add(new DeviceCheckboxItem()
                {
                    DeviceID = i,
                });
            }
            // Remembered so that OnDrawingDataUpdate rebuilds both lists only when the number of
            // keyframes no longer matches.
            initializedLayerCount = layerNum;
        }

        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            // A new info object is treated as if every data type changed, so the key, its lists
            // and the controls all reload together.
            OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
        }

        protected override void OnDrawingDataUpdate(Object sender, DrawingData e)
        {
            base.OnDrawingDataUpdate(sender, e);

            cbSalvoRouter.OnDrawingDataUpdate(e);
            drawingData = e;

            // The check lists are rebuilt here because layers can be added or removed after
            // Startup. Rebuilding drops every check, and the next push restores them.
            if (initializedLayerCount != drawingData.DrawingKeyFrames.Count)
                InitializeLayerAndDeviceLists();
        }

        protected override void OnDataObjectChanged(Object sender, DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(sender, e);

            // Nothing can be loaded until both the info object and the client are present, for
            // example before Startup.
            if (infoObject == null || smc is null)
                return;

            // The key is fetched first because the list refreshes below pick which lists to fill
            // from its type.
            if (e.ChangeTypes.HasFlag(DataTypes.FunctionKeys))
                current = smc.GetFunctionKey(smc.CurrentAccessType, infoObject.ID);

            if (e.ChangeTypes.HasFlag(DataTypes.Sources))
            {
                if (current is AssignSourceKey)
                    GetAndSetSourceList(cbSource, smc.GetSources(smc.CurrentAccessType));
                else if (current is BackupSourcePresetKey)
                    GetAndSetSourceList(
                        cbBackupSourceList,
                        smc.GetSources(smc.CurrentAccessType).Where(x => x.BackupType != SourceBackup.None)
                    );
                else if (current is SelectOutputAuxKey)
                    GetAndSetSourceList(cbAuxSource, smc.GetSources(smc.CurrentAccessType));
            }

            if (e.ChangeTypes.HasFlag(DataTypes.Outputs))
            {
                if (current is SelectOutputAuxKey)
                    GetAndSetOutputList(cbOutputs, smc.GetOutputConfigs(smc.CurrentAccessType));
            }

            if (e.ChangeTypes.HasFlag(DataTypes.MultiviewerActiveConfigs))
            {
                if (current is MultiViewerPresetKey)
                    GetAndSetMultiViewerActiveConfigurations();
            }

            // Controls are pushed last so that the source, output and multiviewer lists are
            // already filled when their selected items are looked up.
            if (e.ChangeTypes.HasFlag(DataTypes.FunctionKeys))
                pushToControls();
        }

        private void GetAndSetMultiViewerActiveConfigurations()
        {
            // remove for now
            cboMultiviewerOutputList.SelectedIndexChanged -= CboMultiViewerOutputListOnSelectedValueChanged;
            // Both handlers are detached while the list is repopulated. Otherwise the DataSource
            // and SelectedValue changes would reload presets and commit an edit as if the user had
            // picked something.
            cboMultiviewerOutputList.SelectedIndexChanged -= edit_Complete;

            // get list
            cboMultiviewerOutputList.DataSource = smc.GetActiveMultiviewerConfigs(smc.CurrentAccessType);
            cboMultiviewerOutputList.DisplayMember = "Name";
            // Selection is cleared so no configuration looks chosen until pushToControls matches
            // one to the key.
            cboMultiviewerOutputList.SelectedValue = null;

            // add back
            cboMultiviewerOutputList.SelectedIndexChanged += CboMultiViewerOutputListOnSelectedValueChanged;
            cboMultiviewerOutputList.SelectedIndexChanged += edit_Complete;
        }

        private void GetAndSetMultiviewerPresetsBasedOnOutput(MultiviewerConfigData output)
        {
            // With no output selected the preset list keeps its current contents.
            if (output == null)
                return;

            // remove for now
            cboPresetList.SelectedIndexChanged -= edit_Complete;

            // get list
            cboPresetList.DataSource = GetMultiviewerInactiveConfigurations(output.FrameId);
            cboPresetList.DisplayMember = "PresetName";
            // Cleared for the same reason as the output list: pushToControls picks the matching
            // preset afterwards.
            cboPresetList.SelectedValue = null;

            // add back
            cboPresetList.SelectedIndexChanged += edit_Complete;
        }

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

        private IEnumerable<MultiViewerPreset> GetMultiviewerInactiveConfigurations(int frameId)
        {
            // make a list from getting the frame configurations, filtering for just the current frame, then 
            //  select mv presets where needed
            var configs = smc.GetInactiveMultiviewerConfigs(smc.CurrentAccessType)
                .Where((c) => c.FrameId == frameId)
                .Select(data => new MultiViewerPreset(data.Name, -1, data.Id, MultiviewerPresetType.Multiviewer))
                .ToList();

            // add 2 new fake ones
            configs.Add(new MultiViewerPreset("Load Op Mon", -1, -1, MultiviewerPresetType.OperatorMonitor));
            configs.Add(new MultiViewerPreset("Load Source Mon", -1, -1, MultiviewerPresetType.InputConfig));

            return configs;
        }

        protected void pushToControls()
        {
            // Editing means the user is typing, and overwriting the controls would discard that
            // input. updating blocks reentry when control changes made here raise events that lead
            // back to this method.
            if (current == null || Editing || updating)
                return;

            try
            {
                // While updating is set, control events raised by the assignments below can tell
                // they come from code, not from the user.
                updating = true;

                // Layout is suspended while many controls and panels change at once. It resumes in
                // finally so that an exception cannot leave the panel frozen.
                ScrollablePanelHost.PanelContainer.SuspendLayout();

                string targetPanelName = string.Empty;

                txtName.Text = current.Name;
                if (current != null)
                    FunctionKeyColPanel.HeaderText = $"Function Key (ID: {current.Id})";
                else
                    FunctionKeyColPanel.HeaderText = "<Null>";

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

                    // The old selection and checks are cleared first. Otherwise layers from the
                    // previously shown key would stay checked.
                    lstCheckAbsolute.SelectedItems.Clear();
                    lstCheckAbsolute.UncheckAllItems();
                    // A null AbsoluteLayers matches no layer, so every box stays unchecked.
                    ListViewDataItem[] selectedItems = lstCheckAbsolute.Items
                        .Where(x => current.AbsoluteLayers?.Any(layerID => layerID == ((AbsoluteLayerCheckboxItem)x.Value).LayerID) ?? false)
                        .ToArray();
                    // Checking works through the selection, so the matching items are selected
                    // first and then checked.
                    lstCheckAbsolute.Select(selectedItems);
                    lstCheckAbsolute.CheckSelectedItems();
                }
                else
                {
                    rbRelative.Enabled = false;
                    rbAbsolute.IsChecked = true;
                    lstCheckAbsolute.Enabled = true;
                }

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
                    udOffsetHorizontal.Value = key.HOffset;
                    udOffsetVertical.Value = key.VOffset;
                    udOffsetDuration.Value = key.Duration;
                }
                else if (current is AssignSourceKey)
                {
                    targetPanelName = SourceColPanel.Name;
                    AssignSourceKey key = current as AssignSourceKey;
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

                    // When the stored source name matches no list entry, the box is blanked rather
                    // than left showing the previous key's source.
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
                    cbDeviceFreezeAction.SelectedValue = key.FreezeEnabled;
                    chkDeviceFreezeTop.Checked = key.SetTopLayer;
                    chkDeviceFreezeBottom.Checked = key.SetBottomLayer;

                    lstCheckDevices.SelectedItems.Clear();
                    lstCheckDevices.UncheckAllItems();
                    // The device boxes are matched against the key's AbsoluteLayers values,
                    // compared with each item's DeviceID.
                    ListViewDataItem[] selectedItems = lstCheckDevices.Items
                        .Where(x => current.AbsoluteLayers?.Any(deviceID => deviceID == ((DeviceCheckboxItem)x.Value).DeviceID) ?? false)
                        .ToArray();
                    lstCheckDevices.Select(selectedItems);
                    lstCheckDevices.CheckSelectedItems();

                    // highlight any checked border
                    foreach (var dataItem in lstCheckDevices.Items)
                    {
                        // The border color follows the check state just applied, so checked
                        // devices stand out.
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
                    // A key without a server address shows an empty box instead of throwing.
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
                    cbNetworkCommandType.SelectedValue = key.CommandType;
                    txtNetworkCommandCmd.Text = key.Command;
                    udNetworkCommandPort.Value = key.Port;
                    txtNetworkCommandIP.Text = key.ServerAddress;
                }
                else if (current is MultiViewerPresetKey multiKey)
                {
                    targetPanelName = MultiViewerPresetColPanel.Name;

                    // if there is already a multiviewer key running, then set selected index to it
                    if (multiKey.Preset != null)
                    {
                        // check for running multiviewers
                        cboMultiviewerOutputList.SelectedItem = cboMultiviewerOutputList.Items.FirstOrDefault(x => x.Value is MultiviewerConfigData data && data.Id == multiKey.Preset.InactiveMultiviewerId);
                        
                        // check for PIP presets
                        var preset = cboPresetList.Items.FirstOrDefault(x => x.Value is MultiViewerPreset data && data.Tag == multiKey.Preset.Tag && data.InputId == multiKey.Preset.InputId);
                        
                        // check for opmon/input config presets (wants the preset name set to be empty, and ids to be -1)
                        if (preset == null &&
                            multiKey.Preset.InactiveMultiviewerId == -1 &&
                            string.IsNullOrWhiteSpace(multiKey.Preset.PresetName) &&
                            multiKey.Preset.PresetType != MultiviewerPresetType.Multiviewer)
                        {
                            // This fallback applies only to the operator monitor and input config
                            // entries, which carry an ID of -1 and a blank name.
                            preset = cboPresetList.Items.FirstOrDefault(x =>
                            {
                                var data = x.Value as MultiViewerPreset;
                                return data?.InactiveMultiviewerId == multiKey.Preset.InactiveMultiviewerId
                                       && data.PresetName == multiKey.Preset.PresetName;
                            });
                        }

                        // set index
                        cboPresetList.SelectedItem = preset;
                    }
                }
                else if (current is BackupSourcePresetKey backupKey)
                {
                    targetPanelName = UseBackupColPanel.Name;

                    // The backup source must be selected before FillBackupSourceLabels runs,
                    // because the labels read this selection.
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

                    cbOutputs.SelectedItem = cbOutputs.Items.FirstOrDefault((i) =>
                    {
                        return i.Value is OutputConfig config && config.Id == auxKey.OutputId;
                    });
                    cbAuxSource.SelectedItem = cbAuxSource.Items.FirstOrDefault((i) =>
                    {
                        return i.Value is Source source && source.Name == auxKey.Source;
                    });
                }

                // Only the panel for the key's type is shown. A key type with no branch above
                // passes an empty name.
                SetVisiblePanels(targetPanelName);
            }
            catch (Exception e)
            {
                // Failures are logged as a warning and not rethrown, so a bad key leaves the panel
                // partly filled instead of stopping the UI.
                TraceQueue.Warn(this, $"Exception pushing to controls: {e.Message}");
            }
            finally
            {
                // Reset in finally so that a failed push does not block every later push.
                updating = false;
                ScrollablePanelHost.PanelContainer.ResumeLayout(true);
            }
        }

        private void FillBackupSourceLabels(BackupSourcePresetKey backupKey)
        {
            // With no backup source selected, both labels say not set regardless of what the key
            // stores.
            if (cbBackupSourceList.SelectedItem == null)
            {
                lblBackupType.Text = "< not set >";
                lblBackupSource.Text = "< not set >";
            }
            else
            {
                lblBackupSource.Text = String.IsNullOrWhiteSpace(backupKey.BackupSourceName) ? "< not set >" : backupKey.BackupSourceName;
                // An undefined value, for example one cast from an unknown number, shows as not
                // set instead of as a bare number.
                if (Enum.IsDefined(typeof(SourceBackup), backupKey.BackupType))
                    lblBackupType.Text = backupKey.BackupType == SourceBackup.None ? "< not set >" : backupKey.BackupType.ToString();
                else
                    lblBackupType.Text = "< not set >";
            }
        }
    }
}
