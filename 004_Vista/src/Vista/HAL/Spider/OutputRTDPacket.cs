/*
 * Fills the word-indexed real-time packet for one Spider output port from that output's
 * configuration, and manages its hardware overlays. FromConfig reads the OutputSpider's Config,
 * frame rectangle and input timing, picks one layout per output mode, and writes window positions
 * and sizes as 16-bit words. OutputSpider sends the packet over USB after calling it. Words 27-91
 * hold an enable flag and 16 four-word overlay slots, managed by ClearOverlays and the two
 * SetOverlay overloads. Every value is cast to ushort, so negative coordinates wrap rather than
 * fail.
 */
using System;
using System.Drawing;

using FenvoRix;

namespace Vista.HAL.Spider
{
	/// <summary>
	/// This class holds all the real-time configuration information for an output port.
	/// </summary>
	[Serializable]
	public class OutputRTDPacket : Packet
	{
		#region Properties

		/// <summary>
		/// Gets and sets whether the overlay functionality is enabled in hardware.
		/// </summary>
		public bool OverlayEnabled
		{
			get
			{
				// Word 27 holds the overlay enable flag; any value other than 1 reads as disabled.
				return this[27] == 1;
			}
			set
			{
				this[27] = value ? (ushort)1 : (ushort)0;
			}
		}

		#endregion

		/// <summary>
		/// Creates a new instance of the <c>OutputRTDPacket</c> class.
		/// </summary>
		public OutputRTDPacket()
		{
		}

		#region Public Functions

