/*
 * Drives two front-panel button segments. One segment selects devices by index; the other sends
 * freeze, thru-black, morph, colocate, property and bus commands for the selected devices through
 * the SystemMgrClient. Startup stores the client and loads the device collection.
 * OnDrawingDataUpdate stores the latest drawing data, reorders mixer layers and repaints both
 * segments. The selection lives in selectedDevices, which getActiveDevices intersects with
 * _devices to pick the targets of each command. The lights come from drawing key frames: a layer
 * is OFF, PVW or PGM depending on its key frame's visibility and pixel space.
 */
using System;
using System.Collections.Generic;
using System.Web.Services.Description;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenvoRix;
using FenvoRix;
using Vista.Controller;
using Vista.Controls.Controller;
using Vista.Net;
using WpfControls.Console;
using Vista.SystemManager.Net;
using Vista.SystemManager;
using Vista.SystemManager.FrontPanel;
using Vista.SystemManager.FrontPanel.Bindable;


namespace Vista.Controls.Controller
{
	/// <summary>
	/// Interaction logic for DeviceController.xaml
	/// </summary>
	public partial class DeviceController : UserControl, IControl, IControlPropertyInfoProvider, IControlClientDataObjectChangedConsumer, IControlDrawingDataUpdateConsumer, IControlPropertyInfoConsumer
	{
		/// <summary>
		/// Defaults to 60. It is passed as the duration of bus changes and of AUTO transitions.
		/// </summary>
		public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(int), typeof(DeviceController), new FrameworkPropertyMetadata(60));
		private SortedCollection<ControlDevice> _devices;
		/// <summary>
		/// Holds the selected device indexes and starts with device 0. Its first entry is the
		/// anchor for Shift ranges. Indexes with no device may remain here; getActiveDevices drops
		/// them.
		/// </summary>
		private List<int> selectedDevices = new List<int> { 0 };
		private int firstSelectedDeviceID
		{
			get
			{
				// Falls back to 0 when nothing is selected, for example after Ctrl-deselecting
				// every device.
				return ((selectedDevices.Count == 0) ? 0 : selectedDevices[0]);
			}
		}

		public int Duration
		{
			get
			{
				return (int)GetValue(DurationProperty);
			}
			set
			{
				SetValue(DurationProperty, value);
			}
		}

		/// <summary>
		/// Null until the first drawing update. While it is null, every layer reads as OFF and
		/// unfrozen.
		/// </summary>
		private DrawingData data;

		/// <summary>
		/// Set by Startup and cleared by Shutdown. The control-segment commands call it directly,
		/// so Startup must have run before any press.
		/// </summary>
		private SystemMgrClient smc;

		/// <summary>
		/// The last layer selection received through UserPropertyInfoClicked; it drives the two
		/// PROP lights.
		/// </summary>
		private LayerSelectionInfo layerSelectionInfo;

		public DeviceController()
		{
			InitializeComponent();

			moduleControl.Segment.LcdMode = LcdDisplayMode.HoldScviLabel;
			moduleSelection.Segment.LcdMode = LcdDisplayMode.HoldScviLabel;
		}

		/// <summary>
		/// Acts on presses only. Ctrl toggles one index, Shift replaces the selection with a
		/// contiguous range, and a plain press selects just that button. After that, it raises a
		/// DeviceInfo for the pressed button and repaints both segments.
		/// </summary>
		private void moduleSelection_ButtonAction(object sender, SegmentPressEventArgs e)
		{
			bool pressed = e.Pressed;
			int buttonID = e.ButtonID;
			int instance = e.Port;
			BindableSegment seg = moduleSelection.Segment;

			if (pressed)
			{
				if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
				{
					if (selectedDevices.Contains(buttonID))
						selectedDevices.Remove(buttonID);
					else
						selectedDevices.Add(buttonID);
				}
				else if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
				{
					// The anchor is read before Clear, so a Shift range runs from the previous
					// first selection to the pressed button.
					int anchor = firstSelectedDeviceID;
					selectedDevices.Clear();

					// Both branches include the anchor and the pressed button. With anchor 2,
					// pressing 5 selects 2, 3, 4, 5, and pressing 0 selects 0, 1, 2.
					if (buttonID > anchor)
					{
						for (int lcv = anchor; lcv <= buttonID; lcv++)
							selectedDevices.Add(lcv);
					}
					else
					{
						for (int lcv = buttonID; lcv <= anchor; lcv++)
							selectedDevices.Add(lcv);
					}
				}
				else
				{
					selectedDevices.Clear();
					selectedDevices.Add(buttonID);
				}

				OnPropertyInfoClicked(new DeviceInfo(buttonID));
				updateDeviceSelectionDisplay();
				updateTransition();
			}
		}

