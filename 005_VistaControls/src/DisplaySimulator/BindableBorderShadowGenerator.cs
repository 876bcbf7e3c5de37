using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using FenvoRix;
using FenvoRix.Bindable;
using Vista.Drawing;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// The border and shadow picture of one simulator layer, made again whenever a bound value
    /// changes. It lives as a resource of the layer template, so DisplaySimulator binds its
    /// properties to the layer's key frame in code once the template instance loads. The picture
    /// is drawn by Vista.Drawing.BorderShadowGenerator with a clear window and background, so
    /// the layer's own content shows through; its units are source pixels.
    /// </summary>
    public class BindableBorderShadowGenerator : DependencyObject
    {
        public static readonly DependencyProperty HardwareTypeProperty = DependencyProperty.Register(
            nameof(HardwareType), typeof(HardwareType), typeof(BindableBorderShadowGenerator), new PropertyMetadata(HardwareType.Virtual));

        public static readonly DependencyProperty FrameAORProperty = DependencyProperty.Register(
            nameof(FrameAOR), typeof(System.Drawing.Rectangle), typeof(BindableBorderShadowGenerator), new PropertyMetadata(System.Drawing.Rectangle.Empty));

        public static readonly DependencyProperty KeyFrameProperty = DependencyProperty.Register(
            nameof(KeyFrame), typeof(BindableKeyframe), typeof(BindableBorderShadowGenerator), new PropertyMetadata(null));

        public static readonly DependencyProperty SourceWidthProperty = DependencyProperty.Register(
            nameof(SourceWidth), typeof(int), typeof(BindableBorderShadowGenerator), new PropertyMetadata(0));

        public static readonly DependencyProperty SourceHeightProperty = DependencyProperty.Register(
            nameof(SourceHeight), typeof(int), typeof(BindableBorderShadowGenerator), new PropertyMetadata(0));

        public static readonly DependencyProperty AoiBoundsProperty = DependencyProperty.Register(
            nameof(AoiBounds), typeof(System.Drawing.Rectangle), typeof(BindableBorderShadowGenerator), new PropertyMetadata(System.Drawing.Rectangle.Empty));

        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(
            nameof(TitleText), typeof(string), typeof(BindableBorderShadowGenerator), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsDrawingApplicableProperty = DependencyProperty.Register(
            nameof(IsDrawingApplicable), typeof(bool), typeof(BindableBorderShadowGenerator), new PropertyMetadata(true));

        private static readonly DependencyPropertyKey GeneratedBorderShadowPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(GeneratedBorderShadow), typeof(DrawingImage), typeof(BindableBorderShadowGenerator), new PropertyMetadata(null));

        public static readonly DependencyProperty GeneratedBorderShadowProperty = GeneratedBorderShadowPropertyKey.DependencyProperty;

        public HardwareType HardwareType
        {
            get { return (HardwareType)GetValue(HardwareTypeProperty); }
            set { SetValue(HardwareTypeProperty, value); }
        }

        /// <summary>The frame the layer is on; the picture is kept within its size.</summary>
        public System.Drawing.Rectangle FrameAOR
        {
            get { return (System.Drawing.Rectangle)GetValue(FrameAORProperty); }
            set { SetValue(FrameAORProperty, value); }
        }

        public BindableKeyframe KeyFrame
        {
            get { return (BindableKeyframe)GetValue(KeyFrameProperty); }
            set { SetValue(KeyFrameProperty, value); }
        }

        public int SourceWidth
        {
            get { return (int)GetValue(SourceWidthProperty); }
            set { SetValue(SourceWidthProperty, value); }
        }

        public int SourceHeight
        {
            get { return (int)GetValue(SourceHeightProperty); }
            set { SetValue(SourceHeightProperty, value); }
        }

        /// <summary>The shown part of the source; when empty the whole source is framed.</summary>
        public System.Drawing.Rectangle AoiBounds
        {
            get { return (System.Drawing.Rectangle)GetValue(AoiBoundsProperty); }
            set { SetValue(AoiBoundsProperty, value); }
        }

        /// <summary>The layer title; drawn only where the pixel space turns titles on.</summary>
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public bool IsDrawingApplicable
        {
            get { return (bool)GetValue(IsDrawingApplicableProperty); }
            set { SetValue(IsDrawingApplicableProperty, value); }
        }

        /// <summary>The picture, or null when nothing is to be drawn.</summary>
        public DrawingImage GeneratedBorderShadow
        {
            get { return (DrawingImage)GetValue(GeneratedBorderShadowProperty); }
            private set { SetValue(GeneratedBorderShadowPropertyKey, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == GeneratedBorderShadowProperty)
                return;

            if (e.Property == KeyFrameProperty)
            {
                // The key frame wrapper stays while its values change, so its own notices count too.
                if (e.OldValue is INotifyPropertyChanged oldKf)
                    oldKf.PropertyChanged -= keyFrame_PropertyChanged;
                if (e.NewValue is INotifyPropertyChanged newKf)
                    newKf.PropertyChanged += keyFrame_PropertyChanged;
            }

            generate();
        }

        private void keyFrame_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (CheckAccess())
                generate();
            else
                Dispatcher.BeginInvoke(new System.Action(generate));
        }

        /// <summary>
        /// Nothing is drawn for a hidden layer, one on no hardware, one the drawing does not
        /// apply to, or one without a key frame or size.
        /// </summary>
        private void generate()
        {
            BindableKeyframe kf = KeyFrame;
            Visibility visibility = (Visibility)GetValue(UIElement.VisibilityProperty);
            if (kf == null || !IsDrawingApplicable || visibility != Visibility.Visible || HardwareType == HardwareType.Virtual)
            {
                GeneratedBorderShadow = null;
                return;
            }

            System.Drawing.Rectangle aoi = AoiBounds;
            Size source = (aoi.Width > 0 && aoi.Height > 0) ? new Size(aoi.Width, aoi.Height) : new Size(SourceWidth, SourceHeight);

            BorderShadowParameters parameters = new BorderShadowParameters();
            parameters.KeyFrame = new KeyFrame(kf.SourceObject);
            parameters.SourceImageSize = source;
            parameters.LayerTitleText = TitleText;
            parameters.SetFill(Colors.Transparent);
            parameters.SetBackground(Colors.Transparent);
            System.Drawing.Rectangle frame = FrameAOR;
            if (frame.Width > 0 && frame.Height > 0)
            {
                parameters.MaximumFrameBufferWidth = frame.Width;
                parameters.MaximumFrameBufferHeight = frame.Height;
            }

            BorderShadowGeneratedData data = BorderShadowGenerator.Generate(parameters);
            if (data == null || data.Data == null)
            {
                GeneratedBorderShadow = null;
                return;
            }

            DrawingImage image = new DrawingImage(data.Data);
            image.Freeze();
            GeneratedBorderShadow = image;
        }
    }
}