		/// <summary>
		/// Sets the configuration from the specified class.
		/// </summary>
		/// <param name="output">The output with the desired configuration informat.</param>
		public void FromConfig(OutputSpider output)
		{
			// Words 12, 13 and 92 are written whatever the mode. Words 0-11 and 14-26 are written
			// only for the five modes handled below, so any other mode leaves them as the previous
			// call set them.
			OutputConfig config = output.Config;

			// With no FrameConfig the frame rectangle stays empty, so every subtraction of its X,
			// Y, Left or Top below subtracts zero and coordinates stay as configured.
			Rectangle frameAOR = Rectangle.Empty;
			if (output.FrameConfig != null)
				frameAOR = output.FrameConfig.FrameAOR;

			// Turns the configured start positions into coordinates relative to the frame's area;
			// for example, HStart 1920 with a frame X of 1920 gives a left of 0.
			Rectangle dest = new Rectangle(config.HStart - frameAOR.X, config.VStart - frameAOR.Y,
				config.HActive, config.VActive);

			// Must run before the Scaled branch reads ScaledSource, because it enlarges that
			// source in the output's own config to at least HActive by VActive.
			makeOutputScalerValid(config);

			if ((config.Mode == OutputMode.Optioplex) || (config.Mode == OutputMode.PassiveLeft)
				|| (config.Mode == OutputMode.PassiveRight))
			{
				// The right passive destination is shifted right by half VIWidth; a VIWidth of
				// 3840 moves it 1920 pixels.
				if (config.Mode == OutputMode.PassiveRight)
					dest.Offset(output.VIWidth / 2, 0);

				// Center the output
				this[0] = (ushort)(dest.Top + config.Clip.Top);
				this[1] = (ushort)(dest.Left + config.Clip.Left);
				this[2] = (ushort)(dest.Top + dest.Height - config.Clip.Bottom);
				this[3] = (ushort)(dest.Left + dest.Width - config.Clip.Right);
				this[4] = (ushort)dest.Left;
				this[5] = (ushort)dest.Top;
				this[6] = (ushort)config.HActive;
				this[7] = (ushort)config.VActive;
				this[8] = 0;
				this[9] = 0;
				this[10] = 0;
				this[11] = 0;
				this[14] = 0;
				this[15] = 0;
				this[16] = 0;
				this[17] = 0;
				this[18] = 0;
				this[19] = 0;
				this[20] = 0;
				this[21] = 0;
				this[22] = 0;
				this[23] = 0;
				this[24] = 0;
				this[25] = 0;
				this[26] = 0;

				// Clear the overlay registers and turn off overlays
				ClearOverlays();
			}
			else if (config.Mode == OutputMode.Scaled)
			{
				Rectangle source = new Rectangle(
					config.ScaledSource.Left - frameAOR.Left, config.ScaledSource.Top - frameAOR.Top,
					config.ScaledSource.Width, config.ScaledSource.Height);
				// Negative offsets are clamped to zero because a negative int cast to ushort wraps
				// to a large value (-1 becomes 65535).
				if (source.X < 0)
					source.X = 0;
				if (source.Y < 0)
					source.Y = 0;

				Rectangle scaledDest = new Rectangle(
					config.ScaledDest.Left, config.ScaledDest.Top,
					config.ScaledDest.Width, config.ScaledDest.Height);

				// Scaled mode puts the clipped source rectangle in words 0-7 and the scaled
				// destination in words 14-17; words 8-11 and 18-26 are zeroed.
				this[0] = (ushort)(source.Top + config.Clip.Top);
				this[1] = (ushort)(source.Left + config.Clip.Left);
				this[2] = (ushort)(source.Top + source.Height - config.Clip.Height);
				this[3] = (ushort)(source.Left + source.Width - config.Clip.Width);
				this[4] = (ushort)source.Left;
				this[5] = (ushort)source.Top;
				this[6] = (ushort)source.Width;
				this[7] = (ushort)source.Height;
				this[8] = 0;
				this[9] = 0;
				this[10] = 0;
				this[11] = 0;
				this[14] = (ushort)scaledDest.Left;
				this[15] = (ushort)scaledDest.Top;
				this[16] = (ushort)scaledDest.Width;
				this[17] = (ushort)scaledDest.Height;
				this[18] = 0;
				this[19] = 0;
				this[20] = 0;
				this[21] = 0;
				this[22] = 0;
				this[23] = 0;
				this[24] = 0;
				this[25] = 0;
				this[26] = 0;

				// Clear the overlay registers and turn off overlays
				ClearOverlays();
			}
			else if (config.Mode == OutputMode.OpMon)
			{
				// OpMon fills two windows: program source and destination in words 4-7 and 14-17,
				// preview source and destination in words 8-11 and 18-21. Word 26 is set to 1, and
				// unlike the first two branches, overlay words 27-91 are left as they were.
				Rectangle programSource = new Rectangle(
					config.OpMonProgramSource.Left - frameAOR.Left, config.OpMonProgramSource.Top - frameAOR.Top,
					config.OpMonProgramSource.Width, config.OpMonProgramSource.Height);
				Rectangle programDest = config.OpMonProgramDest;

				Rectangle previewSource = new Rectangle(
					config.OpMonPreviewSource.X - frameAOR.Left, config.OpMonPreviewSource.Y - frameAOR.Top,
					config.OpMonPreviewSource.Width, config.OpMonPreviewSource.Height);
				Rectangle previewDest = config.OpMonPreviewDest;

				// Words 0-3 form a top, left, bottom, right window shrunk by the clip margins; a
				// source top of 10, height 480 and clip top and bottom of 5 gives 15 and 485.
				this[ 0] = (ushort)(programSource.Top + config.Clip.Top);
				this[ 1] = (ushort)(programSource.Left + config.Clip.Left);
				this[ 2] = (ushort)(programSource.Top + programSource.Height - config.Clip.Bottom);
				this[ 3] = (ushort)(programSource.Left + programSource.Width - config.Clip.Right);
				this[ 4] = (ushort)programSource.Left;
				this[ 5] = (ushort)programSource.Top;
				this[ 6] = (ushort)programSource.Width;
				this[ 7] = (ushort)programSource.Height;
				this[ 8] = (ushort)previewSource.Left;
				this[ 9] = (ushort)previewSource.Top;
				this[10] = (ushort)previewSource.Width;
				this[11] = (ushort)previewSource.Height;
				this[14] = (ushort)programDest.Left;
				this[15] = (ushort)programDest.Top;
				this[16] = (ushort)programDest.Width;
				this[17] = (ushort)programDest.Height;
				this[18] = (ushort)previewDest.Left;
				this[19] = (ushort)previewDest.Top;
				this[20] = (ushort)previewDest.Width;
				this[21] = (ushort)previewDest.Height;

				// Words 22-25 repeat the preview source as edges (top, left, bottom, right) rather
				// than as position and size.
				this[22] = (ushort)previewSource.Top;
				this[23] = (ushort)previewSource.Left;
				this[24] = (ushort)(previewSource.Top + previewSource.Height);
				this[25] = (ushort)(previewSource.Left + previewSource.Width);

				this[26] = 1;
			}
			else if (config.Mode == OutputMode.ActiveStereo)
			{
				// Both eyes read the whole HActive by VActive frame from origin 0,0 (words 14-21),
				// while the left and right destinations sit half VIWidth apart; word 26 becomes 2
				// and overlays are not cleared.
				Rectangle frameSource = new Rectangle(0, 0, config.HActive, config.VActive);
				
				Rectangle leftDest = dest;

				Rectangle rightDest = dest;
				rightDest.Offset(output.VIWidth / 2, 0);

				this[0] = (ushort)(leftDest.Top + config.Clip.Top);
				this[1] = (ushort)(leftDest.Left + config.Clip.Left);
				this[2] = (ushort)(leftDest.Top + leftDest.Height - config.Clip.Bottom);
				this[3] = (ushort)(leftDest.Left + leftDest.Width - config.Clip.Right);
				this[4] = (ushort)leftDest.Left;
				this[5] = (ushort)leftDest.Top;
				this[6] = (ushort)leftDest.Width;
				this[7] = (ushort)leftDest.Height;
				this[8] = (ushort)rightDest.Left;
				this[9] = (ushort)rightDest.Top;
				this[10] = (ushort)rightDest.Width;
				this[11] = (ushort)rightDest.Height;
				this[14] = (ushort)frameSource.Left;
				this[15] = (ushort)frameSource.Top;
				this[16] = (ushort)frameSource.Width;
				this[17] = (ushort)frameSource.Height;
				this[18] = (ushort)frameSource.Left;
				this[19] = (ushort)frameSource.Top;
				this[20] = (ushort)frameSource.Width;
				this[21] = (ushort)frameSource.Height;

				this[22] = (ushort)rightDest.Top;
				this[23] = (ushort)rightDest.Left;
				this[24] = (ushort)(rightDest.Top + rightDest.Height);
				this[25] = (ushort)(rightDest.Left + rightDest.Width);

				this[26] = 2;
			}

			this[12] = (ushort)output.VIHeight;
			// Sets a default of 0 for NTSC and 1 for anything else. The chain below overwrites it
			// for each listed rate, so a rate not listed there keeps 1.
			if (output.VIFieldRate == FieldRate.NTSC)
			{
				this[13] = 0;
			}
			else
			{
				this[13] = 1;

			}

			if (output.VIFieldRate == FieldRate.NTSC)
			{
				this[13] = 0;
			}
			else if (output.VIFieldRate == FieldRate.PAL)
			{
				this[13] = 1;
			}
			else if (output.VIFieldRate == FieldRate.FR_48)
			{
				this[13] = 2;
			}
			else if (output.VIFieldRate == FieldRate.FR_29_97)
			{
				this[13] = 3;
			}
			else if (output.VIFieldRate == FieldRate.FR_25)
			{
				this[13] = 4;
			}
			else if (output.VIFieldRate == FieldRate.FR_23_98)
			{
				// FR_23_98 maps to 6; no rate in this chain produces 5.
				this[13] = 6;
			}

			// Word 92 lies just past the overlay block (words 28-91), so ClearOverlays never
			// touches it.
			this[92] = (ushort)(config.UseAlternateOutputSyncronization ? 1 : 0);
		}