		/// <summary>
		/// Maps control-segment button IDs to commands on the active devices. Buttons 1–7 act on
		/// top layers or on whole devices; buttons 9–15 act on bottom layers. Releases are ignored.
		/// The lights are not repainted here; they change when new drawing data arrives.
		/// </summary>
		private void moduleControl_ButtonAction(object sender, SegmentPressEventArgs e)
		{
			bool pressed = e.Pressed;
			int buttonID = e.ButtonID;
			int instance = e.Port;

			if (!pressed)
				return;

			SortedCollection<ControlDevice> activeDevices = getActiveDevices();
			bool allLayers, allDualLayers, allMixers;
			getDeviceSimilarities(activeDevices, out allLayers, out allMixers, out allDualLayers);

			switch (buttonID)
			{
				case 1:
					// Flips each top layer's freeze separately, so a mix of frozen and unfrozen
					// layers stays mixed.
					foreach (ControlDevice device in activeDevices)
						smc.LayerFreeze(smc.CurrentAccessType, MixerBus.Program, device.TopLayer, !isLayerFrozen(device.TopLayer));
					break;
				case 2:
					// The first mixer's inverted ThruBlack becomes the value for every mixer. For
					// example, if the first is false and the second true, both become true.
					bool firstIter = true;
					bool tblack = true;
					foreach (ControlDevice device in activeDevices)
					{
						if (device.Type == DeviceTypes.MIXR)
						{
							if (firstIter)
							{
								tblack = !device.ThruBlack;
								firstIter = false;
							}

							device.ThruBlack = tblack;
							smc.SetDevice(smc.CurrentAccessType, device.Id, device);
						}
					}
					break;
				case 3:
					// Colocates top with bottom for every device that is not a single layer. Case
					// 11 passes the layers in the opposite order and acts on mixers only.
					foreach (ControlDevice device in activeDevices)
						if (device.Type != DeviceTypes.LYR)
							smc.Colocate(smc.CurrentAccessType, device.TopLayer, device.BotLayer, true);
					break;
				case 4:
					// Publishes the top layers of all active devices as one layer selection.
					LayerSelectionInfo topLayerInfo = new LayerSelectionInfo(Array.Empty<int>());
					foreach (ControlDevice device in activeDevices)
						topLayerInfo.SelectedLayers.Add(device.TopLayer);
					OnPropertyInfoClicked(topLayerInfo);
					break;
				case 5:
					// A selection made only of dual layers moves each top layer separately. Any
					// other selection sends one device-level bus change for the whole set. Cases 6
					// and 7 follow the same pattern.
					if (allDualLayers)
					{
						foreach (ControlDevice device in activeDevices)
							smc.SetLayerBus(smc.CurrentAccessType, device.TopLayer, LayerBus.OFF, Duration);
					}
					else
					{
						smc.SetDeviceBus(smc.CurrentAccessType, activeDevices, LayerBus.OFF, Duration);
					}
					break;
				case 6:
					if (allDualLayers)
					{
						foreach (ControlDevice device in activeDevices)
							smc.SetLayerBus(smc.CurrentAccessType, device.TopLayer, LayerBus.PVW, Duration);
					}
					else
					{
						smc.SetDeviceBus(smc.CurrentAccessType, activeDevices, LayerBus.PVW, Duration);
					}
					break;
				case 7:
					if (allDualLayers)
					{
						foreach (ControlDevice device in activeDevices)
							smc.SetLayerBus(smc.CurrentAccessType, device.TopLayer, LayerBus.PGM, Duration);
					}
					else
					{
						smc.SetDeviceBus(smc.CurrentAccessType, activeDevices, LayerBus.PGM, Duration);
					}
					break;
				case 9:
					foreach (ControlDevice device in activeDevices)
						smc.LayerFreeze(smc.CurrentAccessType, MixerBus.Program, device.BotLayer, !isLayerFrozen(device.BotLayer));
					break;
				case 10:
					bool first = true;
					bool morph = true;
					// Iterates keys so the ID sent with SetDevice is the collection key rather
					// than device.ID.
					foreach (int id in activeDevices.Keys)
					{
						ControlDevice device = activeDevices[id];
						if (device.Type == DeviceTypes.MIXR)
						{
							if (first)
							{
								// Uses the same first-mixer rule as ThruBlack in case 2.
								morph = !device.MorphEnabled;
								first = false;
							}

							device.MorphEnabled = morph;
							smc.SetDevice(smc.CurrentAccessType, id, device);
						}
					}
					break;
				case 11:
					foreach (ControlDevice device in activeDevices)
						if (device.Type == DeviceTypes.MIXR)
							smc.Colocate(smc.CurrentAccessType, device.BotLayer, device.TopLayer, true);
					break;
				case 12:
					LayerSelectionInfo botLayerInfo = new LayerSelectionInfo(Array.Empty<int>());
					foreach (ControlDevice device in activeDevices)
						botLayerInfo.SelectedLayers.Add(device.BotLayer);
					OnPropertyInfoClicked(botLayerInfo);
					break;
				case 13:
					// Does nothing for an all-mixer selection; updateTransition hides button 13 in
					// that case.
					if (allMixers)
					{
					}
					else if (allDualLayers)
					{
						foreach (ControlDevice device in activeDevices)
							smc.SetLayerBus(smc.CurrentAccessType, device.BotLayer, LayerBus.OFF, Duration);
					}
					break;
				case 14:
					if (allMixers)
					{
						// CUT is an AUTO transition with a duration of 0.
						smc.AutoTrans(smc.CurrentAccessType, activeDevices, 0);
						activeDevices = smc.GetDevices(smc.CurrentAccessType);
					}
					else if (allDualLayers)
					{
						foreach (ControlDevice device in activeDevices)
							smc.SetLayerBus(smc.CurrentAccessType, device.BotLayer, LayerBus.PVW, Duration);
					}
					break;
				case 15:
					if (allMixers)
					{
						smc.AutoTrans(smc.CurrentAccessType, activeDevices, Duration);
						activeDevices = smc.GetDevices(smc.CurrentAccessType);
					}
					else if (allDualLayers)
					{
						foreach (ControlDevice device in activeDevices)
							smc.SetLayerBus(smc.CurrentAccessType, device.BotLayer, LayerBus.PGM, Duration);
					}
					break;
			}
		}

