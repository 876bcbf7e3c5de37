using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.HAL.Spider;
using Vista.Licensing;
using Vista.QFT;
using Vista.SystemManager.Cricket.LE;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager
{
	public partial class SystemMgr : MarshalByRefObject
	{
		/// <summary>
		/// Copies the key frame of a visible layer onto its paired layer, starting from either side
		/// of the pair. If either layer is missing or hidden, nothing happens.
		/// </summary>
		public void Colocate(MixerBus bus, int layerID, bool updateElement)
		{
			try
			{
				LayerBase layer = null;
				LayerBase previewLayer = null;
				// From Program, the target is the layer's preview. From any other bus, the given
				// layer is the target and its PreviewLayer is the source.
				if (bus == MixerBus.Program)
				{
					layer = this.hal.Layers[layerID];
					if (layer != null)
					{
						previewLayer = layer.PreviewLayer;
					}
				}
				else
				{
					previewLayer = this.hal.Layers[layerID];
					if (previewLayer != null)
					{
						layer = previewLayer.PreviewLayer;
					}
				}
				if (layer != null && previewLayer != null && layer.IsVisible && previewLayer.IsVisible)
				{
					// A target that sits on Program morphs over 60 so the change is not a jump on
					// the live output. Any other target takes the frame at once.
					if (previewLayer.Bus == MixerBus.Program)
					{
						// Exceptions are traced as warnings and not rethrown, so the caller gets
						// no sign of failure.
						previewLayer.MorphToKeyFrame(layer.KeyFrame, 60, updateElement);
					}
					else
					{
						previewLayer.ApplyKeyFrame(layer.KeyFrame, updateElement);
					}
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception in Colocate: " + e.Message, TracingLevel.Warning, this);
			}
		}

		/// <summary>
		/// Moves Program layer layerID onto the position of toLayerID. The key frame is cloned so
		/// the two layers do not share one instance.
		/// </summary>
		public void Colocate(int layerID, int toLayerID, bool updateElements)
		{
			try
			{
				LayerBase layer = this.GetLayer(MixerBus.Program, layerID);
				LayerBase layerBase = this.GetLayer(MixerBus.Program, toLayerID);
				if (layer != null && layerBase != null)
				{
					KeyFrame keyFrame = (KeyFrame)layerBase.KeyFrame.Clone();
					// A layer only morphs when its PixelSpace scale is exactly 1. With a null
					// PixelSpace or any other scale, the frame is applied at once.
					if (layer.PixelSpace != null && layer.PixelSpace.Scale == 1f)
					{
						layer.MorphToKeyFrame(keyFrame, 60, updateElements);
					}
					else
					{
						layer.ApplyKeyFrame(keyFrame, updateElements);
					}
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception in Colocate: " + e.Message);
			}
		}

		/// <summary>
		/// Compares the two layers as Treatments built from their key frames. Returns false if
		/// either layer is missing or an exception occurs.
		/// </summary>
		public bool IsColocated(int layerID, int withLayerID)
		{
			try
			{
				LayerBase layer = this.GetLayer(MixerBus.Program, layerID);
				LayerBase layerBase = this.GetLayer(MixerBus.Program, withLayerID);
				if (layer != null && layerBase != null)
				{
					Treatment treatment = new Treatment(layer.KeyFrame);
					Treatment treatment2 = new Treatment(layerBase.KeyFrame);
					return treatment.Matches(treatment2);
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception in IsColocated: " + e.Message);
			}
			return false;
		}

		public virtual void ClearFrameConfigs()
		{
			if (this.FrameConfigs != null)
			{
				this.FrameConfigs.Clear();
				this.PerformDataObjectChanged(DataTypes.FrameConfigs);
			}
		}

		/// <summary>
		/// Replaces any config already stored under frameID. A null config just removes that entry,
		/// and listeners are still notified.
		/// </summary>
		public virtual void AddFrameConfig(int frameID, FrameConfig config)
		{
			if (this.FrameConfigs != null)
			{
				if (this.FrameConfigs.ContainsKey(frameID))
				{
					this.FrameConfigs.Remove(frameID);
				}
				if (config != null)
				{
					this.FrameConfigs.Add(frameID, config);
				}
				this.PerformDataObjectChanged(DataTypes.FrameConfigs);
			}
		}

		public virtual void RemoveFrameConfig(int frameID)
		{
			if (this.FrameConfigs != null && this.FrameConfigs.ContainsKey(frameID))
			{
				this.FrameConfigs.Remove(frameID);
				this.PerformDataObjectChanged(DataTypes.FrameConfigs);
			}
		}

		public virtual FrameConfig GetFrameConfig(int frameID)
		{
			if (this.FrameConfigs != null && this.FrameConfigs.ContainsKey(frameID))
			{
				return this.FrameConfigs[frameID];
			}
			return null;
		}

		public virtual SortedList<int, FrameConfig> GetFrameConfigs()
		{
			return this.FrameConfigs;
		}

		public LicenseHardwareInformation GenerateHardwareSignature()
		{
			return LicensedOptions.GenerateHardwareSignature();
		}

		/// <summary>
		/// Without a stereoscopic license, input stereo is forced off. A null license skips the
		/// check and leaves the config unchanged.
		/// </summary>
		protected virtual void enforceLicense(InputConfig config)
		{
			if (config == null || this.license == null)
			{
				return;
			}
			if (!this.license.StereoScopic && config.StereoMode != InputStereoMode.Off)
			{
				config.StereoMode = InputStereoMode.Off;
			}
		}

		/// <summary>
		/// Here a null license counts as unlicensed. Output stereo settings are therefore stripped
		/// when there is no license.
		/// </summary>
		protected virtual void enforceLicense(OutputConfigBase oc)
		{
			bool stereoScopic = this.license != null && this.license.StereoScopic;
			OutputConfig outputConfig = oc as OutputConfig;
			if (outputConfig != null && !stereoScopic)
			{
				if (outputConfig.Stereoscopic)
				{
					outputConfig.Mode = OutputMode.Normal;
				}
				if (outputConfig.SyncType == OutputSyncType.Stereo)
				{
					// Stereo sync falls back to negHposV when stereo is not licensed.
					outputConfig.SyncType = OutputSyncType.negHposV;
				}
			}
			OutputConfigDX4 outputConfigDX = oc as OutputConfigDX4;
			if (outputConfigDX != null && !stereoScopic)
			{
				if (outputConfigDX.PairModeAB == DX4OutputPairMode.ActiveStereo || outputConfigDX.PairModeAB == DX4OutputPairMode.PassiveStereo)
				{
					outputConfigDX.PairModeAB = DX4OutputPairMode.Separate;
				}
				if (outputConfigDX.PairModeCD == DX4OutputPairMode.ActiveStereo || outputConfigDX.PairModeCD == DX4OutputPairMode.PassiveStereo)
				{
					outputConfigDX.PairModeCD = DX4OutputPairMode.Separate;
				}
			}
		}

		/// <summary>
		/// If the slot is taken, Insert shifts the existing registers to make room. Any other
		/// option drops the existing register. Either way the new register then goes into
		/// registerID.
		/// </summary>
		public void SetRegister(RegTypes type, int registerID, Register register, RegisterSetOptions option)
		{
			Register register2;
			lock (this.regDataMap.SyncRoot)
			{
				register2 = this.regDataMap.GetRegister(type, registerID);
				if (register2 != null)
				{
					if (option == RegisterSetOptions.Insert)
					{
						this.regDataMap.InsertRegister(type, registerID);
					}
					else
					{
						this.regDataMap.RemoveRegister(type, registerID);
					}
				}
				this.regDataMap.AddRegister(type, registerID, register);
			}
			// Listeners are notified outside the lock, so handlers never run while regDataMap is
			// locked.
			this.PerformDataObjectChanged(new DataObjectChangedEventArgs(type.GetDataType()));
		}

		public void RemoveRegister(RegTypes type, int registerID)
		{
			lock (this.regDataMap.SyncRoot)
			{
				this.regDataMap.RemoveRegister(type, registerID);
			}
			this.PerformDataObjectChanged(new DataObjectChangedEventArgs(type.GetDataType()));
		}

		public SortedList GetRegisterList(RegTypes type)
		{
			return this.regDataMap.GetRegisterList(type);
		}

		public SortedList GetRegisterList(RegTypes type, int page)
		{
			return this.regDataMap.GetRegisterList(type, page);
		}

		/// <summary>
		/// The register ID encodes page*1000+key, so 2015 means page 2, key 15. Command and
		/// function keys are updated to match the new ID before the register is moved.
		/// </summary>
		public void RelocateRegister(RegTypes type, int registerID, int newRegisterID, RegisterSetOptions option)
		{
			Register register = this.regDataMap.GetRegister(type, registerID);
			if (register == null)
			{
				return;
			}
			if (type == RegTypes.CmdKey)
			{
				CommandKey commandKey = this.GetCommandKey(register.LookupID);
				if (commandKey != null)
				{
					commandKey.Page = newRegisterID / 1000;
					commandKey.KeyID = newRegisterID % 1000;
				}
			}
			else if (type == RegTypes.FuncKey)
			{
				FunctionKey functionKey = this.GetFunctionKey(register.LookupID);
				if (functionKey != null)
				{
					functionKey.Page = newRegisterID / 1000;
					functionKey.KeyID = newRegisterID % 1000;
				}
			}
			lock (this.regDataMap.SyncRoot)
			{
				Register register2 = this.regDataMap.GetRegister(type, newRegisterID);
				if (register2 != null && option == RegisterSetOptions.Insert)
				{
					this.regDataMap.InsertRegister(type, newRegisterID);
					// Inserting at or before the source slot shifts the source up by one. For
					// example, moving 5 to 3 with Insert means the source is now found at 6.
					if (registerID >= newRegisterID)
					{
						registerID++;
					}
				}
				this.regDataMap.ReLocateRegister(type, registerID, newRegisterID);
			}
			this.PerformDataObjectChanged(new DataObjectChangedEventArgs(type.GetDataType()));
		}

		private void qftServer_FileChanged(object sender, FileChangedArgs e)
		{
			if (this.FileChanged != null)
			{
				this.FileChanged(this, e);
			}
		}

		/// <summary>
		/// Only the file-name part of name is used, so any directory in it is ignored. Registers
		/// are removed even when the file delete fails.
		/// </summary>
		private void RemoveStill(string name)
		{
			string fileName = Path.GetFileName(name);
			string path = Path.Combine(this.ImageFolder, fileName);
			if (File.Exists(path))
			{
				try
				{
					File.Delete(path);
				}
				catch (System.Exception e)
				{
					TraceQueue.Trace("Failed to delete still: " + e.Message, TracingLevel.Error, this);
				}
			}
			lock (this.regDataMap.SyncRoot)
			{
				this.regDataMap.RemoveRegistersByLookupName(RegTypes.Still, fileName);
			}
		}

		/// <summary>
		/// Removes each register together with its backing data, sending a single change
		/// notification at the end. An ID with no register just has its empty slot removed.
		/// </summary>
		public bool RemoveRegisterIDAndData(RegTypes regType, params int[] registerIDs)
		{
			bool result;
			try
			{
				this.suppressDataObjectChanged = true;
				lock (this.regDataMap.SyncRoot)
				{
					int[] array = registerIDs;
					for (int i = 0; i < array.Length; i++)
					{
						int num = array[i];
						Register register = this.regDataMap.GetRegister(regType, num);
						if (register == null)
						{
							this.regDataMap.RemoveRegisterSlot(regType, num);
						}
						else
						{
							int lookupID = register.LookupID;
							if (regType == RegTypes.Source)
							{
								this.RemoveSource(register.Name);
							}
							else
							{
								if (regType == RegTypes.Still)
								{
									this.RemoveStill(register.Name);
								}
								else
								{
									if (regType == RegTypes.CmdKey)
									{
										this.RemoveCommandKey(lookupID);
									}
									else
									{
										if (regType == RegTypes.DDR)
										{
											this.RemovePlayItem(lookupID);
										}
										else
										{
											if (regType == RegTypes.Effect)
											{
												this.RemoveEffect(lookupID);
											}
											else
											{
												if (regType == RegTypes.FuncKey)
												{
													this.RemoveFunctionKey(lookupID);
												}
												else
												{
													// An unsupported type aborts with false partway
													// through the list, and no notification is sent. IDs
													// already handled stay removed.
													if (regType != RegTypes.Treat)
													{
														TraceQueue.Trace("No data type was found for " + regType + ".  Unable to delete.", TracingLevel.Warning, this);
														result = false;
														return result;
													}
													this.RemoveTreatment(lookupID);
												}
											}
										}
									}
									// Drops every register that points at the same data, not only
									// this ID.
									this.regDataMap.RemoveRegistersByLookupID(regType, lookupID);
								}
							}
						}
					}
				}
				// Cleared before notifying, because PerformDataObjectChanged is suppressed while
				// the flag is set. The finally block resets it on an early return or an exception.
				this.suppressDataObjectChanged = false;
				this.PerformDataObjectChanged(regType.GetDataType());
				result = true;
			}
			finally
			{
				this.suppressDataObjectChanged = false;
			}
			return result;
		}

		/// <summary>
		/// Removes duplicates and keeps the first-seen order. The list is replaced only when a
		/// duplicate was found.
		/// </summary>
		public void EnsureAlwaysRelativeLayersOnlyDefinedOnce()
		{
			List<int> list = new List<int>();
			foreach (int current in this.alwaysRelativeLayers)
			{
				if (!list.Contains(current))
				{
					list.Add(current);
				}
			}
			if (list.Count != this.alwaysRelativeLayers.Count)
			{
				this.alwaysRelativeLayers = list;
			}
		}

		/// <summary>
		/// Spider0806 returns one entry per LCD row, using empty for rows with no text. Cricket
		/// returns four lines from frame 0. Any other hardware, or a Cricket with no frame, gives
		/// an empty list.
		/// </summary>
		public List<string> GetLCDDisplayText()
		{
			List<string> list = new List<string>();
			if (this.HardwareType == HardwareType.Spider0806)
			{
				int num = LCDController.Rows;
				SortedList<int, string> currentText = LCDController.CurrentText;
				for (int i = 0; i < num; i++)
				{
					list.Add(currentText.ContainsKey(i) ? currentText[i] : string.Empty);
				}
			}
			else
			{
				if (this.HardwareType == HardwareType.Cricket)
				{
					HALCricket hALCricket = this.hal as HALCricket;
					if (hALCricket != null)
					{
						CricketFrame frame = hALCricket.GetFrame(0);
						if (frame != null && frame.FrontPanel != null)
						{
							list.Add(frame.FrontPanel.Current4x4TextLine1);
							list.Add(frame.FrontPanel.Current4x4TextLine2);
							list.Add(frame.FrontPanel.Current4x4TextLine3);
							list.Add(frame.FrontPanel.Current4x4TextLine4);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the backup path on success. On failure or an exception, any partial file is
		/// deleted and an empty string is returned.
		/// </summary>
		public string Backup(bool saveStills)
		{
			string result = string.Empty;
			try
			{
				if (BackupRestore.Backup(this, saveStills, out result))
				{
					return result;
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception backing up system: " + e.Message, TracingLevel.Error, this);
			}
			if (File.Exists(result))
			{
				File.Delete(result);
			}
			return string.Empty;
		}

		public void FrontPanelButtonAction(int portID, int buttonIndex, bool pressed)
		{
			if (this.frontPanelInterface != null)
			{
				this.frontPanelInterface.ButtonAction(portID, buttonIndex, pressed);
			}
		}

		public void SetLiveUpdateMode(bool enableLiveUpdates)
		{
			this.liveUpdatesEnabled = enableLiveUpdates;
			// Redraws at once so the new mode takes effect without waiting for a change.
			this.PerformDrawingDataChanged();
		}
	}
}
