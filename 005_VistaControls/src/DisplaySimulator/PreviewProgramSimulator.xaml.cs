/*
 * Hosts a program and a preview DisplaySimulator and drives a SimulatorViewModel taken from this
 * control's resources. Drawing data arrives through OnDrawingDataUpdate. Only the first update
 * after construction or Startup reaches the view model, which then zooms to pixel space -1 at the
 * program simulator's current size. Every update made while the control is loaded sets an amber
 * border when preview-only scripting is on and clears it otherwise. Pixel-space buttons zoom to
 * the clicked item's ID, and resizing the program simulator zooms back to -1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Telerik.Windows.Controls;
using Carousel = Telerik.Windows.Controls.Carousel;

using Vista.Drawing;
using Vista.Drawing;

using Vista.Net;

using Vista.SystemManager.Net.Bindable;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// preview/program simulator
    /// </summary>
    public partial class PreviewProgramSimulator : UserControl, IControl, IControlDrawingDataUpdateConsumer
    {
        /// <summary>
        /// FindResource throws if no resource with the key "viewModel" is found.
        /// </summary>
        private SimulatorViewModel viewModel;
        
        #region Public Properties

        public DisplaySimulator Program { get { return simulatorProgram; } }
        public DisplaySimulator Preview { get { return simulatorPreview; } }

        #endregion

        /// <summary>
        /// Starts true, so the first update after construction does the setup without a Startup
        /// call.
        /// </summary>
        private bool firstDrawingDataUpdate = true;

        public PreviewProgramSimulator()
        {
            InitializeComponent();

            //get a reference to the ViewModel
            viewModel = (SimulatorViewModel)this.FindResource("viewModel");
        }

        #region IControl Members

        public void Startup(SystemMgrClient smc)
        {
            //next drawing-data update is treated as the first one
            firstDrawingDataUpdate = true;
        }

        public void Shutdown()
        {
        }

        #endregion

        #region IControlDrawingDataUpdateConsumer Members

        public void OnDrawingDataUpdate(DrawingData data)
        {
            // Updates that arrive before the control is loaded are dropped, and the flag stays
            // set, so setup waits for the first update after loading.
            if (this.IsLoaded)
            {
                if (firstDrawingDataUpdate)
                {
                    firstDrawingDataUpdate = false;

                    viewModel.OnDrawingDataUpdate(data);
                    viewModel.ZoomInOnPixelSpace(-1, new Size(simulatorProgram.ActualWidth, simulatorProgram.ActualHeight));
                }
                
                if (data.PreviewOnlyScriptingEnabled)
                {
                    // Amber border one unit wide, with a new brush made on each update.
                    BorderBrush = new SolidColorBrush(Color.FromRgb(238, 175, 48));
                    BorderThickness = new Thickness(1);
                }
                else
                {
                    BorderBrush = new SolidColorBrush(Colors.Transparent);
                    BorderThickness = new Thickness(0);
                }
            }
        }

        #endregion

        private void btnPixelSpace_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;

            if (frameworkElement != null)
            {
                // Buttons whose DataContext is not a BindableDrawingPixelSpace do nothing.
                BindableDrawingPixelSpace pixelspace = frameworkElement.DataContext as BindableDrawingPixelSpace;

                if (pixelspace != null)
                    viewModel.ZoomInOnPixelSpace(pixelspace.ID, new Size(simulatorProgram.ActualWidth, simulatorProgram.ActualHeight));
            }

            
        }

        private void simulatorProgram_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each resize resets the zoom to pixel space -1, replacing any pixel space a button
            // had selected.
            if (viewModel != null)
                viewModel.ZoomInOnPixelSpace(-1, new Size(simulatorProgram.ActualWidth, simulatorProgram.ActualHeight));
        }
    }
}
