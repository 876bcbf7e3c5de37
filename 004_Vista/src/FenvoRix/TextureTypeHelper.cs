/*
 * Builds WPF brushes and images for key-frame border fills, taking texture pictures either from
 * JPEG resources embedded in the executing assembly (chosen by TextureType) or from files under a
 * fixed images folder. GetTextureBrush picks the fill kind, and both texture paths go through the
 * public GetTextureImageSource overloads into the private stream overload. That overload decodes
 * the stream into a frozen BitmapImage scaled to a target width. Decode failures are traced as
 * warnings and give null, so callers must handle a null result.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FenvoRix
{
    public static class TextureTypeHelper
    {
        /// <summary>
        /// Decode width in pixels; since only the width is set when decoding, the height scales to
        /// keep the aspect ratio.
        /// </summary>
        public const int DefaultTargetImageWidth = 512;

        /// <summary>
        /// Returns null when kf is null, when the fill source is none of the three handled kinds,
        /// when the custom file name is empty, or when the image could not be loaded.
        /// </summary>
        public static Brush GetTextureBrush(KeyFrame kf)
        {
            if (kf != null)
            {
                if (kf.BorderFillSource == TextureFillSource.SolidColor)
                {
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb(kf.BorderRed, kf.BorderGreen, kf.BorderBlue);
                    return new SolidColorBrush(color);
                }
                else if (kf.BorderFillSource == TextureFillSource.TextureType)
                {
                    System.Windows.Media.ImageSource image = GetTextureImageSource(kf.BorderTextureType);
                    if (image != null)
                    {
                        ImageBrush brush = new ImageBrush(image);
                        if (kf.BorderTileMode == TextureTileMode.Tile)
                        {
                            // An absolute viewport the size of the image makes each tile draw at
                            // the image's own size instead of stretching one copy over the whole
                            // area.
                            brush.Viewport = new System.Windows.Rect(0, 0, image.Width, image.Height);
                            brush.ViewportUnits = BrushMappingMode.Absolute;
                            brush.TileMode = System.Windows.Media.TileMode.Tile;
                        }
                        return brush;
                    }
                }
                else if (kf.BorderFillSource == TextureFillSource.CustomFile && !string.IsNullOrEmpty(kf.BorderTextureFile))
                {
                    // Path.Combine returns the second part unchanged if it is already rooted, so
                    // absolute file names bypass the images folder.
                    string fName = System.IO.Path.Combine(@"c:\spyder\images", kf.BorderTextureFile);
                    System.Windows.Media.ImageSource image = GetTextureImageSource(fName);
                    if (image != null)
                    {
                        ImageBrush brush = new ImageBrush(image);
                        if (kf.BorderTileMode == TextureTileMode.Tile)
                        {
                            brush.Viewport = new System.Windows.Rect(0, 0, image.Width, image.Height);
                            brush.ViewportUnits = BrushMappingMode.Absolute;
                            brush.TileMode = System.Windows.Media.TileMode.Tile;
                        }
                        return brush;
                    }
                }
            }
            return null;
        }

        public static Stream GetTextureStream(TextureType type)
        {
            var asm = Assembly.GetExecutingAssembly();
            // The enum value is formatted by name, so a value Foo looks up
            // "Vista.Resources.Textures.Foo.jpg"; an unknown name yields a null stream.
            string resName = string.Format("Vista.Resources.Textures.{0}.jpg", type);
            return asm.GetManifestResourceStream(resName);
        }

        public static System.Drawing.Image GetTextureImage(TextureType type)
        {
            try
            {
                Stream st = GetTextureStream(type);
                if (st == null)
                {
                    return null;
                }

                // The stream is left open because a GDI+ image needs its source stream for as long
                // as the image lives.
                return System.Drawing.Image.FromStream(st);
            }
            catch (Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Trace(
                    "Failed to get embedded resource for TextureType " + type.ToString() + ": " + ex.Message,
                    Vista.Diagnostics.TracingLevel.Warning);
            }
            return null;
        }

        public static ImageSource GetTextureImageSource(TextureType type, int targetImageWidth = DefaultTargetImageWidth)
        {
            return GetTextureImageSource(GetTextureStream(type), targetImageWidth);
        }

        public static ImageSource GetTextureImageSource(string fileName, int targetImageWidth = DefaultTargetImageWidth)
        {
            if (System.IO.File.Exists(fileName))
            {
                // Disposing the file stream right after decoding works only because the image is
                // decoded with the OnLoad cache option.
                using (Stream st = System.IO.File.OpenRead(fileName))
                {
                    return GetTextureImageSource(st, targetImageWidth);
                }
            }
            return null;
        }

        private static ImageSource GetTextureImageSource(Stream stream, int targetImageWidth = DefaultTargetImageWidth)
        {
            try
            {
                if (stream == null)
                {
                    return null;
                }

                var image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                // For example, a 2048x1024 source decodes to 512x256, which keeps memory small for
                // large textures.
                image.DecodePixelWidth = targetImageWidth;
                // OnLoad reads and decodes the whole stream during EndInit, so the caller may
                // close the stream afterwards.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                // Freezing makes the bitmap read-only so it can be shared across threads and
                // brushes.
                image.Freeze();
                return image;
            }
            catch (Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Trace(
                    "Failed to generate texture image from supplied stream: " + ex.Message,
                    Vista.Diagnostics.TracingLevel.Warning);
            }
            return null;
        }
    }
}