		/// <summary>
		/// Labels each selection button with the device at its index. The last argument is true for
		/// unselected indexes. Buttons whose index has no device are left as they are. This needs
		/// _devices to have been loaded by OnDataObjectChanged.
		/// </summary>
		protected void updateDeviceSelectionDisplay()
		{
			SortedCollection<ControlDevice> activeDevices = getActiveDevices();
			BindableSegment seg = moduleSelection.Segment;

			foreach (BindableColorButton button in seg.Buttons)
			{
				int bNum = button.ButtonIndex;
				ControlDevice device = _devices[bNum];

				if (device != null)
					button.SetButton(device.Name, PaletteColors.WHITE_BRIGHT, !selectedDevices.Contains(bNum));
			}
		}

		/// <summary>
		/// Repaints the control segment from the current selection and drawing data. The toggle
		/// lights follow the device of the first pressed selection button. The bus lights follow
		/// all active devices. Buttons 13–15 are relabelled according to the device types.
		/// </summary>
		private void updateTransition()
		{
			BindableSegment seg = moduleControl.Segment;

			SortedCollection<ControlDevice> activeDevices = getActiveDevices();
			ControlDevice firstSelectedDevice = getFirstSelectedDevice();

			PaletteColors onColor = PaletteColors.GREEN;
			PaletteColors pvwColor = PaletteColors.WHITE_BRIGHT;
			PaletteColors pgmColor = PaletteColors.WHITE_BRIGHT;
			PaletteColors offColor = PaletteColors.WHITE_BRIGHT;
			PaletteColors layoffColor = PaletteColors.WHITE;

			bool topProp, botProp;
			propertySelected(activeDevices, out topProp, out botProp);
			bool topFrozen = seg.Buttons[0].IsPressed;
			bool botFrozen = seg.Buttons[8].IsPressed;

			bool topColocated = false;
			bool topThruBlack = false;
			bool topMorph = false;
			bool topFrz = false;
			if (firstSelectedDevice != null)
			{
				topColocated = isColocated(firstSelectedDevice.TopLayer, firstSelectedDevice.BotLayer);
				topFrz = isLayerFrozen(firstSelectedDevice.TopLayer);
				topMorph = firstSelectedDevice.MorphEnabled;
				topThruBlack = firstSelectedDevice.ThruBlack;
			}

			seg.SetButton(4, "PROP", layoffColor, !topProp);
			seg.SetButton(1, "", onColor, !topFrz);
			seg.SetButton(2, "TBLK", onColor, !topThruBlack);
			// Buttons 3 and 11 both show whether the first device's top and bottom layers are
			// colocated; button 10 shows its morph state.
			seg.SetButton(3, "", onColor, !topColocated);

			botFrozen = firstSelectedDevice != null && isLayerFrozen(firstSelectedDevice.BotLayer);

			seg.SetButton(12, "PROP", layoffColor, !botProp);
			seg.SetButton(9, "FRZ", onColor, !botFrozen);
			seg.SetButton(10, "MRPH", onColor, !topMorph);
			seg.SetButton(11, "COLO", onColor, !topColocated);

			for (int lcv = 0; lcv < _devices.Count; lcv++)
			{
				ControlDevice device = activeDevices[lcv];
				if (device != null)
				{
					// For mixers and dual layers, preview comes from the bottom layer and program
					// from the top layer; a single layer uses its top layer for both.
					LayerBus pvw = LayerBus.OFF;
					LayerBus pgm = LayerBus.OFF;

					if (device.Type == DeviceTypes.MIXR)
					{
						getMixerBus(lcv, out pvw, out pgm);
					}
					else if (device.Type == DeviceTypes.DLYR)
					{
						pvw = getLayerBus(device.BotLayer);
						pgm = getLayerBus(device.TopLayer);
					}
					else if (device.Type == DeviceTypes.LYR)
					{
						pvw = getLayerBus(device.TopLayer);
						pgm = getLayerBus(device.TopLayer);
					}

					// Any active device fully OFF turns OFF gray, any on PVW turns PVW orange, and
					// any on PGM turns PGM red. For example, a mixer with its bottom layer on
					// preview and its top layer on program lights PVW and PGM.
					if (pvw == LayerBus.OFF && pgm == LayerBus.OFF)
						offColor = PaletteColors.GRAY_BRIGHT;

					if (pvw == LayerBus.PVW || pgm == LayerBus.PVW)
						pvwColor = PaletteColors.ORANGE;

					if (pgm == LayerBus.PGM || pvw == LayerBus.PGM)
						pgmColor = PaletteColors.RED;
				}
			}

			bool allLayers = true;
			bool allMixers = true;
			bool allDualLayers = true;
			getDeviceSimilarities(activeDevices, out allLayers, out allMixers, out allDualLayers);

			// For dual layers, the colours are recomputed from the top layers alone, and OFF shows
			// dark red instead of gray.
			if (allDualLayers)
			{
				offColor = PaletteColors.WHITE_BRIGHT;
				pvwColor = PaletteColors.WHITE_BRIGHT;
				pgmColor = PaletteColors.WHITE_BRIGHT;

				foreach (ControlDevice device in activeDevices)
				{
					LayerBus pgm = getLayerBus(device.TopLayer);
					if (pgm == LayerBus.OFF)
						offColor = PaletteColors.DARK_RED;
					else if (pgm == LayerBus.PVW)
						pvwColor = PaletteColors.ORANGE;
					else if (pgm == LayerBus.PGM)
						pgmColor = PaletteColors.RED;
				}

				seg.SetButton(5, "OFF", offColor, offColor == PaletteColors.WHITE_BRIGHT);
				seg.SetButton(6, "PVW", pvwColor, pvwColor == PaletteColors.WHITE_BRIGHT);
				seg.SetButton(7, "PGM", pgmColor, pgmColor == PaletteColors.WHITE_BRIGHT);
			}
			else
			{
				seg.SetButton(5, "OFF", offColor, offColor == PaletteColors.WHITE_BRIGHT);
				seg.SetButton(6, "PVW", pvwColor, pvwColor == PaletteColors.WHITE_BRIGHT);
				seg.SetButton(7, "PGM", pgmColor, pgmColor == PaletteColors.WHITE_BRIGHT);
			}

			// Mixers get CUT and AUTO on buttons 14 and 15, and single layers hide 13–15. Dual
			// layers show OFF, PVW and PGM for their bottom layers. A mixed selection leaves 13–15
			// unchanged.
			if (allMixers)
			{
				seg.SetButton(13, string.Empty, PaletteColors.HIDDEN, true);
				seg.SetButton(14, "CUT", PaletteColors.WHITE_BRIGHT);
				seg.SetButton(15, "AUTO", PaletteColors.WHITE_BRIGHT);
			}
			else if (allLayers)
			{
				seg.SetButton(13, string.Empty, PaletteColors.HIDDEN, true);
				seg.SetButton(14, "", PaletteColors.HIDDEN, true);
				seg.SetButton(15, "", PaletteColors.HIDDEN, true);
			}
			else if (allDualLayers)
			{
				offColor = PaletteColors.WHITE_BRIGHT;
				pvwColor = PaletteColors.WHITE_BRIGHT;
				pgmColor = PaletteColors.WHITE_BRIGHT;

				foreach (ControlDevice device in activeDevices)
				{
					LayerBus pvw = getLayerBus(device.BotLayer);
					if (pvw == LayerBus.OFF)
						offColor = PaletteColors.DARK_RED;
					else if (pvw == LayerBus.PVW)
						pvwColor = PaletteColors.ORANGE;
					else if (pvw == LayerBus.PGM)
						pgmColor = PaletteColors.RED;
				}

				seg.SetButton(13, "OFF", offColor, offColor == PaletteColors.WHITE_BRIGHT);
				seg.SetButton(14, "PVW", pvwColor, pvwColor == PaletteColors.WHITE_BRIGHT);
				seg.SetButton(15, "PGM", pgmColor, pgmColor == PaletteColors.WHITE_BRIGHT);
			}
		}

