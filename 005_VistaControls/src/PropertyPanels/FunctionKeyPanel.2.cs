using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Net;

using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.PropertyPanels.CommonControls;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Net;

using MultiviewerPresetType = FenvoRix.MultiviewerPresetType;
using MultiviewerConfigData = FenvoRix.Multiviewer.MultiviewerConfigData;

namespace Vista.Controls.PropertyPanels
{
	public partial class FunctionKeyPanel : PropertyPanelBase
	{
		/// <summary>
		/// Shows only the collapsible panel named by visibleOptionsPanel, plus the first
		/// function-key panel. The absolute/relative and selected-device panels are skipped in the
		/// loop because their visibility is set separately below.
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

            // Device selection only applies to device freeze keys, so it is hidden for every other
            // options panel.
            SelectedDeviceColPanel.Visible = visibleOptionsPanel == "DeviceFreezeColPanel";
            // Reads current directly, so this must only run once a key is assigned.
            AbsoluteRelativeColPanel.Visible = current.SupportsRelative;

			// Runs after visibility is settled, so the expand check sees the final set of shown
			// panels.
			ExpandFirstPanelIfNone();
		}


		/// <summary>
		/// Sets the Function key from the current control settings.
		/// </summary>
		protected void setFromControls()
		{
			// The updating flag stops re-entry while pushToControls in the finally block refreshes
			// controls and raises change events. Edits are also ignored while Editing is set or
			// when no key or system manager is present.
			if (current is null || updating || Editing || smc is null)
				return;

			try
			{
				// Set inside the try so the finally block always clears it and repopulates the
				// controls, even on an early return or an exception.
				updating = true;

				if (current is null)
					return;

				// Common controls
				if (current.SupportsRelative)
				{
					if (rbAbsolute.IsChecked)
					{
						current.Absolute = true;

							// Only checked layers are stored. With nothing checked, the key gets
							// an empty array.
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
					RouterSalvoKey salvoKey = current as RouterSalvoKey;
					setRouterSalvoFromControls(salvoKey);
				}
				else if (current is StillLoaderKey)
				{
					StillLoaderKey loaderKey = current as StillLoaderKey;

					string text = txtStillImage.Text;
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
					freeze.FreezeEnabled = (FreezeKeyAction)cbDeviceFreezeAction.SelectedValue;
					freeze.SetTopLayer = chkDeviceFreezeTop.Checked;
					freeze.SetBottomLayer = chkDeviceFreezeBottom.Checked;

					List<int> selectedDevicesIDs = new List<int>();
					foreach (var x in lstCheckDevices.CheckedItems.Select(x => (DeviceCheckboxItem)x.Value))
					{
						selectedDevicesIDs.Add(x.DeviceID);
					}
					// Device IDs for a device freeze key are stored in AbsoluteLayers, the same
					// array used for layer IDs above.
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
						// An empty box clears the server address. Text that fails to parse leaves
						// the previous address in place and puts it back in the box.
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
                    // -1 is stored when no multiviewer output or preset is selected.
                    mvPresetKey.Preset.ActiveMultiviewerId = ((MultiviewerConfigData)cboMultiviewerOutputList.SelectedItem?.Value)?.Id ?? -1;

					mvPresetKey.Preset.InactiveMultiviewerId = ((MultiViewerPreset)cboPresetList.SelectedItem?.Value)?.InactiveMultiviewerId ?? -1;
					mvPresetKey.Preset.PresetType = ((MultiViewerPreset)cboPresetList.SelectedItem?.Value)?.PresetType ?? MultiviewerPresetType.Mixed;
				}
				else if (current is BackupSourcePresetKey backupSourcePresetKey)
				{
					backupSourcePresetKey.Action = (BackupSourcePresetAction)cbBackupSourceAction.SelectedValue;
					backupSourcePresetKey.ImmediateSwitch = chbImmediateSwitch.Checked;

					object source = cbBackupSourceList.SelectedItem?.Value;
					// The backup-source fields are written only when the selected item is a
					// Source. Otherwise the key keeps its previous values.
					if (source is FenvoRix.Source sourceToMakePrimary)
					{
						var sources = smc?.GetRegisterList(smc.CurrentAccessType, RegTypes.Source);
						var sourceRegister = sources?.FirstOrDefault(x =>
							x.Name.Equals(sourceToMakePrimary.Name, StringComparison.InvariantCultureIgnoreCase));

						backupSourcePresetKey.SourceName = sourceToMakePrimary.Name;
						// Source names are matched ignoring case. With no matching source
						// register, the lookup ID is -1.
						backupSourcePresetKey.SourceLookupId = sourceRegister?.LookupID ?? -1;
						backupSourcePresetKey.BackupSourceName = sourceToMakePrimary.BackupSource;
						backupSourcePresetKey.BackupType = sourceToMakePrimary.BackupType;
					}
				}
				else if (current is SelectOutputAuxKey selectOutAuxKey)
				{
					// -1 when no output is selected, and a null source name when no aux source is
					// selected.
					selectOutAuxKey.OutputId = (cbOutputs.SelectedValue as OutputConfig)?.Id ?? -1;
					selectOutAuxKey.Source = (cbAuxSource.SelectedValue as FenvoRix.Source)?.Name;
				}

				// Do the rename, and the sys registry class directly since we're not reading from the controls
				if (current.Name != txtName.Text)
				{
					// Every system-key register whose LookupID matches this key is renamed, so the
					// register list shows the new name.
					SortedCollection<Register> systemKeys = smc.GetRegisterList(
						smc.CurrentAccessType,
						RegTypes.SysKef);

					if (systemKeys is not null)
					{
						foreach (Register register in systemKeys)
						{
							if (register.LookupID == current.Id)
							{
								register.Name = txtName.Text;
								smc.SetRegister(smc.CurrentAccessType, RegTypes.SysKef, register.Id, register);
							}
						}
					}
				}

				current.Name = txtName.Text;
				// Saves the key, with its possibly changed name, back to the system manager.
				smc.AddFunctionKey(smc.CurrentAccessType, current);
			}
			catch (Exception err)
			{
				// Failures are only logged, and the finally block then reloads the controls from
				// the key.
				TraceQueue.Warn(this, $"Exception setting from controls: {err.Message}");
			}
			finally
			{
				updating = false;
				pushToControls();
			}
		}

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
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
    }
}
