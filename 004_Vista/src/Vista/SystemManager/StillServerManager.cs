using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

using FenvoRix;
using Vista.Diagnostics;
using Vista.Drawing;

namespace Vista.SystemManager
{
    /// <summary>
    /// Client of the still server, the computer whose video output is cabled to a capture input
    /// and that shows the images the system wants to capture. Each request is one text line
    /// ("MODE NormalRGB", "SIZE 1920 1080", ...), an image follows its "IMAGE" line as raw file
    /// bytes, and the server answers each request with one line: "OK", optionally followed by a
    /// value, or "ERROR" and a message. After a request that changes the picture, the value is
    /// the colour ("A,R,G,B") the server draws into the last pixel of the new frame, so the
    /// capture side can tell when the new frame has arrived.
    /// </summary>
    public class StillServerManager
    {
        private const int ResponseTimeout = 10000;

        private readonly object syncRoot = new object();
        private TcpClient client;
        private NetworkStream stream;
        private StreamReader reader;
        private Color? lastColorKey;

        /// <summary>
        /// True after a successful Startup, until Shutdown.
        /// </summary>
        public bool Running { get; private set; }

        /// <summary>
        /// True while the connection to the server is open.
        /// </summary>
        public bool Connected
        {
            get
            {
                TcpClient c = client;
                return c != null && c.Connected;
            }
        }

        /// <summary>
        /// Connects to the still server; an open connection is closed first.
        /// </summary>
        public bool Startup(string address, int port)
        {
            lock (syncRoot)
            {
                Shutdown();
                try
                {
                    client = new TcpClient();
                    client.ReceiveTimeout = ResponseTimeout;
                    client.SendTimeout = ResponseTimeout;
                    client.Connect(address, port);
                    stream = client.GetStream();
                    reader = new StreamReader(stream, Encoding.ASCII);
                    Running = true;
                    return true;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Unable to connect to still server " + address + ":" + port + ": " + ex.Message, TracingLevel.Warning, this);
                    Shutdown();
                    return false;
                }
            }
        }

        public void Shutdown()
        {
            lock (syncRoot)
            {
                Running = false;
                lastColorKey = null;
                if (reader != null)
                    reader.Dispose();
                if (client != null)
                    client.Close();
                reader = null;
                stream = null;
                client = null;
            }
        }

        /// <summary>
        /// The colour key of the frame the server showed last; null when the server sent none,
        /// in which case the capture side waits its fixed delay instead.
        /// </summary>
        public Color? GetLastColorKey()
        {
            return lastColorKey;
        }

        public bool SetMode(StillServerDisplayMode mode)
        {
            return request("MODE " + mode, null, true) != null;
        }

        public bool SetSize(int width, int height)
        {
            return request(string.Format(CultureInfo.InvariantCulture, "SIZE {0} {1}", width, height), null, false) != null;
        }

        /// <summary>
        /// Sends the image file for the server to show.
        /// </summary>
        public bool WriteImage(string fileName)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(fileName);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Unable to read image " + fileName + " for the still server: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
            return writeImageData(Path.GetFileName(fileName), data);
        }

        /// <summary>
        /// Loads the image scaled to width x height and shows it in the given mode, in one go.
        /// </summary>
        public bool SetMulti(StillServerDisplayMode mode, int width, int height, string fileName, bool supportsAlpha)
        {
            return request(supportsAlpha ? "ALPHA 1" : "ALPHA 0", null, false) != null
                && WriteImage(fileName)
                && SetSize(width, height)
                && SetMode(mode);
        }

        /// <summary>
        /// How many stripe pages the loaded image takes at the set size; 0 on failure.
        /// </summary>
        public int GetStripePageCount()
        {
            string value = request("PAGES", null, false);
            int count;
            if (value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
                return count;
            return 0;
        }

        public bool SetStripePage(int page)
        {
            return request("PAGE " + page.ToString(CultureInfo.InvariantCulture), null, true) != null;
        }

        /// <summary>
        /// Draws the blend ramps (colour and alpha) for the output at width x height and sends
        /// the picture to the server as a PNG image.
        /// </summary>
        public bool WriteBlend(BlendData blend, RotationMode rotation, int width, int height)
        {
            BlendImageGenerator generator = new BlendImageGenerator();
            generator.Blend = blend;
            generator.Rotation = rotation;
            try
            {
                using (Bitmap bitmap = generator.Generate(width, height, BlendImageOptions.GenerateBlend | BlendImageOptions.GenerateBlackLevel))
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    return writeImageData("blend.png", png.ToArray());
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Unable to draw the blend for the still server: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        private bool writeImageData(string name, byte[] data)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "IMAGE {0} {1}", name.Replace(' ', '_'), data.Length);
            return request(line, data, true) != null;
        }

        /// <summary>
        /// Sends one request (and its data) and reads the answer; returns the value after "OK"
        /// (empty when none), or null when the server refused or did not answer. With
        /// takesColorKey the value is the new frame's colour key.
        /// </summary>
        private string request(string line, byte[] data, bool takesColorKey)
        {
            lock (syncRoot)
            {
                if (!Connected || stream == null)
                {
                    TraceQueue.Trace("Still server is not connected; '" + line + "' not sent.", TracingLevel.Warning, this);
                    return null;
                }

                try
                {
                    byte[] text = Encoding.ASCII.GetBytes(line + "\n");
                    stream.Write(text, 0, text.Length);
                    if (data != null)
                        stream.Write(data, 0, data.Length);
                    stream.Flush();

                    string answer = reader.ReadLine();
                    if (answer == null)
                    {
                        TraceQueue.Trace("Still server closed the connection.", TracingLevel.Warning, this);
                        Shutdown();
                        return null;
                    }

                    if (!answer.StartsWith("OK", StringComparison.OrdinalIgnoreCase))
                    {
                        TraceQueue.Trace("Still server refused '" + line + "': " + answer, TracingLevel.Warning, this);
                        return null;
                    }

                    string value = answer.Length > 2 ? answer.Substring(2).Trim() : string.Empty;
                    if (takesColorKey)
                        lastColorKey = parseColor(value);
                    return value;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Still server request '" + line + "' failed: " + ex.Message, TracingLevel.Warning, this);
                    Shutdown();
                    return null;
                }
            }
        }

        private static Color? parseColor(string value)
        {
            string[] parts = value.Split(',');
            if (parts.Length != 4)
                return null;

            int[] argb = new int[4];
            for (int i = 0; i < 4; i++)
            {
                if (!int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out argb[i]) || argb[i] < 0 || argb[i] > 255)
                    return null;
            }
            return Color.FromArgb(argb[0], argb[1], argb[2], argb[3]);
        }
    }
}