		/// <summary>
		/// topProp is true only when every device's top layer is in the stored selection, and
		/// botProp likewise for bottom layers. Both are false when there is no selection or no
		/// device. The loop returns early once both are false.
		/// </summary>
		private void propertySelected(SortedCollection<ControlDevice> devices, out bool topProp, out bool botProp)
		{
			if (layerSelectionInfo != null && layerSelectionInfo.SelectedLayers != null && layerSelectionInfo.SelectedLayers.Count != 0 && devices != null && devices.Count != 0)
			{
				topProp = true;
				botProp = true;

				List<int> propertyLayers = layerSelectionInfo.SelectedLayers;

				foreach (ControlDevice device in devices)
				{
					if (!propertyLayers.Contains(device.TopLayer))
						topProp = false;

					if (!propertyLayers.Contains(device.BotLayer))
						botProp = false;

					if (!topProp && !botProp)
						return;
				}
			}
			else
			{
				topProp = false;
				botProp = false;
			}
		}

		/// <summary>
		/// Swaps the top and bottom layers of mixers so that the top layer
		/// is the one that is further along the bus (program over preview, preview over off)
		/// </summary>
		private void normalizeDeviceTopBottom()
		{
			int devCount = _devices.Count;

			foreach (ControlDevice device in _devices)
			{
				if (device == null || device.Type != DeviceTypes.MIXR)
					continue;

				// Example: a top layer on PVW with a bottom layer on PGM is swapped so the program
				// layer becomes the top. The same happens for a top layer on OFF with a bottom
				// layer on PVW; other combinations stay as they are. The swap changes the devices
				// held in _devices, so later commands use the new order.
				LayerBus topBus = getLayerBus(device.TopLayer);
				LayerBus botBus = getLayerBus(device.BotLayer);
				if (botBus == LayerBus.PGM && topBus == LayerBus.PVW)
				{
					int temp = device.BotLayer;
					device.BotLayer = device.TopLayer;
					device.TopLayer = temp;
				}
				else if (botBus == LayerBus.PVW && topBus == LayerBus.OFF)
				{
					int temp = device.BotLayer;
					device.BotLayer = device.TopLayer;
					device.TopLayer = temp;
				}
			}
		}

