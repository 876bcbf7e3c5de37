/*
 * Fits a set of pixel spaces into this control and lets the user pick one. Each drawing data
 * update takes the bounding rectangle of all pixel spaces, scales it uniformly to fit the items
 * control while keeping its aspect ratio, and centers it on the longer axis. It then binds
 * bindable copies of the spaces, sorted by ID, with still-image paths rooted at the app data
 * folder. Clicking a bound space raises PropertyInfoClicked with info built from that space's
 * source object. Startup and Shutdown do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenvoRix;
using FenvoRix.Bindable;
using Vista.Drawing;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Vista.SystemManager.Net.Bindable;

namespace Vista.Controls.ParallelConfiguration
{
    /// <summary>
    /// Interaction logic for ParallelConfigurationDisplay.xaml
    /// </summary>
    public partial class ParallelConfigurationDisplay : UserControl, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider
    {
        #region Events and Handlers

        public event PropertyInfoHandler PropertyInfoClicked;

        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        protected void OnPropertyInfoClicked(InfoBase info)
        {
            if (PropertyInfoClicked != null)
                PropertyInfoClicked(this, info);
        }
        #endregion

        #region Constructors and Initializers
        public ParallelConfigurationDisplay()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        public void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null)
                return;

            // Bounding rectangle of every pixel space in source coordinates; all spaces are scaled
            // relative to it.
            var outerRect = RectUtils.GetOutsideRect(data.PixelSpaces.Values);
            var size = new Size(this.itemsControl.ActualWidth, this.itemsControl.ActualHeight);

            // A control that has not been laid out yet may report zero here. Zero, negative or
            // infinite sizes stop the update.
            if (size.Width <= 0 || size.Height <= 0 || double.IsInfinity(size.Width) || double.IsInfinity(size.Height))
                return;

            double srcRatio = outerRect.Width / (double)outerRect.Height;
            double dstRatio = size.Width / size.Height;

            int xOffset = 0;
            int yOffset = 0;
            double ratioScale;

            // Example: source 200x100 (ratio 2) in a 400x400 container (ratio 1) takes the else
            // branch, so ratioScale = 400/200 = 2 and yOffset = (400 - 100*2)/2 = 100.
            if (dstRatio > srcRatio) 
            {
                // The container is longer (in landscape) than the pixel space. Because of this constraint, we will need to center the pixel space inside the container.
                ratioScale = size.Height / outerRect.Height;
                xOffset = (int)((size.Width - outerRect.Width * ratioScale) / 2.0);
            }
            else 
            {
                // The container is taller (in portrait) than the pixel space. Because of this constraint, we will need to center the pixel space inside the container.
                ratioScale = size.Width / outerRect.Width;
                yOffset = (int)((size.Height - outerRect.Height * ratioScale) / 2.0);
            }

            List<BindableDrawingPixelSpace> ps = new List<BindableDrawingPixelSpace>();

            foreach (var space in data.PixelSpaces.Values)
            {
                // Each space gets a new bindable wrapper whose Rect and still paths are then
                // replaced.
                var newSpace = new BindableDrawingPixelSpace(new DrawingPixelSpace(space, null));

                // Non-empty still names are joined to the app data path; null or empty names stay
                // unchanged.
                if (!String.IsNullOrEmpty(newSpace.LastBackgroundStill))
                    newSpace.LastBackgroundStill = Path.Combine(Configuration.AppDataPath, newSpace.LastBackgroundStill);
                if (!String.IsNullOrEmpty(newSpace.NextBackgroundStill))
                    newSpace.NextBackgroundStill = Path.Combine(Configuration.AppDataPath, newSpace.NextBackgroundStill);

                // With the example above, a space at (10,20,50,30) becomes (20,140,100,60):
                // coordinates are scaled, cast to int, then offset.
                newSpace.Rect = new System.Drawing.Rectangle()
                {
                    X = (int)(newSpace.Rect.X * ratioScale) + xOffset,
                    Y = (int)(newSpace.Rect.Y * ratioScale) + yOffset,
                    Width = (int)(newSpace.Rect.Width * ratioScale),
                    Height = (int)(newSpace.Rect.Height * ratioScale)
                };
                ps.Add(newSpace);
            }

            // Sorting by ID keeps the display order from depending on the order of the PixelSpaces
            // values.
            ps = ps.OrderBy(space => space.ID).ToList();
            // Each update replaces the whole items source with a fresh list.
            this.itemsControl.ItemsSource = ps;
        }

        public void Startup(SystemMgrClient smc)
        {

        }

        public void Shutdown()
        {

        }

        #endregion

        private void pixelSpace_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var panel = sender as FrameworkElement;
            if (panel != null)
            {
                // The clicked element's DataContext is the bound pixel space; clicks on anything
                // else are ignored.
                var wrapper = panel.DataContext as BindableDrawingPixelSpace;
                if (wrapper != null)
                {
                    OnPropertyInfoClicked(new PixelSpaceInfo(wrapper.SourceObject));
                }
            }
        }
    }
}
