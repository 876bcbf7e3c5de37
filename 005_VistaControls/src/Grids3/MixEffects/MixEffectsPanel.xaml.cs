/*
 * A list of mix effects where pressing a non-background item either toggles its selection or
 * starts dragging it. On press, the list box captures the mouse, records the item and point, and
 * attaches up, capture-lost and move handlers. Releasing without moving far enough toggles
 * IsSelected. Moving past the system drag threshold instead starts a drag carrying a
 * MixEffectInfo. ClearDragState detaches the handlers and resets the shared drag fields in both
 * cases.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenvoRix;
using Vista.SystemManager.Net.Bindable;

namespace Vista.Controls.Grids3.MixEffects
{
    /// <summary>
    /// Interaction logic for MixEffectsPanel.xaml
    /// </summary>
    public partial class MixEffectsPanel : UserControl
    {
        /// <summary>
        /// Press position relative to the window root, compared against later moves to detect a
        /// drag.
        /// </summary>
        private Point _dragStartPoint;
        /// <summary>
        /// Item under the last press; null when no press is being tracked.
        /// </summary>
        private MixEffectItemViewModel _dragStartItem;

        public MixEffectsPanel()
        {
            InitializeComponent();
        }

        private void ListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox == null) return;

            var item = ItemsControl.ContainerFromElement(listBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item == null) return;

            // Background generator items can neither be selected nor dragged from this panel.
            if (item.DataContext is MixEffectItemViewModel mixEffect &&
                mixEffect.Type != MixEffectType.BackgroundGenerator)
            {
                // Capture keeps move and release events reaching the list box even when the
                // pointer leaves it; the handlers are attached per press and removed in
                // ClearDragState.
                bool capture = listBox.CaptureMouse();
                _dragStartItem = mixEffect;
                _dragStartPoint = e.GetPosition(null);
                listBox.PreviewMouseLeftButtonUp += ListBox_PreviewMouseLeftButtonUp;
                listBox.LostMouseCapture += ListBox_LostMouseCapture;
                listBox.MouseMove += ListBox_MouseMove;
            }
        }

        private void ListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClearDragState(sender as ListBox);
        }

        private void ListBox_LostMouseCapture(object sender, MouseEventArgs e)
        {
            ClearDragState(sender as ListBox);
        }

        private void ClearDragState(ListBox item, bool didDragDrop = false)
        {
            item.PreviewMouseLeftButtonUp -= ListBox_PreviewMouseLeftButtonUp;
            item.LostMouseCapture -= ListBox_LostMouseCapture;
            item.MouseMove -= ListBox_MouseMove;
            if (item.IsMouseCaptured) item.ReleaseMouseCapture();

            // A press that ends without a drag counts as a click, so selection toggles on release
            // rather than on press.
            if (!didDragDrop && _dragStartItem != null)
                _dragStartItem.IsSelected = !_dragStartItem.IsSelected;

            _dragStartItem = null;

        }

        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStartItem == null || e.LeftButton != MouseButtonState.Pressed) return;

            // Either axis reaching its system minimum starts the drag; with a horizontal minimum
            // of 4, a 4-pixel sideways move is enough.
            if (Math.Abs(e.GetPosition(null).X - _dragStartPoint.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(e.GetPosition(null).Y - _dragStartPoint.Y) >= SystemParameters.MinimumVerticalDragDistance)
            {
                DataObject dragData = new DataObject(typeof(MixEffectInfo), new MixEffectInfo(
                    _dragStartItem.Name, 
                    _dragStartItem.ID, 
                    _dragStartItem.Type));
                (sender as ListBox).LostMouseCapture -= ListBox_LostMouseCapture;
                DragDrop.DoDragDrop(sender as DependencyObject, dragData, DragDropEffects.Move);
                // Passing true resets the drag state without toggling the dragged item's
                // selection.
                ClearDragState(sender as ListBox, true);
            }
        }
    }
}