		/// <summary>
		/// Returns a new collection of the selected indexes that exist in _devices. Only indexes
		/// below _devices.Count are checked.
		/// </summary>
		private SortedCollection<ControlDevice> getActiveDevices()
		{
			SortedCollection<ControlDevice> devices = new SortedCollection<ControlDevice>();

			for (int lcv = 0; lcv < _devices.Count; lcv++)
			{
				if (selectedDevices.Contains(lcv) && _devices.ContainsID(lcv))
					devices.Add(_devices[lcv]);
			}
			return devices;
		}

		/// <summary>
		/// An empty list forces all three flags to false, so no type-specific branch runs. A list
		/// with more than one device type also gives all false.
		/// </summary>
		private void getDeviceSimilarities(SortedCollection<ControlDevice> devices, out bool allLayers, out bool allMixers, out bool allDualLayers)
		{
			allLayers = true;
			allMixers = true;
			allDualLayers = true;

			foreach (ControlDevice device in devices)
			{
				if (device.Type != DeviceTypes.LYR)
					allLayers = false;
				if (device.Type != DeviceTypes.MIXR)
					allMixers = false;
				if (device.Type != DeviceTypes.DLYR)
					allDualLayers = false;
			}

			if (devices.Count == 0)
			{
				allLayers = false;
				allMixers = false;
				allDualLayers = false;
			}
		}

