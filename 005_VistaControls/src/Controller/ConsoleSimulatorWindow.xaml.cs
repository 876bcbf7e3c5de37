/*
 * Hosts a console simulator in a Telerik RadWindow. The window builds a view model from an
 * optional server address and makes it the data context. It runs the view model's connect toggle
 * once the window has loaded and calls Shutdown when the window closes. Segment button presses are
 * passed to the view model with their port, button id and pressed state. The mouse wheel and the
 * slider both change Zoom through ApplyZoom, which returns the new-to-old zoom ratio that the
 * callers use to rescale the scroll offsets.
 */
using System;
using WpfControls.Console;
using Telerik.Windows.Controls;
using System.Net;
using System.Windows;
using System.Windows.Input;
using Colors = System.Windows.Media.Colors;

namespace Vista.Controls.Controller
{
    /// <summary>
    /// Interaction logic for ConsoleSimulatorWindow.xaml
    /// </summary>
    public partial class ConsoleSimulatorWindow : RadWindow
    {
        #region Private Data Members

        private readonly ConsoleSimulatorWindowViewModel viewModel;

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
        /// <summary>
        /// Zoom starts at 1, meaning the content is shown at the viewport's own size.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof(double), typeof(ConsoleSimulatorWindow), new PropertyMetadata(1d));
        #endregion

        #region Constructors

        public ConsoleSimulatorWindow(IPAddress serverIP = null) 
        {            
            Style = (Style)FindResource(typeof(RadWindow));
            InitializeComponent();
            Closed += ConsoleSimulatorWindow_Closed;

            viewModel = new ConsoleSimulatorWindowViewModel()
            {
                ServerIP = serverIP != null ? serverIP.ToString() : null
            };

            DataContext = viewModel;
            this.Loaded += ConsoleSimulatorWindow_Loaded;
        }

        private void ConsoleSimulatorWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The command is run with a null parameter, so connecting starts without any user
            // action.
            viewModel.ToggleConnectCommand.Execute(null);
        }
        #endregion

        #region Private Methods & Event Handlers

        private void ConsoleSimulatorWindow_Closed(object sender, EventArgs e)
        {
            viewModel.Shutdown();
        }


        private void Segment_ButtonPressed(object sender, SegmentPressEventArgs e)
        {
            viewModel.ButtonAction(e.Port, e.ButtonID, e.Pressed);
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            double halfWidth = ScrollViewer.ViewportWidth / 2;
            double halfHeight = ScrollViewer.ViewportHeight / 2;
            // Each standard wheel notch of 120 changes the zoom by 0.12. A zoom outside the
            // allowed range gives a ratio of 1, which leaves both offsets unchanged.
            double deltaZoom = ApplyZoom(this.Zoom + e.Delta / 1000f);
            var position = e.GetPosition(ScrollViewer);
            // Offset of the pointer from the viewport centre. The view zooms about its centre and
            // moves by this offset times (ratio - 1), which keeps the content under the pointer in
            // place. Example: at ratio 1.12 with the pointer 100px right of centre, the view moves
            // another 12px.
            double leftOver = position.X - halfWidth;
            double upOver = position.Y - halfHeight;
            upOver *= (deltaZoom - 1);
            leftOver *= (deltaZoom - 1);
            // The offset of the viewport centre is scaled by the ratio, and half the width is then
            // taken off so the centre stays fixed before the pointer shift is added.
            ScrollViewer.ScrollToHorizontalOffset((ScrollViewer.HorizontalOffset + halfWidth) * deltaZoom - halfWidth + leftOver);
            ScrollViewer.ScrollToVerticalOffset((ScrollViewer.VerticalOffset + halfHeight) * deltaZoom - halfHeight + upOver);
            e.Handled = true;
        }

        private double ApplyZoom(double newZoom)
        {
            var oldZoom = this.Zoom;
            // Values outside 0.7 to 3 are rejected, not clamped. For example, 3.05 leaves Zoom as
            // it was, so the ratio is 1.
            this.Zoom = newZoom >= 0.7 && newZoom <= 3 ? newZoom : this.Zoom;
            double deltaZum = (this.Zoom / oldZoom);
            if (ZoomBox != null)
            {
                // The content is sized to the viewport times the zoom. For example, an 800px
                // viewport at zoom 1.5 gives a width of 1200px.
                ZoomBox.Width = ScrollViewer.ActualWidth * this.Zoom;
                ZoomBox.Height = ScrollViewer.ActualHeight * this.Zoom;
            }
            return deltaZum;
        }

        private void RadSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The change is skipped while ScrollViewer is not yet set.
            if (ScrollViewer != null)
            {
                double delta = ApplyZoom(e.NewValue);
                // Slider zoom scales the offsets directly, which keeps the content at the top-left
                // corner fixed instead of the content under the pointer.
                ScrollViewer.ScrollToHorizontalOffset(ScrollViewer.HorizontalOffset * delta);
                ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset * delta);
            }
        }
        #endregion
    }
}
