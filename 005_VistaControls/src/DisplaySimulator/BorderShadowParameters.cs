/*
 * Gathers the settings used to draw a layer's border, shadow, title and fill in the display
 * simulator, copied from a PixelSpace plus either a DrawingKeyFrame or a LayerBase. Each CopyFrom
 * overload copies the title styling from the PixelSpace first, then the key frame and other
 * per-layer values. The fill is kept as text and only turned into WindowBrush by MakeBrushes, so
 * SetFill, SourceSize and AoiBounds must be set before MakeBrushes runs.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using FenvoRix;
using Vista.Net;
using Vista.Extensions;
using Vista.SystemManager;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Vista.Controls.DisplaySimulator
{
    public class BorderShadowParameters
    {
        public BorderShadowParameters() { }
        public BorderShadowParameters(PixelSpace ps, DrawingKeyFrame dkf) { CopyFrom(ps, dkf); }
        public BorderShadowParameters(LayerBase layer) { CopyFrom(layer); }

        public Brush WindowBrush;
        public Brush VIMixBrush;

        public bool GenerateVITransparency;

        public Size MaximumSize;

        public int MaximumPixels;

        public Size MinimumSize;

        /// <summary>
        /// Holds either colour text or an image file path; MakeBrushes tells them apart by trying a
        /// colour parse first.
        /// </summary>
        private string _fill;

        public Size DivisibleBy = new Size(1, 1);

        public Point Offset;

        public KeyFrame KeyFrame;

        public Size SourceSize;

        public double Scale = 1;

        public Rect AoiBounds;

        public double StretchAspectRatioScale = 1;

        public bool LayerTitleEnabled;
        public FenvoRix.TitleLocation LayerTitleLocation;
        public FenvoRix.TitlePosition LayerTitlePosition;
        public FenvoRix.TitleSize LayerTitleSize;
        public System.Windows.Media.Color LayerTitleForeground;
        public System.Windows.Media.Color LayerTitleBackground;
        public string LayerTitleText;
        public bool TitleOnly;

        public System.Windows.Media.Color BackgroundColor = System.Windows.Media.Color.FromArgb(0,0,0,0);
        
        public bool IsDrawingApplicable = true;

        public void CopyFrom(PixelSpace ps, DrawingKeyFrame dkf)
        {
            CopyFrom(ps);
            // With no key frame, only the title styling is copied, and the key frame, SourceSize
            // and title text keep their earlier values.
            if (dkf == null) return;
            KeyFrame = new KeyFrame(dkf.KeyFrame);

            SourceSize = new Size(dkf.HActive, dkf.VActive);
            LayerTitleText = dkf.Source;
        }

        public void SetFill(Vista.Drawing.Color color) { _fill = color.ToString(); }
        public void SetFill(string fileName) { _fill = fileName; }

        /// <summary>
        /// VIMixBrush is rebuilt on every call, but WindowBrush is only replaced when the fill
        /// parses as a colour or names an existing file; otherwise it keeps its earlier value,
        /// which may be null.
        /// </summary>
        public void MakeBrushes()
        {
            VIMixBrush = new SolidColorBrush(BackgroundColor);
            if (_fill.IsNullOrEmpty()) return;
            if (Vista.Drawing.Color.TryParse(_fill, out var color)) WindowBrush = new SolidColorBrush(color.ToMediaColor());
            else if (File.Exists(_fill))
                WindowBrush = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri(_fill, UriKind.Absolute))) { Stretch = Stretch.Fill, Viewport = GetViewPort() };
        }

        /// <summary>
        /// Maps the area of interest to fill the brush; for SourceSize 1920x1080 and AoiBounds
        /// (480,270,960,540) the result is (-0.5,-0.5,2,2). Any zero width or height returns the
        /// unit rectangle instead of dividing by zero.
        /// </summary>
        public Rect GetViewPort()
        {
            if (SourceSize.Width == 0 || SourceSize.Height == 0 || AoiBounds.Width == 0 || AoiBounds.Height == 0) return new Rect(0, 0, 1, 1);
            return new Rect
            {
                Width = SourceSize.Width / AoiBounds.Width,
                Height = SourceSize.Height / AoiBounds.Height,
                X = (SourceSize.Width / AoiBounds.Width) * ((AoiBounds.X / SourceSize.Width) * -1),
                Y = (SourceSize.Height / AoiBounds.Height) * ((AoiBounds.Y / SourceSize.Height) * -1)
            };
        }

        public void CopyFrom(LayerBase layer)
        {
            if (layer == null) return;
            CopyFrom(layer.PixelSpace);
            KeyFrame = new KeyFrame(layer.KeyFrame);
            LayerTitleText = layer.CurrentSource;
            // A loaded still wins; otherwise black is set only when border thickness or inside
            // softness is zero, and in any other case the previous fill stays.
            if (layer.IsStillLoaded) SetFill(layer.LoadedStillFullPath);
            else if (KeyFrame.BorderThickness == 0 || KeyFrame.BorderInsideSoftness == 0) SetFill(System.Windows.Media.Colors.Black.ToCDSColor());
            // The background is always reset to fully transparent, overwriting any earlier value.
            BackgroundColor = System.Windows.Media.Color.FromArgb(0, 0,0,0);
        }

        public void CopyFrom(PixelSpace ps)
        {
            if (ps == null) return;
            LayerTitleEnabled = ps.LayerTitleEnabled;
            LayerTitleLocation = ps.LayerTitleLocation;
            LayerTitlePosition = ps.LayerTitlePosition;
            LayerTitleSize = ps.LayerTitleSize;
            LayerTitleForeground = ps.LayerTitleForeground.ToMediaColor();
            LayerTitleBackground = ps.LayerTitleBackground.ToMediaColor();
        }
    }
}