		/// <summary>
		/// Clears the clipping used.
		/// </summary>
		public void ClipAll()
		{
			// Zeroes word 26 and the clip window in words 0-3, leaving the other geometry as
			// FromConfig set it. clearFrameBuffers calls this right after FromConfig, before
			// writing the packet.
			this[26] = 0;
			this[0] = 0;
			this[1] = 0;
			this[2] = 0;
			this[3] = 0;
		}

		/// <summary>
		/// Clears all the overlays on the device.
		/// </summary>
		public void ClearOverlays()
		{
			this.OverlayEnabled = false;

			// Words 28-91 are 64 words, room for 16 overlays of four words each (X, Y, width,
			// height).
			for (int i = 28; i < 92; i++)
				this[i] = 0;
		}

		/// <summary>
		/// Defines a single overlay in the hardware.  Calling this clears the other overlays on the device.
		/// </summary>
		/// <param name="displayID">The display index (unused by spider).</param>
		/// <param name="overlay">The rectangular overlay to display in the framebuffer.</param>
		public void SetOverlay(int displayID, Rectangle overlay)
		{
			this.OverlayEnabled = true;
			// Slot n starts at word 28 + 4n, so display 2 writes words 36-39. Only this slot is
			// written and other slots keep their values, which is why ApplyOverlay calls
			// ClearOverlays first. Indices 0-15 fit inside the overlay block.
			int baseIndex = displayID * 4 + 28;
			this[baseIndex] = (ushort)overlay.X;
			this[baseIndex + 1] = (ushort)overlay.Y;
			this[baseIndex + 2] = (ushort)overlay.Width;
			this[baseIndex + 3] = (ushort)overlay.Height;
		}

		/// <summary>
		/// Defines a single overlay in the hardware.  Calling this does NOT clear the other overlays on the device.
		/// </summary>
		/// <param name="overlay">The overlay to write to the device.</param>
		public void SetOverlay(OutputOverlay overlay)
		{
			this.OverlayEnabled = true;
			// Uses the same slot layout as the other overload, with the slot number taken from
			// overlay.Index.
			int baseIndex = overlay.Index * 4 + 28;
			this[baseIndex] = (ushort)overlay.Rect.X;
			this[baseIndex + 1] = (ushort)overlay.Rect.Y;
			this[baseIndex + 2] = (ushort)overlay.Rect.Width;
			this[baseIndex + 3] = (ushort)overlay.Rect.Height;
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Assures the output configuration is valid.
		/// </summary>
		private void makeOutputScalerValid(OutputConfig oc)
		{
			// Only Scaled mode is changed. A source smaller than the active resolution in either
			// dimension is grown to match, keeping its Left and Top; for example, a 1280-wide
			// source with HActive 1920 becomes 1920 wide.
			if (oc.Mode == OutputMode.Scaled)
			{
				// Make sure the source matches what our resolution is
				if (oc.ScaledSource.Height < oc.VActive)
					oc.ScaledSource.Height = oc.VActive;

				if (oc.ScaledSource.Width < oc.HActive)
					oc.ScaledSource.Width = oc.HActive;
			}
		}

		#endregion

	}
}
