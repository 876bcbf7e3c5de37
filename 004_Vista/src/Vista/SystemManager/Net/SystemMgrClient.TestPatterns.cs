using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FenvoRix;
using FenvoRix.TestPatterns;
using SkiaSharp;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// A name for saving a test pattern to the still list that no image in the image folder
        /// uses yet.
        /// </summary>
        public string GetSuggestedTestPatternFileName(AccessType t)
        {
            return GetUniqueImageName(t, "TestPattern.png");
        }

        /// <summary>
        /// Draws the test pattern at the pixel space's size. With load set, the part of it over
        /// each output the pixel space touches is loaded as that output's still (each DX4 channel
        /// on its own). With saveToStillList set, the whole pattern is also kept in the image
        /// folder as fileName (a suggested name when none is given).
        /// </summary>
        public void GenerateTestPatternForPixelSpace(AccessType t, TestPatternData data, int pixelSpaceID, bool load, bool saveToStillList, string fileName)
        {
            trace("SMC Call to 'GenerateTestPatternForPixelSpace'.", TracingLevel.Information, this);
            PixelSpace ps = GetPixelSpace(t, pixelSpaceID);
            if (data == null || ps == null || ps.Rect.Width <= 0 || ps.Rect.Height <= 0)
                return;

            try
            {
                using (SKBitmap pattern = new TestPatternGenerator().GetBitmap(new TestPattern(data), ps.Rect.Width, ps.Rect.Height))
                {
                    if (saveToStillList)
                        writeTestPattern(pattern, Path.Combine(ImageFolder, string.IsNullOrEmpty(fileName) ? GetSuggestedTestPatternFileName(t) : Path.GetFileName(fileName)));

                    if (!load)
                        return;

                    foreach (var target in getOutputsTouching(t, ps))
                    {
                        // Output rectangles are in global pixel coordinates; the pattern starts at
                        // the pixel space's origin.
                        Rectangle r = target.Value;
                        r.Offset(-ps.Rect.Left, -ps.Rect.Top);
                        string file = writeTestPattern(pattern, r, Path.Combine(testPatternFolder(), Guid.NewGuid().ToString("N") + ".png"));
                        if (target.Key.Item2 < 0)
                            LoadStillOnOutput(t, target.Key.Item1, file);
                        else
                            LoadStillOnDX4Output(t, target.Key.Item1, target.Key.Item2, file);
                    }
                }
            }
            catch (Exception e)
            {
                trace("SMC Exception in 'GenerateTestPatternForPixelSpace': " + e.Message, TracingLevel.Error, this);
            }
        }

        /// <summary>Clears the still of each output (or DX4 channel) the pixel space touches.</summary>
        public void ClearTestPatternOnPixelSpace(AccessType t, int pixelSpaceID)
        {
            trace("SMC Call to 'ClearTestPatternOnPixelSpace'.", TracingLevel.Information, this);
            PixelSpace ps = GetPixelSpace(t, pixelSpaceID);
            if (ps == null)
                return;

            foreach (var target in getOutputsTouching(t, ps))
            {
                if (target.Key.Item2 < 0)
                    ClearStillOnOutput(t, target.Key.Item1);
                else
                    ClearStillOnDX4Output(t, target.Key.Item1, target.Key.Item2);
            }
        }

        /// <summary>
        /// Draws the test pattern at the size of the layer's pixel space (1920x1080 when it has
        /// none) and, with load set, loads it as the layer's still. With saveToStillList set it is
        /// kept in the image folder as fileName (a suggested name when none is given).
        /// </summary>
        public void GenerateTestPatternForLayer(AccessType t, TestPatternData data, MixerBus bus, int layerID, bool load, bool saveToStillList, string fileName)
        {
            trace("SMC Call to 'GenerateTestPatternForLayer'.", TracingLevel.Information, this);
            if (data == null)
                return;

            try
            {
                var keyFrame = DrawingData?.GetDrawingKeyFrame(bus, layerID);
                PixelSpace ps = keyFrame == null ? null : GetPixelSpace(t, keyFrame.PixelSpaceID);
                bool sized = ps != null && ps.Rect.Width > 0 && ps.Rect.Height > 0;
                int width = sized ? ps.Rect.Width : 1920;
                int height = sized ? ps.Rect.Height : 1080;

                using (SKBitmap pattern = new TestPatternGenerator().GetBitmap(new TestPattern(data), width, height))
                {
                    string file = saveToStillList
                        ? Path.Combine(ImageFolder, string.IsNullOrEmpty(fileName) ? GetSuggestedTestPatternFileName(t) : Path.GetFileName(fileName))
                        : Path.Combine(testPatternFolder(), Guid.NewGuid().ToString("N") + ".png");
                    writeTestPattern(pattern, file);

                    if (load)
                        LoadStillOnLayer(t, bus, layerID, file);
                }
            }
            catch (Exception e)
            {
                trace("SMC Exception in 'GenerateTestPatternForLayer': " + e.Message, TracingLevel.Error, this);
            }
        }

        /// <summary>Clears the still on the layer, which brings back its source.</summary>
        public void ClearTestPatternOnLayer(AccessType t, MixerBus bus, int layerID)
        {
            ClearStill(t, new List<int> { layerID });
        }

        /// <summary>
        /// The outputs (channel -1) and DX4 channels whose rectangles the pixel space touches. Only
        /// normal and stereoscopic outputs count, as for the still test patterns before.
        /// </summary>
        private List<KeyValuePair<Tuple<int, int>, Rectangle>> getOutputsTouching(AccessType t, PixelSpace ps)
        {
            var targets = new List<KeyValuePair<Tuple<int, int>, Rectangle>>();
            int count = GetOutputCount(t);
            for (int outputID = 0; outputID < count; outputID++)
            {
                var oc = GetOutputConfigFromOutput(t, outputID);
                if (oc is OutputConfig o)
                {
                    var r = new Rectangle(o.HStart, o.VStart, o.HActive, o.VActive);
                    if ((o.Mode == OutputMode.Normal || o.Stereoscopic) && ps.IsTouching(r))
                        targets.Add(new KeyValuePair<Tuple<int, int>, Rectangle>(Tuple.Create(outputID, -1), r));
                }
                else if (oc is OutputConfigDX4 dx4)
                {
                    var channels = dx4.GetOutputRects();
                    foreach (int channel in channels.Keys)
                    {
                        if (ps.IsTouching(channels[channel]))
                            targets.Add(new KeyValuePair<Tuple<int, int>, Rectangle>(Tuple.Create(outputID, channel), channels[channel]));
                    }
                }
            }
            return targets;
        }

        /// <summary>Where patterns only loaded, not kept in the still list, are written.</summary>
        private static string testPatternFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "TestPatterns");
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string writeTestPattern(SKBitmap pattern, string path)
        {
            return writeTestPattern(pattern, new Rectangle(0, 0, pattern.Width, pattern.Height), path);
        }

        /// <summary>Writes the part of the pattern in r (parts outside it stay black) as a PNG.</summary>
        private static string writeTestPattern(SKBitmap pattern, Rectangle r, string path)
        {
            using (var part = new SKBitmap(r.Width, r.Height))
            {
                using (var canvas = new SKCanvas(part))
                {
                    canvas.Clear(SKColors.Black);
                    canvas.DrawBitmap(pattern, -r.X, -r.Y);
                }
                using (SKImage image = SKImage.FromBitmap(part))
                using (SKData png = image.Encode(SKEncodedImageFormat.Png, 100))
                using (FileStream stream = File.Create(path))
                    png.SaveTo(stream);
            }
            return path;
        }
    }
}
