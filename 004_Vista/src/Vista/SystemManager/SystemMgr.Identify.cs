using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// Identifying outputs and layers: each shows a still naming it (e.g. "Output 3" with the
    /// output's name, "Layer 5 PGM") for IdentifyDuration, after which an output's still is
    /// cleared and a layer goes back to its source. The stills are made in a temporary folder, not
    /// among the system's images.
    /// </summary>
    public partial class SystemMgr
    {
        public static readonly TimeSpan IdentifyDuration = TimeSpan.FromSeconds(5);

        public virtual void IdentifyOutput(int outputID)
        {
            OutputBase output = GetHardwareOutput(outputID);
            if (output == null)
                return;

            OutputConfigBase config = output.Config;
            Size size = (config != null && config.HActive > 0 && config.VActive > 0) ? new Size(config.HActive, config.VActive) : new Size(1920, 1080);
            string text = "Output " + (outputID + 1);
            if (config != null && !string.IsNullOrEmpty(config.Name))
                text += System.Environment.NewLine + config.Name;

            output.LoadStill(makeIdentifyImage("Output" + outputID, text, size));
            Task.Delay(IdentifyDuration).ContinueWith(t => ClearStillOnOutput(outputID));
        }

        public virtual void IdentifyAllOutputs()
        {
            int count = GetOutputCount();
            for (int i = 0; i < count; i++)
                IdentifyOutput(i);
        }

        public virtual void IdentifyLayer(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null || layer.IsBackground)
                return;

            string text = "Layer " + (layerID + 1) + (bus == MixerBus.Program ? " PGM" : " PVW");
            layer.LoadStill(makeIdentifyImage("Layer" + layerID + bus, text, new Size(960, 540)));
            Task.Delay(IdentifyDuration).ContinueWith(t =>
            {
                layer.ClearStills();
                SelectSource(layer.CurSource, layer);
            });
        }

        /// <summary>Identifies every layer but the background on the program and preview buses.</summary>
        public virtual void IdentifyAllLayers()
        {
            int count = GetLayerCount();
            for (int i = 0; i < count; i++)
            {
                IdentifyLayer(MixerBus.Program, i);
                IdentifyLayer(MixerBus.Preview, i);
            }
        }

        /// <summary>Writes white text centred on black at the size given and returns the file.</summary>
        private static string makeIdentifyImage(string name, string text, Size size)
        {
            string folder = Path.Combine(Path.GetTempPath(), "VistaIdentify");
            Directory.CreateDirectory(folder);
            string fileName = Path.Combine(folder, name + ".bmp");

            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8, size.Height / 8), FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.Black);
                g.DrawString(text, font, Brushes.White, new RectangleF(0, 0, size.Width, size.Height), format);
                bitmap.Save(fileName, ImageFormat.Bmp);
            }
            return fileName;
        }
    }
}
