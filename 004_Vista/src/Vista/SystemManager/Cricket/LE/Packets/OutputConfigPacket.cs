using System;
using FenvoRix;
using Vista.HAL;
using ChangeMonitoringPacket = Vista.HAL.ChangeMonitoringPacket;
using Packet = Vista.HAL.Packet;

namespace Vista.SystemManager.Cricket.LE.Packets
{
	/// <summary>
	/// Contains data format and control information specific to an output.
	/// </summary>
	[Serializable]
	public class OutputConfigPacket : ChangeMonitoringPacket
	{
		/// <summary>
		/// Forces an immediate update of the setable output module timings. If cleared, the output timings are updated at
		/// the beginning of every frame.
		/// </summary>
		public bool UpdateTimingFlag
		{
			get { return (this[19] == 1); }
			set { this[19] = (ushort)(value ? 1 : 0); }
		}

		/// <summary>
		/// Forces an immediate update of the output video controls.
		/// </summary>
		public bool UpdateControlFlag
		{
			get { return (this[27] == 1); }
			set { this[27] = (ushort)(value ? 1 : 0); }
		}

		/// <summary>
		/// If Set then each channel (from a Frame/XP/VIC ensemble) driving an Output Module is held back until all channels
		/// are syncd. The Output Module will hold on the last frame until it receives new data from all ensemble members.
		/// </summary>
		public bool SyncdUpdates
		{
			get { return (this[54] == 1); }
			set { this[54] = (ushort)(value ? 1 : 0); }
		}

		/// <summary>
		/// Enables edge blending when set.
		/// </summary>
		public bool EdgeBlendEnabled
		{
			get { return ((this[61] & 2) > 0); }
			set
			{
				if (value)
					this[61] |= 2;
				else
					this[61] = unchecked((ushort)(this[61] & ~2));
			}
		}

		public ushort VI_HTotal
		{
			get { return this[62]; }
			set { this[62] = value; }
		}

		/// <summary>
		/// If set, the output module lost lock counter is cleared.
		/// </summary>
		public bool LostLockClear
		{
			get { return (this[64] == 1); }
			set { this[64] = (ushort)(value ? 1 : 0); }
		}

		public bool LostReferenceClear
		{
			get { return (this[65] == 1); }
			set { this[65] = (ushort)(value ? 1 : 0); }
		}

		public bool HdcpEnable
		{
			get { return ((this[80] & 1) == 1); }
			set
			{
				if (value)
					this[80] |= 1;
				else
					this[80] = unchecked((ushort)(this[80] & ~1));
			}
		}

		public bool HdcpInterruptClear
		{
			get { return ((this[81] & 1) == 1); }
			set
			{
				if (value)
					this[81] |= 1;
				else
					this[81] = unchecked((ushort)(this[81] & ~1));
			}
		}

		/// <summary>
		/// Freeze words start at 40 and still-load words at 46, both indexed by layer. Unfreezing
		/// also clears the layer's still-load word.
		/// </summary>
		public void SetOutputFreeze(int layerIndex, bool freeze)
		{
			if (freeze)
			{
				this[40 + layerIndex] = 1;
			}
			else
			{
				this[40 + layerIndex] = 0;
				this[46 + layerIndex] = 0;
			}
		}

		/// <summary>
		/// Freezes the layer and marks a still load in progress on word 44, with the target layer
		/// in word 45.
		/// </summary>
		public void ConfigureBeginStillLoad(int layerIndex)
		{
			SetOutputFreeze(layerIndex, true);
			this[44] = 1;
			this[45] = (ushort)layerIndex;
			this[46 + layerIndex] = 1;
			this[50 + layerIndex] = 0;
		}

		/// <summary>
		/// Only clears the load-in-progress word; the freeze stays until SetOutputFreeze is called
		/// with false.
		/// </summary>
		public void ConfigureEndStillLoad(int layerIndex)
		{
			this[44] = 0;
		}

		private OutputConfigColorMatrix matrix = new OutputConfigColorMatrix();

