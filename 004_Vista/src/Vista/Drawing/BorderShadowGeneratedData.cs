using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vista.Diagnostics;

namespace Vista.Drawing
{
    /// <summary>
    /// Data returned from the BorderShadowGenerator for use in DecoratorOverlay on the client side
    /// </summary>
    public class BorderShadowGeneratedData
    {
        /// <summary>
        /// Gets or sets SourceImageXOffset
        /// </summary>
        public int SourceImageXOffset { get; set; }

        /// <summary>
        /// Gets or sets SourceImageYOffset
        /// </summary>
        public int SourceImageYOffset { get; set; }

        /// <summary>
        /// Gets or sets ShadowOffsetFromBorder
        /// </summary>
        public Thickness ShadowOffsetFromBorder { get; set; }

        /// <summary>
        /// The bounding of the entire image (all contents, scaled appropriately)
        /// </summary>
        public Size TotalImageSize { get; set; }

        /// <summary>
        /// Drawing data
        /// </summary>
        public DrawingGroup Data { get; set; }

        /// <summary>
        /// Saves the border shadow image
        /// </summary>
        /// <param name="fileName">The full path to the file to save</param>
        /// <returns>Result of saving the file (success or failure)</returns>
        public bool Save(string fileName)
        {
            try
            {
                // The using block closes the file even when encoding fails. A failed save can
                // still leave a created, partly written file behind.
                using (FileStream fileStream = File.Create(fileName))
                {
                    return this.Save(fileStream);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception generating border image file: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Saves the shadow image to the specified stream
        /// </summary>
        /// <param name="stream">The stream to save the image.</param>
        public bool Save(Stream stream)
        {
            return this.Save(stream, this.TotalImageSize);
        }

        /// <summary>
        /// Saves the shadow image to the specified stream
        /// </summary>
        /// <param name="stream">The stream to save the image.</param>
        /// <param name="targetImageSize">Desired image bitmap size</param>
        public bool Save(Stream stream, Size targetImageSize)
        {
            // A zero-sized target or missing drawing returns false without writing anything to the
            // stream.
            if (this.Data == null || targetImageSize.Width == 0 || targetImageSize.Height == 0)
            {
                return false;
            }

            try
            {
                RectangleGeometry rg = new RectangleGeometry(new Rect(0, 0, targetImageSize.Width, targetImageSize.Height));
                // Stretch.Fill scales the drawing to exactly the target size, and may distort it
                // when the aspect ratios differ.
                GeometryDrawing drawing = new GeometryDrawing(new DrawingBrush(this.Data) { Stretch = Stretch.Fill }, null, rg);
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    drawingContext.DrawDrawing(drawing);
                }

                // 96 dpi genrally used by WPF since that's the what Windows is generally using
                RenderTargetBitmap bitmap = new RenderTargetBitmap((int)targetImageSize.Width, (int)targetImageSize.Height, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(drawingVisual);

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(stream);

                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception generating border image file: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }
    }
}
