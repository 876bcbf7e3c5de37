/*
 * Builds border, shadow and layer-title drawings for a display layer and decides when they must be
 * rebuilt. Layer and keyframe parameters are turned into one DrawingSettings object by
 * GetDrawingSettings, which both the on-screen visual path (GenerateVisual) and the file path
 * share. File requests go to a single, lazily started STA background thread, and each caller
 * blocks on its own event until the worker has generated the drawing data and, if a target file is
 * given, written a PNG. The regeneration checks compare old and new pixel-space or keyframe state,
 * or one changed property name. BorderShadowGeneratedData separately renders a stored DrawingGroup
 * into a PNG.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using FenvoRix;
using Vista.Drawing;

using FenvoRix;
using Vista.Extensions;
using WpfControls;
using Vista.SystemManager;

using Point = Vista.Drawing.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;
using Stretch = Vista.Drawing.Stretch;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// Holds a generated border/shadow drawing with its size and offsets, and can render that
    /// drawing to a PNG.
    /// </summary>
    public class BorderShadowGeneratedData
    {
        public Int32 SourceImageXOffset { get; set; }

        public Int32 SourceImageYOffset { get; set; }

        public Thickness ShadowOffsetFromBorder { get; set; }

        public Size TotalImageSize { get; set; }

        public DrawingGroup Data { get; set; }

        /// <summary>
        /// Creates or overwrites the file and writes the PNG at TotalImageSize. Any exception,
        /// including one from File.Create, is logged and reported as false rather than thrown.
        /// </summary>
        public Boolean Save(string fileName)
        {
            try
            {
                using (FileStream fs = File.Create(fileName))
                {
                    return Save(fs);
                }
            }
            catch(Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Warn(this, "Exception generating border image file: " + ex.Message);
                return false;
            }
        }

        public Boolean Save(Stream stream)
        {
            return Save(stream, TotalImageSize);
        }

        /// <summary>
        /// Renders Data scaled to targetImageSize and encodes it as a single-frame PNG into the
        /// stream. It returns false without writing anything when Data is null or either dimension
        /// is zero.
        /// </summary>
        public Boolean Save(Stream stream, Size targetImageSize)
        {
            if(Data == null || targetImageSize.Width == 0 || targetImageSize.Height == 0)
                return false;

            try
            {
                // Fill stretches the whole drawing onto the target rectangle, so it does not keep
                // its aspect ratio. For example, a 200x100 drawing saved at 400x400 is stretched
                // twice as much vertically as horizontally.
                RectangleGeometry rg = new RectangleGeometry(new Rect(0, 0, targetImageSize.Width, targetImageSize.Height));
                DrawingBrush drawingBrush = new DrawingBrush(Data);
                drawingBrush.Stretch = System.Windows.Media.Stretch.Fill;
                GeometryDrawing gd = new GeometryDrawing(drawingBrush, null, rg);

                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen())
                {
                    dc.DrawDrawing(gd);
                }

                // At 96 dpi one device-independent unit maps to one pixel, so a 200x100 target
                // gives a 200x100 pixel bitmap. The casts truncate, so a width of 200.7 becomes
                // 200.
                RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((Int32)targetImageSize.Width,
                    (Int32)targetImageSize.Height, // int is required here
                    96, // default windows dpi X
                    96, // default windows dpi Y 
                    PixelFormats.Pbgra32);
                renderTargetBitmap.Render(visual);

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                encoder.Save(stream);

                return true;
            }
            catch (Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Warn(this, "Exception generating border image file: " + ex.Message);
                return false;
            }
        }
    }

    public class BorderShadowGenerator
    {
        #region Visual Identification

        private const Double VIMaskOpacity = 0.4980392156862745;

        #endregion // Visual Identification

        #region Static Members

        /// <summary>
        /// Shared by all callers. File generation uses it only on the worker thread, while
        /// GenerateVisual uses it on the calling thread.
        /// </summary>
        private static DrawingGenerator _drawingGenerator = new DrawingGenerator();
        /// <summary>
        /// Auto-reset, so one Set wakes the worker once even if several items were queued. The
        /// worker copes with this by draining the queue before it waits again.
        /// </summary>
        private static AutoResetEvent imageGeneratorReset = new AutoResetEvent(false);
        private static object queueLock = new object();
        private static Queue<AsyncImageGenerationData> imageGenerationQueue = new Queue<AsyncImageGenerationData>();
        /// <summary>
        /// Created on the first file request and never replaced. Its loop never exits, so later
        /// requests reuse the same thread.
        /// </summary>
        private static Thread imageGeneratorThread = null;

        /// <summary>
        /// Synchronously generates drawing data on the STA worker and optionally saves it as a PNG
        /// to targetFile. The call blocks until the worker signals completion.
        /// </summary>
        public static Vista.SystemManager.DrawingData GenerateAndSaveFile(BorderShadowParameters parameters, string targetFile)
        {
            try
            {
                AsyncImageGenerationData agd = new AsyncImageGenerationData(parameters, targetFile);

                lock (queueLock)
                {
                    imageGenerationQueue.Enqueue(agd);
                    // The item is enqueued and the worker signalled under the same lock that
                    // guards thread creation, so two concurrent first callers cannot start two
                    // workers.
                    imageGeneratorReset.Set();

                    if(imageGeneratorThread == null)
                    {
                        imageGeneratorThread = new Thread(imageGeneratorWorker);
                        // Rendering and saving run on this STA thread because WPF rendering needs
                        // one. Marking the thread as background lets the process exit while it is
                        // waiting.
                        imageGeneratorThread.SetApartmentState(ApartmentState.STA);
                        imageGeneratorThread.Name = "Bitmap Border Generation Thread";
                        imageGeneratorThread.IsBackground = true;
                        imageGeneratorThread.Start();
                    }
                }

                // The worker sets this handle after success and also after an exception, so the
                // caller is released either way. Response stays null if the failure happened
                // before the data was stored.
                agd.OperationFinishedHandle.WaitOne();
                return agd.Response;
            }
            catch (Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Warn(typeof(BorderShadowGenerator), "Exception generating bitmap border / shadow image: " + ex.Message);
                return null;
            }
        }

        #region Private Methods

        /// <summary>
        /// Maps layer parameters and the current keyframe onto drawing settings. Size, limits and
        /// brushes are always filled in, but shape, border, shadow and title are filled in only
        /// when the condition below holds. The method returns null when there are no parameters or
        /// no keyframe.
        /// </summary>
        private static DrawingSettings GetDrawingSettings(BorderShadowParameters parameters)
        {
            if (parameters == null || parameters.KeyFrame == null)
            {
                return null;
            }

            DrawingSettings drawingSettings = new DrawingSettings();
            drawingSettings.UseHardwareOpacity = parameters.GenerateVITransparency;
            drawingSettings.Size = parameters.AoiBounds.Size.ToFENVAVELSize();
            drawingSettings.DivisibleBy = parameters.DivisibleBy.ToFENVAVELSize();

            drawingSettings.MaximumSize = parameters.MaximumSize.ToFENVAVELSize();
            drawingSettings.MaximumPixels = parameters.MaximumPixels;

            drawingSettings.BackgroundBrush = parameters.VIMixBrush;
            drawingSettings.ContentBrush = parameters.WindowBrush;
            drawingSettings.BorderGrowingMode = Side.Bottom;

            KeyFrame kf = parameters.KeyFrame;

            // Shape details are applied only when drawing is applicable and either a layer title
            // is shown or the keyframe has no outside softness. Otherwise the settings describe
            // just the plain area with its brushes.
            if (parameters.IsDrawingApplicable && (parameters.LayerTitleEnabled || !kf.HasOutsideSoftness()))
            {
                #region Border/Shadow Shape

                Int32 kfBorderThickness = kf.BorderThickness;

                drawingSettings.Shape = kf.GetShape();
                // A keyframe with no shape source is drawn unstretched, whatever stretch it
                // stores.
                drawingSettings.Stretch = (kf.BorderShapeSource == ShapeSource.None) ? Stretch.None : kf.BorderShapeStretch;
                drawingSettings.StretchAspectRatio = kf.BorderShapeStretchAR;
                drawingSettings.StretchAspectRatioScale = parameters.StretchAspectRatioScale;

                // Convert.ToInt32 rounds to the nearest value and picks the even one on ties. For
                // example, thickness 3 at scale 1.5 gives 4.5, which becomes 4, and thickness 5 at
                // scale 1.5 gives 7.5, which becomes 8.
                drawingSettings.BorderThickness = Convert.ToInt32(kfBorderThickness * parameters.Scale);
                // A title-only request draws the border shape without a border texture, and the
                // check on the next branch also leaves out the shadow.
                drawingSettings.BorderBrush = (parameters.TitleOnly) ? null : kf.GetTextureBrush();
                // Inside softness is used only when there is a border to soften. A zero-thickness
                // border always gets softness 0.
                drawingSettings.Softness = kfBorderThickness > 0 ? kf.BorderInsideSoftness : 0;

                if (!parameters.TitleOnly && kf.HasShadow())
                {
                    drawingSettings.ShadowIsEnabled = true;
                    drawingSettings.ShadowColor = Vista.Drawing.Color.FromArgb(kf.ShadowRed, kf.ShadowGreen, kf.ShadowBlue);
                    drawingSettings.ShadowOffset = new Point(Convert.ToInt32(kf.ShadowHOffset * parameters.Scale), Convert.ToInt32(kf.ShadowVOffset * parameters.Scale));
                    drawingSettings.ShadowSize = Convert.ToInt32(kf.ShadowSize * parameters.Scale);
                    drawingSettings.ShadowSoftness = Convert.ToInt32(kf.ShadowSoftness * parameters.Scale);
                    // The keyframe stores transparency from 0 to 255, and this inverts it into an
                    // opacity from 0 to 1. For example, transparency 0 gives opacity 1.0,
                    // transparency 255 gives 0.0, and transparency 55 gives 200/255, about 0.78.
                    Double shadowTransparency = 255 - kf.ShadowTransparency;
                    drawingSettings.ShadowOpacity = shadowTransparency / 255.0;
                }
                #endregion // Border/Shadow Shape

                if (parameters.LayerTitleEnabled)
                {
                    #region Layer Title

                    drawingSettings.Text = parameters.LayerTitleText;
                    drawingSettings.TextBackgroundColor = parameters.LayerTitleBackground.ToFENVAVELColor();
                    drawingSettings.TextColor = parameters.LayerTitleForeground.ToFENVAVELColor();
                    // Every location other than Top, including any new enum value, places the
                    // title at the bottom.
                    drawingSettings.TextLocation =
                        parameters.LayerTitleLocation == TitleLocation.Top
                            ? Side.Top
                            : Side.Bottom;

                    drawingSettings.TextPosition =
                        parameters.LayerTitlePosition.ToTextPosition();

                    drawingSettings.TextSize =
                        parameters.LayerTitleSize.ToTextSize();
                    #endregion // Layer Title
                }
            }

            return drawingSettings;
        }

        #endregion // Private Methods

        /// <summary>
        /// Builds the on-screen element for a layer through the same settings path as file
        /// generation. It returns null when there are no parameters or no keyframe.
        /// </summary>
        public static UIElement GenerateVisual(BorderShadowParameters parameters, HardwareType hardwareType, Int32 viHeight)
        {
            if(parameters == null || parameters.KeyFrame == null)
            {
                return null;
            }

            // It is important to note here, we are not concerned with individual pixel columns with DiplaySimulatorPixelMaps.
            // This means we can lie about layer width here and just crop it out when the actual rendering of the layer occurs.
            if(parameters.WindowBrush is ImageBrush)
            {
                (parameters.WindowBrush as ImageBrush).Viewport = parameters.GetViewPort();
            }

            // GetDrawingSettings returns null only for the cases already rejected above. The
            // softness override therefore always has an object to act on.
            DrawingSettings drawingParams = GetDrawingSettings(parameters);
            drawingParams.Softness = 0;       // Always KeyFrame soft edges as currently (v3.6 Beta 1) not meant to be visible..

            DrawingData drawingData = _drawingGenerator.GenerateData(drawingParams);
            // The size warning is logged only when a border or shadow is actually being clipped. A
            // shape-only or title-only overflow produces no warning.
            if (drawingData.ExceededMaxSize     &&
                    (parameters.KeyFrame.BorderThickness > 0 ||          // Only log if something was displayed that is being clipped...
                        parameters.KeyFrame.ShadowIsEnabled))
            {
                String sizeDesc;
                // The message names whichever limit is set. Both dimensions must be positive to
                // report a width-by-height limit; otherwise it reports the pixel-count limit.
                if (drawingParams.MaximumSize.Width > 0 && drawingParams.MaximumSize.Height > 0)
                    sizeDesc = String.Format("size of {0}x{1}", drawingParams.MaximumSize.Width, drawingParams.MaximumSize.Height);
                else
                    sizeDesc = String.Format("size pixels of {0}", drawingParams.MaximumPixels);
                Vista.Diagnostics.TraceQueue.Warn(typeof(BorderShadowGenerator),
                    "Border and shadow settings has exceeded the maximum " + sizeDesc);
            }

            // The visual is laid out for the area-of-interest size, not for the generated total
            // size.
            return _drawingGenerator.GenerateVisual(
                drawingParams, 
                parameters.AoiBounds.Size);
        }

        #region Generation Worker Code (to allow image saving in an STA thread)...

        /// <summary>
        /// Worker loop for the STA thread. It takes one queued request at a time, builds its
        /// drawing data, optionally saves a PNG, and then releases the waiting caller.
        /// </summary>
        private static void imageGeneratorWorker()
        {
            while (true)
            {
                AsyncImageGenerationData item = null;
                try
                {
                    // Checking the count first lets the worker take items queued while it was busy
                    // without waiting on the event. A single Set can stand for several enqueues.
                    if (imageGenerationQueue.Count == 0)
                    {
                        imageGeneratorReset.WaitOne();
                        // A wake-up with an empty queue just goes round the loop again.
                        if (imageGenerationQueue.Count == 0)
                            continue;
                        // Otherwise there is something on the queue to deal with...
                    }

                    lock (queueLock)
                    {
                        item = imageGenerationQueue.Dequeue();
                    }
                    // Brushes are made here, on the thread that renders them, before the settings
                    // copy them. That way they are created by the thread that uses them.
                    item.Parameters.MakeBrushes();
                    DrawingSettings drawingSettings = GetDrawingSettings(item.Parameters);  // Get the settings the same as before
                    DrawingData drawingData = _drawingGenerator.GenerateData(drawingSettings);
                    // The response is stored before the file is written, so a caller whose PNG
                    // save fails still receives the drawing data.
                    item.Response = drawingData;
                    if (drawingData.ExceededMaxSize)
                    {
                        String sizeDesc;
                        if (drawingSettings.MaximumSize.Width > 0 && drawingSettings.MaximumSize.Height > 0)
                            sizeDesc = String.Format("size of {0}x{1}", item.Parameters.MaximumSize.Width, item.Parameters.MaximumSize.Height);
                        else
                            sizeDesc = String.Format("size pixels of {0}", drawingSettings.MaximumPixels);
                        Vista.Diagnostics.TraceQueue.Warn(typeof(BorderShadowGenerator),
                            "Border and shadow settings has exceeded the maximum " + sizeDesc);
                    }

                    if (!string.IsNullOrEmpty(item.TargetFile))
                    {
                        // Each positive minimum dimension is widened by the margins that lie
                        // outside the source bounds, and it never ends up smaller than the total
                        // size. For example, with total width 120 and source from X=10 to
                        // Right=110, a minimum of 150 becomes 150+10+10=170, while a minimum of 80
                        // becomes 100 and then 120 through Math.Max. A minimum of 0 is left at 0.
                        Size minSize = item.Parameters.MinimumSize;
                        if (minSize.Width > 0)
                            minSize.Width = Math.Max(drawingData.TotalSize.Width, minSize.Width + drawingData.SourceBounds.X +
                                (drawingData.TotalSize.Width - drawingData.SourceBounds.Right));    // C..R == Top..Bottom...
                        if (minSize.Height > 0)
                            minSize.Height = Math.Max(drawingData.TotalSize.Height, minSize.Height + drawingData.SourceBounds.Y +
                                (drawingData.TotalSize.Height - drawingData.SourceBounds.Bottom));    // C..R == Top..Bottom...

                        // The bitmap is disposed right after saving. This releases its unmanaged
                        // memory before the next queued item is processed.
                        using (System.Drawing.Bitmap image =
                            _drawingGenerator.GenerateBitmap(drawingSettings, minSize, item.Parameters.Offset))
                        {
                            image.Save(item.TargetFile, ImageFormat.Png);
                        }
                    }

                    item.OperationFinishedHandle.Set();
                }
                catch (Exception ex)
                {
                    Vista.Diagnostics.TraceQueue.Warn(typeof(BorderShadowGenerator), "Exception loading bitmap border image: " + ex.Message);
                    try
                    {
                        // The item is null when the failure happened before the dequeue completed.
                        // In that case there is no caller handle to release.
                        item?.OperationFinishedHandle?.Set();
                    }
                    catch { }
                }
            }
        }

        #endregion // Generation Worker Code...

        /// <summary>
        /// Returns true when switching from one pixel space to another changes the layer-title part
        /// of the image. Title styling is compared only when the new pixel space shows a title. A
        /// null on either side returns false.
        /// </summary>
        public static Boolean PixelSpaceChangeRequiresImageRegeneration(PixelSpace origonalPs, PixelSpace newPs)
        {
            if (origonalPs == null || newPs == null)
                return false;

            if (origonalPs.LayerTitleEnabled != newPs.LayerTitleEnabled)
                return true;

            if (newPs.LayerTitleEnabled)
            {
                if (origonalPs.LayerTitleForeground != newPs.LayerTitleForeground) return true;
                if (origonalPs.LayerTitleBackground != newPs.LayerTitleBackground) return true;
                if (origonalPs.LayerTitleLocation != newPs.LayerTitleLocation) return true;
                if (origonalPs.LayerTitlePosition != newPs.LayerTitlePosition) return true;
                if (origonalPs.LayerTitleSize != newPs.LayerTitleSize) return true;
            }

            return false;
        }

        /// <summary>
        /// Same decision as the overload above, but for a single changed property name on the
        /// current pixel space. Names are matched exactly and are case-sensitive.
        /// </summary>
        public static Boolean PixelSpaceChangeRequiresImageRegeneration(PixelSpace ps, String property)
        {
            if (ps == null)
                return false;

            if (property == "LayerTitleEnabled")
                return true;

            // Styling changes matter only while a title is shown. When the title is hidden, those
            // properties cannot alter the image.
            if (ps.LayerTitleEnabled)
            {
                if (property == "LayerTitleForeground") return true;
                if (property == "LayerTitleBackground") return true;
                if (property == "LayerTitleLocation") return true;
                if (property == "LayerTitlePosition") return true;
                if (property == "LayerTitleSize") return true;
            }

            return false;
        }

        /// <summary>
        /// An image is needed as soon as there is a border, a shadow, a non-default shape or a
        /// layer title. A plain layer with none of these has no generated image. Neither argument
        /// is checked for null.
        /// </summary>
        public static Boolean RequiresImageGeneration(KeyFrame kf, PixelSpace ps)
        {
            return
                kf.BorderThickness > 0 ||
                kf.ShadowIsEnabled ||
                kf.BorderShapeSource != ShapeSource.None ||      // Any shape is not the standard rect
                ps.LayerTitleEnabled;
        }

        /// <summary>
        /// Compares every keyframe setting that feeds the border/shadow image and returns at the
        /// first difference found. Settings of features that the new keyframe does not use are
        /// ignored.
        /// </summary>
        public static Boolean KeyFrameChangeRequiresImageRegeneration(KeyFrame origonalKf, KeyFrame newKf)
        {
            #region Shape

            if (origonalKf.BorderShapeSource != newKf.BorderShapeSource)
            {
                return true;
            }

            // After the check above both keyframes have the same shape source, so checking either
            // one's source gives the same branch. The aspect ratio only counts under UniformToFit
            // stretch.
            if (newKf.BorderShapeSource == ShapeSource.BuiltIn)
            {
                if (origonalKf.BorderShape != newKf.BorderShape ||
                    origonalKf.BorderShapeStretch != newKf.BorderShapeStretch ||
                    (newKf.BorderShapeStretch == Stretch.UniformToFit && origonalKf.BorderShapeStretchAR != newKf.BorderShapeStretchAR))
                    return true;
            }
            else if (origonalKf.BorderShapeSource == ShapeSource.SvgFile)
            {
                // Shape file paths are compared case-insensitively, so changing only the letter
                // case of a path does not trigger regeneration.
                if (String.Compare(origonalKf.BorderShapeFile, newKf.BorderShapeFile, true) != 0 ||
                    origonalKf.BorderShapeStretch != newKf.BorderShapeStretch ||
                    (newKf.BorderShapeStretch == Stretch.UniformToFit && origonalKf.BorderShapeStretchAR != newKf.BorderShapeStretchAR))
                    return true;
            }

            #endregion // Shape

            #region Border

            if (origonalKf.BorderThickness != newKf.BorderThickness ||
                origonalKf.BorderInsideSoftness != newKf.BorderInsideSoftness ||
                origonalKf.BorderOutsideSoftness != newKf.BorderOutsideSoftness)
                return true;

            // Fill settings matter only when something is drawn with them, which means a border
            // with thickness or inside softness. Only the fields of the active fill source are
            // compared.
            if (newKf.BorderThickness > 0 || newKf.BorderInsideSoftness > 0)
            {
                if (origonalKf.BorderFillSource != newKf.BorderFillSource)
                    return true;

                if (newKf.BorderFillSource == TextureFillSource.Color)
                {
                    if (origonalKf.BorderRed != newKf.BorderRed ||
                        origonalKf.BorderGreen != newKf.BorderGreen ||
                        origonalKf.BorderBlue != newKf.BorderBlue)
                        return true;
                }
                else if (newKf.BorderFillSource == TextureFillSource.BuiltIn)
                {
                    if (origonalKf.BorderTextureType != newKf.BorderTextureType) return true;
                    if (origonalKf.BorderTileMode != newKf.BorderTileMode) return true;
                }
                else if (newKf.BorderFillSource == TextureFillSource.File)
                {
                    if (String.Compare(origonalKf.BorderTextureFile, newKf.BorderTextureFile, true) != 0) return true;
                }
            }
            #endregion // Border

            #region Shadow

            if (origonalKf.ShadowIsEnabled != newKf.ShadowIsEnabled) return true;
            // Shadow details are compared only when the new keyframe has the shadow on. The
            // enabled flag itself was already compared.
            if (newKf.ShadowIsEnabled)
            {
                if (origonalKf.ShadowHOffset != newKf.ShadowHOffset) return true;
                if (origonalKf.ShadowVOffset != newKf.ShadowVOffset) return true;
                if (origonalKf.ShadowSize != newKf.ShadowSize) return true;
                if (origonalKf.ShadowSoftness != newKf.ShadowSoftness) return true;
                if (origonalKf.ShadowTransparency != newKf.ShadowTransparency) return true;
                if (origonalKf.ShadowRed != newKf.ShadowRed) return true;
                if (origonalKf.ShadowGreen != newKf.ShadowGreen) return true;
                if (origonalKf.ShadowBlue != newKf.ShadowBlue) return true;
            }

            #endregion // Shadow

            #region Crop

            // Any crop, zoom or pan change counts, whether or not a border is present.
            if (origonalKf.CropAnchor != newKf.CropAnchor ||
                    origonalKf.LeftCrop != newKf.LeftCrop ||
                    origonalKf.RightCrop != newKf.RightCrop ||
                    origonalKf.TopCrop != newKf.TopCrop ||
                    origonalKf.BottomCrop != newKf.BottomCrop ||
                    origonalKf.Zoom != newKf.Zoom ||
                    origonalKf.PanH != newKf.PanH ||
                    origonalKf.PanV != newKf.PanV
                )
            {
                return true;    // Crop requires regeneration (Will only generate if Borders applicable)
            }
            #endregion // Crop

            return false;       // All changes do not affect Border/Shadow
        }

        /// <summary>
        /// Single-property form of the keyframe check, using the keyframe's current state to decide
        /// which property names matter. Names are matched exactly, except for the prefix test on
        /// shadow properties.
        /// </summary>
        public static Boolean KeyFrameChangeRequiresImageRegeneration(KeyFrame kf, String property)
        {
            #region Shape

            // While the shadow is on, any property whose name starts with "Shadow" counts, so new
            // shadow fields are covered without listing them. While it is off, only
            // ShadowIsEnabled itself counts.
            if (property == "BorderShapeSource" || property == "BorderFillSource" ||
                    property == "BorderThickness" || property == "BorderInsideSoftness" ||
                    property == "BorderOutsideSoftness" || property == "ShadowIsEnabled" ||
                    (kf.ShadowIsEnabled && property.StartsWith("Shadow")))
                return true;

            if(kf.BorderShapeSource == ShapeSource.SvgFile)
            {
                if (property == "BorderShapeFile" || property == "BorderShapeStretch" ||
                    (kf.BorderShapeStretch == Stretch.UniformToFit && property == "BorderShapeStretchAR"))
                    return true;
            }
            else if (kf.BorderShapeSource == ShapeSource.BuiltIn)
            {
                if (property == "BorderShape" || property == "BorderShapeStretch" ||
                    (kf.BorderShapeStretch == Stretch.UniformToFit && property == "BorderShapeStretchAR"))
                    return true;
            }

            #endregion // Shape

            #region Border or Shadow

            // Only the properties of the current fill source count. For a colour fill that is the
            // single name "BorderColor", not the separate red, green and blue fields compared in
            // the other overload.
            if(kf.BorderFillSource == TextureFillSource.File)
            {
                if (property == "BorderTextureFile" || property == "BorderTileMode")
                    return true;
            }
            else if (kf.BorderFillSource == TextureFillSource.Color)
            {
                if (property == "BorderColor")
                    return true;
            }
            else if (kf.BorderFillSource == TextureFillSource.BuiltIn)
            {
                if (property == "BorderTextureType" ||
                    property == "BorderTileMode")
                    return true;
            }
            #endregion // Border or Shadow

            #region Crop

            if (property == "CropAnchor" || property == "LeftCrop" || property == "RightCrop" ||
                    property == "TopCrop" || property == "BottomCrop" || property == "Zoom" ||
                    property == "PanH" || property == "PanV")
                return true;    // Crop requires regeneration (Will only generate if Borders applicable)

            #endregion // Crop

            return false;       // All changes do not affect Border/Shadow
        }

        #endregion // Static Members

        /// <summary>
        /// One queued file request. It carries the input parameters, the output data and the handle
        /// the caller waits on.
        /// </summary>
        private class AsyncImageGenerationData
        {
            #region Constructor

            public AsyncImageGenerationData(BorderShadowParameters parameters, string targetFile)
            {
                // A manual-reset event stays signalled once set, so the caller's WaitOne returns
                // even if the worker signals before the caller starts waiting.
                OperationFinishedHandle = new ManualResetEvent(false);
                TargetFile = targetFile;
                Parameters = parameters;
            }

            #endregion // Constructor

            public ManualResetEvent OperationFinishedHandle { get; private set; }

            public BorderShadowParameters Parameters { get; private set; }

            public DrawingData Response { get; set; }          // Only valid when Handle is signaled

            public string TargetFile { get; set; }              // Target file to generate (Bitmap)
        }
    }
}