		/// <summary>
		/// Configure this OutputConfigPacket (which should be retreived from an Output Module) to the settings in the provided OutputConfigBase.
		/// </summary>
		/// <param name="output"></param>
		/// <returns>A bit mask of flags that were set based on changed data</returns>
		public OutputUpdateFlags FromOutput(SystemMgr sys, OutputCricket output, OutputUpdateFlags flags)
		{
			if (output == null || sys == null)
				return OutputUpdateFlags.None;

			OutputConfigCricketLE cfig = output.Config;
			if (cfig == null)
				return OutputUpdateFlags.None;

			OutputUpdateFlags updated = OutputUpdateFlags.None;

			// dataChanged is reset before each group so each group's update flag reflects only its
			// own writes; the indexer sets it when a write differs.
			if ((flags & OutputUpdateFlags.Timing) > 0)
			{
				dataChanged = false;

				// Interlaced modes send the field rate derived from RefreshRate, not the frame
				// rate.
				VerticalRefreshRate rate = cfig.IsInterlaced
											   ? OutputConfigFactorySortedList.GetInterlacedFieldRate(cfig.RefreshRate)
											   : cfig.RefreshRate;
				this[0] = PacketExtensions.GetCricketValue(rate);
				this[1] = (ushort) cfig.VTotal;
				this[2] = (ushort) cfig.VActive;
				// Vertical porch and sync widths are sent doubled: a front porch of 1.5 becomes 3.
				this[3] = (ushort) (cfig.VFrontPorch*2.0);
				this[4] = (ushort) (cfig.VSyncWidth*2.0);
				this[5] = (ushort) cfig.HTotal;
				this[6] = (ushort) cfig.HActive;
				this[7] = (ushort) cfig.HFrontPorch;
				this[8] = (ushort) cfig.HSyncWidth;
				this[10] = (ushort) (cfig.AllowFrameLock ? 1 : 0);
				this[11] = (ushort) (cfig.IsInterlaced ? 1 : 0);
				this[12] = PacketExtensions.GetCricketValue(sys.VIFieldRate);

                if (cfig.UseAlternateOutputSyncronization)
                {
                    this[58] = (ushort)cfig.GenlockHOffset;
                    this[59] = (ushort)cfig.GenlockVOffset;
                }
                else
                {
                    this[58] = 0;
                    this[59] = 0;
                }

				if (dataChanged)
				{
					UpdateTimingFlag = true;
					updated |= OutputUpdateFlags.Timing;
				}
			} // if (flags & OutputUpdateFlags.Timing)

			if ((flags & OutputUpdateFlags.Control) > 0)
			{
				dataChanged = false;

				this[20] = (ushort) (cfig.DVIEnabled ? 1 : 0);
				this[21] = (ushort) cfig.SyncType;
				// Stop the RGB wires from passing sync, otherwise you wont see the TV sync warning present in HDCP content.
				this[22] = ((!cfig.AnalogEnabled) || HdcpEnable) ? (ushort) 0 : (ushort) 1;
				this[23] = (ushort) cfig.SyncType;
				this[24] = ((!cfig.SDIEnabled) || HdcpEnable) ? (ushort) 0 : (ushort) 1;

				if (dataChanged)
				{
					UpdateControlFlag = true;
					updated |= OutputUpdateFlags.Control;
				}
			} // if (flags & OutputUpdateFlags.Control)

			if ((flags & OutputUpdateFlags.Levels) > 0)
			{
				dataChanged = false;

				matrix.Calc(cfig);
				this[28] = matrix.HardwareCFzr;
				this[29] = matrix.HardwareCFzg;
				this[30] = matrix.HardwareCFzb;
				this[31] = matrix.HardwareCFyr;
				this[32] = matrix.HardwareCFyg;
				this[33] = matrix.HardwareCFyb;
				this[34] = matrix.HardwareCFxr;
				this[35] = matrix.HardwareCFxg;
				this[36] = matrix.HardwareCFxb;

				this[37] = (ushort) cfig.Colorspace;
				// Maps brightness to a signed offset: 1.0 gives about 0, 2.0 gives 127, 0 gives
				// -128 (stored as ushort).
				this[38] = (ushort) (255.0f*(cfig.Brightness/2.0f) - 128.0f);
				this[39] = 0;

				// Levels sets no hardware update bit, unlike Timing and Control.
				if (dataChanged)
				{
					updated |= OutputUpdateFlags.Levels;
				}
			} // if (flags & OnputUpdateFlags.Levels)

			// Synchorized updates
			/*
			 * SyncdUpdates set to TRUE causes the multi port output module to delay it's update so that all 'updateable' outputs
			 * can be update simultaneously.
			 *
			 * NOTE: These settings REQUIRE a frame to arrive after the RTD packet is updated so that the output modules will pick up
			 * the synchronized values.
			 */
			SyncdUpdates = true;

			// Color format
			if (output.StillLoaded)
				this[55] = 0; // Output modules always expect YUV444 when a still is loaded
			else
				this[55] = (ushort) cfig.Rotation;

			// Background pattern
			if (cfig.Mode == OutputMode.SourceConfig)
			{
				// Source configuration mode drives a fixed background pattern; all other modes
				// clear it.
				this[56] = 0xFFFF;
				this[57] = 0xFF;
			}
			else
			{
				this[56] = 0;
				this[57] = 0;
			}

			// Bypass (disable for stills because we re-write the outputconfig data from the RTD each time we capture a new still)
			if (output.StillLoaded)
				this[60] = 5;
			else if (cfig.Mode == OutputMode.Normal || cfig.Mode == OutputMode.PassiveLeft ||
			         cfig.Mode == OutputMode.PassiveRight)
				this[60] = 0;
			else if (cfig.Mode == OutputMode.ActiveStereo)
				this[60] = 1;
			else if (cfig.Mode == OutputMode.Scaled)
				this[60] = 2;
			else if (cfig.Mode == OutputMode.OpMon)
				this[60] = 3;
            else if (cfig.Mode == OutputMode.SourceMon)
                this[60] = 4;
			else if (cfig.Mode == OutputMode.SourceConfig)
				this[60] = 0;

			// Word 63 selects the sync source and always agrees with the genlock offsets written
			// under Timing.
			if (cfig.UseAlternateOutputSyncronization)
				this[63] = 1; // sync to frame genlock
			else
				this[63] = 0; // sync to digital video timing

			// Written every call, whatever flags were passed, like words 54 to 63.
			this[82] = (ushort)output.PortID;

			return updated;
		}
	}
}
