/*
 * Collects what is needed to draw one layer's window, border and shadow: brushes, a source image
 * size, a key frame, frame-buffer limits and title settings. Values are copied either from a
 * PixelSpace and DrawingKeyFrame pair or from a whole LayerBase. In both paths the title fields
 * come from the pixel space first, and the rest is added afterwards. Every brush the setters
 * create is frozen, so it can no longer change and can be read from other threads.
 */
namespace Vista.Drawing
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using FenvoRix;
    using Vista.Extensions;
    using Vista.SystemManager;

    public class BorderShadowParameters
    {
        public BorderShadowParameters()
        {
        }
        /// <summary>
        /// A null pixel space or key frame only leaves its part of the fields at their defaults.
        /// </summary>
        public BorderShadowParameters(PixelSpace ps, DrawingKeyFrame dkf)
        {
            CopyFrom(ps, dkf);
        }
        public BorderShadowParameters(LayerBase layer)
        {
            CopyFrom(layer);
        }

        /// <summary>
        /// WindowBrush fills the layer area; VIMixBrush holds the background colour.
        /// </summary>
        public Brush WindowBrush;
        public Brush VIMixBrush;

        /// <summary>
        /// Defaults used unless a layer that is an IDataIOChannel reports its own maximum image
        /// size.
        /// </summary>
        public int MaximumFrameBufferWidth = 2048;
        public int MaximumFrameBufferHeight = 1200;

        public bool GenerateCricketVITransparency;

        public KeyFrame KeyFrame;
        public Size SourceImageSize;

        public bool LayerTitleEnabled;
        public TitleLocation LayerTitleLocation;
        public TitlePosition LayerTitlePosition;
        public TitleSize LayerTitleSize;
        public Color LayerTitleForeground;
        public Color LayerTitleBackground;
        public string LayerTitleText;

        /// <summary>
        /// A null dkf keeps only the title settings from ps. A null ps still lets the key frame,
        /// size and title text come from dkf.
        /// </summary>
        public void CopyFrom(PixelSpace ps, DrawingKeyFrame dkf)
        {
            CopyFrom(ps);

            if (dkf == null)
            {
                return;
            }

            KeyFrame = new KeyFrame(dkf.KeyFrame);
            SourceImageSize = dkf.AoiRect.Size.Convert();
            LayerTitleText = dkf.Source;
        }
        public void SetBackground(System.Drawing.Color color)
        {
            SetBackground(color.Convert());
        }

        public void SetBackground(Color color)
        {
            VIMixBrush = new SolidColorBrush(color);
            VIMixBrush.Freeze();
        }
        public void SetFill(System.Drawing.Color color)
        {
            SetFill(color.Convert());
        }
        public void SetFill(Color color)
        {
            WindowBrush = new SolidColorBrush(color);
            WindowBrush.Freeze();
        }
        /// <summary>
        /// If the file does not exist, nothing changes and any earlier WindowBrush stays in place.
        /// The path must be absolute to form the Uri.
        /// </summary>
        public void SetFill(string fileName)
        {
            if (File.Exists(fileName))
            {
                WindowBrush = new ImageBrush(new BitmapImage(new Uri(fileName, UriKind.Absolute)));
                WindowBrush.Freeze();
            }
        }

        /// <summary>
        /// Freezes only brushes that were assigned from outside and are still mutable; the setters
        /// have already frozen their own.
        /// </summary>
        public void FreezeBrushes()
        {
            if (WindowBrush != null && !WindowBrush.IsFrozen)
            {
                WindowBrush.Freeze();
            }
            if (VIMixBrush != null && !VIMixBrush.IsFrozen)
            {
                VIMixBrush.Freeze();
            }
        }

        /// <summary>
        /// Order: title settings from the pixel space, then a copy of the key frame, the source
        /// size, the frame-buffer limits, the fill and the background. A null layer leaves the
        /// object unchanged.
        /// </summary>
        public void CopyFrom(LayerBase layer)
        {
            if (layer == null)
            {
                return;
            }

            CopyFrom(layer.PixelSpace);

            KeyFrame = new KeyFrame(layer.KeyFrame);


            LayerTitleText = layer.CurSource;
            // For a still, the size is read from the image file; the using block releases the file
            // once its width and height are read. Otherwise the size comes from the AOI rectangle.
            if (layer.IsStillLoaded && File.Exists(layer.LoadedStillFullPath))
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(layer.LoadedStillFullPath))
                {
                    SourceImageSize = new Size(image.Width, image.Height);
                }
            }
            else
            {
                System.Drawing.Rectangle aoi = layer.GetAOIRectangle();
                SourceImageSize = aoi.Size.Convert();
            }


            // Limits change only when GetMaxImageSize for index 0 returns true; otherwise 2048 by
            // 1200 remain.
            if (layer is IDataIOChannel)
            {
                int x, y;
                bool c3group;
                bool result = ((IDataIOChannel)layer).GetMaxImageSize(0, out x, out y, out c3group);
                if (result == true)
                {
                    this.MaximumFrameBufferWidth = x;
                    this.MaximumFrameBufferHeight = y;
                }
            }


            // A still whose file is missing leaves WindowBrush as it was, because SetFill(string)
            // does nothing then.
            if (layer.IsStillLoaded)
            {
                SetFill(layer.LoadedStillFullPath);
            }
            else
            {
                SetFill(System.Windows.Media.Colors.Black);
            }
            // An alpha of 0 makes the background fully transparent.
            SetBackground(Color.FromArgb(0,0,0,0));
        }
        /// <summary>
        /// Copies only the title settings; the two colours are converted to WPF colours.
        /// </summary>
        public void CopyFrom(PixelSpace ps)
        {
            if (ps == null)
            {
                return;
            }

            LayerTitleEnabled = ps.LayerTitleEnabled;
            LayerTitleLocation = ps.LayerTitleLocation;
            LayerTitlePosition = ps.LayerTitlePosition;
            LayerTitleSize = ps.LayerTitleSize;
            LayerTitleForeground = ps.LayerTitleForeground.Convert();
            LayerTitleBackground = ps.LayerTitleBackground.Convert();
        }
    }
}
