using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager.Cricket.LE.Packets;
using Vista.SystemManager.Cricket.LE.SourceMonitor;

namespace Vista.SystemManager.Cricket.LE
{
    /// <summary>
    /// The source monitor of an X20 frame: every input of the frame gets a tile of a grid on a
    /// canvas of MaxResolution, where the XP cards scale it, and the outputs in SourceMon mode
    /// show that canvas. With GenerateOverlays each tile also carries a label (the input
    /// config's name and size) drawn into an overlay still that is loaded on those outputs.
    /// </summary>
    public class SourceMonitorManager
    {
        /// <summary>The size of the source monitor canvas.</summary>
        public static readonly Size MaxResolution = new Size(1920, 1080);

        private readonly object syncRoot = new object();
        private readonly SortedList<int, SourceMonitorInput> inputs = new SortedList<int, SourceMonitorInput>();
        private HALCricket hal;
        private CricketFrame frame;
        private int overlayRequests;

        /// <summary>Draw the tile labels into an overlay on the source monitor outputs.</summary>
        public bool GenerateOverlays { get; set; }

        public void Startup(HALCricket hal, CricketFrame frame)
        {
            Shutdown();
            if (hal == null || frame == null)
            {
                return;
            }
            this.hal = hal;
            this.frame = frame;

            List<InputCricket> frameInputs = new List<InputCricket>();
            foreach (InputCricket input in hal.Inputs)
            {
                if (input != null && input.FrameID == frame.FrameID)
                {
                    frameInputs.Add(input);
                }
            }

            lock (syncRoot)
            {
                for (int i = 0; i < frameInputs.Count; i++)
                {
                    InputCricket input = frameInputs[i];
                    Rectangle dest = getTile(i, frameInputs.Count);
                    SourceMonitorInput monitorInput = new SourceMonitorInput(input.InputID);
                    bool redraw;
                    monitorInput.Update(input, dest, out redraw);
                    monitorInput.DestRect = dest;
                    inputs[input.InputID] = monitorInput;
                    frame.UpdateSourceMonitorInput(input, dest);
                }
            }
            UpdateSourceMonOutputsAsync();
        }

        public void Shutdown()
        {
            lock (syncRoot)
            {
                inputs.Clear();
                hal = null;
                frame = null;
            }
        }

        /// <summary>
        /// Takes the input's current config; true when its label changed, so the overlay needs
        /// redrawing.
        /// </summary>
        public bool UpdateSourceMonitorInput(InputCricket input)
        {
            if (input == null)
            {
                return false;
            }
            lock (syncRoot)
            {
                SourceMonitorInput monitorInput;
                if (!inputs.TryGetValue(input.InputID, out monitorInput))
                {
                    return false;
                }
                bool redraw;
                monitorInput.Update(input, monitorInput.DestRect, out redraw);
                return redraw;
            }
        }

        /// <summary>Redraws the overlay and loads it on the source monitor outputs, on a pool thread.</summary>
        public void UpdateSourceMonOutputsAsync()
        {
            if (!GenerateOverlays)
            {
                return;
            }
            // Requests that arrive while one is pending are served by that one.
            if (Interlocked.Increment(ref overlayRequests) > 1)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    Interlocked.Exchange(ref overlayRequests, 0);
                    updateOutputs();
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception updating the source monitor overlay: " + ex.Message, TracingLevel.Warning, this);
                }
            });
        }

        private void updateOutputs()
        {
            HALCricket h;
            CricketFrame f;
            List<SourceMonitorInput> tiles;
            lock (syncRoot)
            {
                h = hal;
                f = frame;
                tiles = new List<SourceMonitorInput>(inputs.Values);
            }
            if (h == null || f == null)
            {
                return;
            }

            List<OutputCricket> monitors = new List<OutputCricket>();
            foreach (OutputBase output in h.Outputs)
            {
                OutputCricket cricket = output as OutputCricket;
                if (cricket != null && cricket.FrameID == f.FrameID && cricket.Config != null &&
                    cricket.Config.Mode == OutputMode.SourceMon)
                {
                    monitors.Add(cricket);
                }
            }
            if (monitors.Count == 0)
            {
                return;
            }

            string file = Path.Combine(Path.GetTempPath(), string.Format("SourceMonOverlay{0}.bmp", f.FrameID));
            drawOverlay(tiles, file);
            foreach (OutputCricket output in monitors)
            {
                output.LoadSourceMonOverlay(file);
            }
        }

        private static void drawOverlay(List<SourceMonitorInput> tiles, string file)
        {
            using (Bitmap bitmap = new Bitmap(MaxResolution.Width, MaxResolution.Height, PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (Brush text = new SolidBrush(Color.White))
            using (Brush back = new SolidBrush(Color.FromArgb(40, 40, 40)))
            using (Pen frameLine = new Pen(Color.Gray))
            {
                g.Clear(Color.Black);
                foreach (SourceMonitorInput tile in tiles)
                {
                    Rectangle r = tile.DestRect;
                    g.DrawRectangle(frameLine, r.X, r.Y, r.Width - 1, r.Height - 1);
                    string label = string.Format("{0}: {1}", tile.InputIndex + 1, tile.Name ?? string.Empty);
                    string size = tile.SourceSize.IsEmpty ? "No Source" : string.Format("{0}x{1}", tile.SourceSize.Width, tile.SourceSize.Height);
                    if (tile.StereoMode != InputStereoMode.Off)
                    {
                        size += " " + tile.StereoMode;
                    }
                    Rectangle band = new Rectangle(r.X, r.Bottom - 40, r.Width, 40);
                    g.FillRectangle(back, band);
                    g.DrawString(label, font, text, band.X + 4, band.Y + 2);
                    g.DrawString(size, font, text, band.X + 4, band.Y + 20);
                }
                bitmap.Save(file, ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// The tile of an input in a grid as square as possible; the left edges fall on the steps
        /// the XP cards can place a picture at.
        /// </summary>
        private static Rectangle getTile(int index, int count)
        {
            int columns = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(count)));
            int rows = Math.Max(1, (int)Math.Ceiling(count / (double)columns));
            int step = XPConfigPacket.SourceMonXPositionIncrements;
            int width = (MaxResolution.Width / columns) / step * step;
            int height = MaxResolution.Height / rows;
            int column = index % columns;
            int row = index / columns;
            return new Rectangle(column * width, row * height, width, height);
        }
    }
}
