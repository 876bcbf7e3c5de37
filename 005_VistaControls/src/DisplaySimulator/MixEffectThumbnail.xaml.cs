/*
 * A WPF user control that shows the top and bottom thumbnail images of a bound mix effect. Setting
 * MixEffect moves the PropertyChanged subscription to the new object, binds the top border's
 * opacity to it and refreshes both images. DisplayBus decides whether the top content border is
 * shown. Images come from the shared GlobalTextures cache, and the control listens for that
 * cache's load notifications only while it is loaded. Handlers that may be raised on another
 * thread are re-run through the dispatcher captured at construction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// Interaction logic for MixEffectThumbnail.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public partial class MixEffectThumbnail : UserControl
    {
        /// <summary>
        /// Defaults to Program; WPF does not run the callback for the default value, so the top
        /// border keeps its initial visibility until DisplayBus is changed.
        /// </summary>
        public static readonly DependencyProperty DisplayBusProperty = DependencyProperty.Register("DisplayBus", typeof(FenvoRix.MixEffectBus), typeof(MixEffectThumbnail), new PropertyMetadata(FenvoRix.MixEffectBus.Program, OnMixEffectDisplayBusChanged));
        public static readonly DependencyProperty MixEffectProperty = DependencyProperty.Register("MixEffect", typeof(Vista.SystemManager.Net.Bindable.BindableMixEffect), typeof(MixEffectThumbnail), new PropertyMetadata(OnMixEffectPropertyChanged));

        private static void OnMixEffectDisplayBusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as MixEffectThumbnail;
            if (ctl != null)
            {
                // Only Program shows the top content, and any other bus collapses it.
                if (e.NewValue is FenvoRix.MixEffectBus bus)
                {
                    ctl.borderTopContent.Visibility = (bus == FenvoRix.MixEffectBus.Program) ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    // A new value that is not a MixEffectBus leaves the top content visible.
                    ctl.borderTopContent.Visibility = Visibility.Visible;
                }
            }
        }

        public FenvoRix.MixEffectBus DisplayBus
        {
            get { return (FenvoRix.MixEffectBus)GetValue(DisplayBusProperty); }
            set { SetValue(DisplayBusProperty, value); }
        }

        public Vista.SystemManager.Net.Bindable.BindableMixEffect MixEffect
        {
            get { return (Vista.SystemManager.Net.Bindable.BindableMixEffect)GetValue(MixEffectProperty); }
            set { SetValue(MixEffectProperty, value); }
        }

        private static void OnMixEffectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MixEffectThumbnail ctl)
            {
                // Unhooking the replaced mix effect stops its later changes from refreshing this
                // control.
                if (e.OldValue is Vista.SystemManager.Net.Bindable.BindableMixEffect oldMixEffect)
                    oldMixEffect.PropertyChanged -= ctl.MixEffect_PropertyChanged;

                if (e.NewValue is Vista.SystemManager.Net.Bindable.BindableMixEffect mixEffect)
                {
                    mixEffect.PropertyChanged += ctl.MixEffect_PropertyChanged;
                    ctl.borderTopContent.SetBinding(OpacityProperty, new System.Windows.Data.Binding("TopContentOpacity") { Source = mixEffect, Mode = System.Windows.Data.BindingMode.OneWay });
               }
                else
                {
                    // With no mix effect, clearing the local binding returns the opacity to its
                    // non-local value.
                    ctl.borderTopContent.ClearValue(OpacityProperty);
                }

                ctl.UpdateThumbnailImages();
            }
        }

        /// <summary>
        /// Captured on the thread that creates the control; the handlers below compare against it.
        /// </summary>
        System.Windows.Threading.Dispatcher dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

        public MixEffectThumbnail()
        {
            InitializeComponent();

            Loaded += (s, e) =>
            {
                // Removing before adding keeps a single subscription when the control is loaded
                // more than once.
                GlobalTextures.Instance.ImageLoadCompleted -= GlobalTextures_ImageLoadCompleted;
                GlobalTextures.Instance.ImageLoadCompleted += GlobalTextures_ImageLoadCompleted;
                UpdateThumbnailImages();
            };
            Unloaded += (s, e) => GlobalTextures.Instance.ImageLoadCompleted -= GlobalTextures_ImageLoadCompleted;
        }
        /// <summary>
        /// Unloaded removes the subscription to the static event, so a control that has left the
        /// UI can be collected.
        /// </summary>
        ~MixEffectThumbnail()
        {
            GlobalTextures.Instance.ImageLoadCompleted -= GlobalTextures_ImageLoadCompleted;
        }

        private void GlobalTextures_ImageLoadCompleted(object sender, string fileName)
        {
            // When the event arrives on another thread, Invoke blocks that thread until the
            // handler has run again on the control's thread.
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(() => GlobalTextures_ImageLoadCompleted(sender, fileName));
                return;
            }

            // Paths are compared without regard to case. When MixEffect is null, both comparisons
            // are against null, and string.Compare treats two nulls as equal, so a null fileName
            // would still cause a refresh.
            if (string.Compare(fileName, MixEffect?.TopContentThumbnail, true) == 0 ||
                string.Compare(fileName, MixEffect?.BottomContentThumbnail, true) == 0)
            {
                UpdateThumbnailImages();
            }
        }
        /// <summary>
        /// Any property change, not only a thumbnail path, triggers a full refresh of both images.
        /// </summary>
        protected void MixEffect_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateThumbnailImages();
        }

        private void UpdateThumbnailImages()
        {
            if (!dispatcher.CheckAccess()) 
            {
                dispatcher.Invoke(() => UpdateThumbnailImages());
                return;
            }

            var topContentImage = GlobalTextures.Instance.GetImage(MixEffect?.TopContentThumbnail, false, false);
            var bottomContentImage = GlobalTextures.Instance.GetImage(MixEffect?.BottomContentThumbnail, false, false);
            // When GetImage returns null, the converter's default image is shown; a later
            // ImageLoadCompleted naming that file causes another refresh.
            imgBottomContent.Source = bottomContentImage ?? WpfControls.ValueConverters.ThumbnailPathConverter.DefaultSourceImage;
            imgTopContent.Source = topContentImage ?? WpfControls.ValueConverters.ThumbnailPathConverter.DefaultSourceImage;
        }
    }
}