		/// <summary>
		/// Uses the first pressed selection button, or index 0 if none is pressed. Callers handle a
		/// null device.
		/// </summary>
		private ControlDevice getFirstSelectedDevice()
		{
			BindableSegment seg = moduleSelection.Segment;
			int firstSelection = 0;

			for (int lcv = 0; lcv < seg.Buttons.Count; lcv++)
			{
				if (seg.Buttons[lcv].IsPressed)
				{
					firstSelection = lcv;
					break;
				}
			}

			return _devices[firstSelection];
		}

		/// <summary>
		/// A mixer's preview bus comes from its bottom layer and its program bus from its top
		/// layer. Non-mixers and missing devices read as OFF on both.
		/// </summary>
		protected void getMixerBus(int deviceID, out LayerBus pvwBus, out LayerBus pgmBus)
		{
			ControlDevice device = _devices[deviceID];
			if (device != null && device.Type == DeviceTypes.MIXR)
			{
				pvwBus = getLayerBus(device.BotLayer);
				pgmBus = getLayerBus(device.TopLayer);
			}
			else
			{
				pvwBus = LayerBus.OFF;
				pgmBus = LayerBus.OFF;
			}
		}

		/// <summary>
		/// A missing key frame, a missing pixel space or an invisible key frame gives OFF.
		/// Otherwise the pixel space's IsProgram flag chooses PGM or PVW. Exceptions are logged and
		/// also give OFF.
		/// </summary>
		protected LayerBus getLayerBus(int layerID)
		{
			LayerBus bus;

			try
			{
				DrawingKeyFrame keyFrame = getDrawingKeyFrame(layerID);

				if (keyFrame == null)
					return LayerBus.OFF;

				PixelSpace ps = data.GetPixelSpace(keyFrame.PixelSpaceID);

				if (ps == null)
					return LayerBus.OFF;

				if (!keyFrame.IsVisible)
					return LayerBus.OFF;

				if (ps.IsProgram)
					return LayerBus.PGM;
				else
					return LayerBus.PVW;
			}
			catch (Exception E)
			{
				Vista.Diagnostics.TraceQueue.Warn(this, "Exception in GetLayerBus: " + E.Message);
			}

			bus = LayerBus.OFF;

			return bus;
		}

		/// <summary>
		/// Scans every key frame and returns the first whose LayerID matches; it returns null when
		/// there is no data.
		/// </summary>
		protected DrawingKeyFrame getDrawingKeyFrame(int layerID)
		{
			if (data == null || data.DrawingKeyFrames == null)
				return null;

			foreach (DrawingKeyFrame keyFrame in data.DrawingKeyFrames.Values)
				if (keyFrame.LayerID == layerID)
					return keyFrame;

			return null;
		}

		/// <summary>
		/// A layer without a key frame reads as not frozen.
		/// </summary>
		protected bool isLayerFrozen(int layerID)
		{
			DrawingKeyFrame keyFrame = getDrawingKeyFrame(layerID);
			if (keyFrame != null)
				return keyFrame.IsFrozen;
			return false;
		}

		/// <summary>
		/// Two layers count as colocated when the treatments built from their key frames match. A
		/// missing key frame or an exception gives false.
		/// </summary>
		protected bool isColocated(int layerID, int withLayerID)
		{
			try
			{
				DrawingKeyFrame active = getDrawingKeyFrame(layerID);
				DrawingKeyFrame withLayer = getDrawingKeyFrame(withLayerID);

				if (active != null && withLayer != null)
				{
					Treatment activeTreatment = new Treatment(active.KeyFrame);
					Treatment withLayerTreatment = new Treatment(withLayer.KeyFrame);

					return activeTreatment.Matches(withLayerTreatment);
				}
			}
			catch (Exception E)
			{
				Vista.Diagnostics.TraceQueue.Warn(this, "Exception in IsColocated: " + E.Message);
			}

			return false;
		}

		public void UserPropertyInfoClicked(InfoBase info)
		{
			// Keeps layer selections only and ignores every other info type.
			if (info is LayerSelectionInfo)
			{
				layerSelectionInfo = info as LayerSelectionInfo;
				updateTransition();
			}
		}

		public void Startup(SystemMgrClient smc)
		{
			this.smc = smc;
			// Forces a full reload so that _devices is filled before drawing data arrives.
			OnDataObjectChanged(DataObjectChangedEventArgs.All);
		}

		public void Shutdown()
		{
			// From now on, OnDataObjectChanged ignores every change.
			smc = null;
		}

		public event PropertyInfoHandler PropertyInfoClicked;
		protected void OnPropertyInfoClicked(InfoBase info)
		{
			if (PropertyInfoClicked != null)
				PropertyInfoClicked.Invoke(this, info);
		}

		public void OnDataObjectChanged(DataObjectChangedEventArgs e)
		{
			// Only device changes reload the collection; selectedDevices is kept as it is.
			if (smc == null || (e.ChangeTypes & DataTypes.Devices) == 0)
				return;

			_devices = smc.GetDevices(smc.CurrentAccessType);
			updateDeviceSelectionDisplay();
		}

		public void OnDrawingDataUpdate(DrawingData data)
		{
			this.data = data;

			// Normalizing first means the repaints and later commands both see the program layer
			// on top.
			normalizeDeviceTopBottom();
			updateDeviceSelectionDisplay();
			updateTransition();
		}
	}
}
