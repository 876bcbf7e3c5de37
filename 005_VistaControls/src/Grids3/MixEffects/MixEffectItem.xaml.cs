/*
 * A mix effect tile that takes drag-and-drop content onto one of two borders, borderTop or
 * borderBottom, which map to the top and bottom buses. Drag enter, drag over and drop all go
 * through HandleDragValidity. It hit-tests the pointer to pick a bus, checks the dragged data
 * against the types the bound mix effect accepts, and sets the drag feedback. On a valid drop the
 * tile packs the mix effect ID, the dropped info and the bus into MixEffectContentSelectionParams.
 * It passes them to the bound SourceSelectedHandler command, so the DataContext must be a
 * BindableMixEffect for anything to happen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using FenvoRix;
using Vista.SystemManager.Net.Bindable;

namespace Vista.Controls.Grids3.MixEffects
{
    /// <summary>
    /// Interaction logic for MixEffectItem.xaml
    /// </summary>
    public partial class MixEffectItem : UserControl
    {
        /// <summary>
        /// Bindable so the hosting view can supply the command; with the default null, drops still
        /// get feedback but nothing is executed.
        /// </summary>
        public static readonly DependencyProperty SourceSelectedHandlerProperty =
            DependencyProperty.Register(nameof(SourceSelectedHandler), typeof(ICommand), typeof(MixEffectItem), new PropertyMetadata(null));

        public ICommand SourceSelectedHandler
        {
            get => (ICommand)GetValue(SourceSelectedHandlerProperty);
            set => SetValue(SourceSelectedHandlerProperty, value);
        }

        public MixEffectItem()
        {
            InitializeComponent();
        }

        private void MixEffectItem_DragEnter(object sender, DragEventArgs e)
        {
            HandleDragValidity(e);
        }

        private void MixEffectItem_DragOver(object sender, DragEventArgs e)
        {
            HandleDragValidity(e);
        }

        private void MixEffectItem_DragDrop(object sender, DragEventArgs e)
        {
            // Validation is repeated on drop so the action matches the feedback the cursor showed;
            // only a Copy result over a bus is acted on.
            var validInfo = HandleDragValidity(e);
            if (validInfo.Effects == DragDropEffects.Copy &&
                validInfo.Bus != null)
            {
                if (DataContext is BindableMixEffect mixEffect)
                {
                    var args = new MixEffectContentSelectionParams(mixEffect.ID, validInfo.Info, validInfo.Bus.Value);

                    // The command's CanExecute is asked first, so the command itself can still
                    // refuse a drop that passed validation here.
                    if (SourceSelectedHandler != null && SourceSelectedHandler.CanExecute(args))
                        SourceSelectedHandler.Execute(args);
                }
            }
        }

        private (DragDropEffects Effects, InfoBase Info, MixEffectBus? Bus) HandleDragValidity(DragEventArgs e)
        {
            // Starts as "no drop" and stays that way when the DataContext is not a mix effect or
            // the data is not accepted.
            var retVal = (DragDropEffects.None, (InfoBase)null, (MixEffectBus?)null);
            if (DataContext is BindableMixEffect mixEffect)
            {
                var position = e.GetPosition(this);
                var (effects, bus) = HitTest(position);
                var info = GetSupportedDropData(mixEffect, e, bus);
                if (info != null)
                {
                    // The hit-test effect is taken as is, so data that is accepted but dropped
                    // outside both borders still yields None with a null bus.
                    retVal.Item1 = effects;
                    retVal.Item2 = info;
                    retVal.Item3 = bus;
                }
            }

            e.Effects = retVal.Item1;
            // Marking the event handled stops it from bubbling to parents that might set their own
            // drop effects.
            e.Handled = true;
            return retVal;
        }

        private InfoBase GetSupportedDropData(BindableMixEffect mixEffect, DragEventArgs e, MixEffectBus? bus)
        {
            List<Type> supportedTypes;
            // A background generator accepts only background content; every other type accepts
            // sources, stills and other mix effects.
            if (mixEffect.Type != MixEffectType.BackgroundGenerator)
            {
                supportedTypes = new List<Type>()
                {
                    typeof(SourceInfo),
                    typeof(StillInfo),
                    typeof(MixEffectInfo)
                };
            }
            else
            {
                supportedTypes = new List<Type>()
                {
                    typeof(BackgroundContentInfo)
                };
            }

            // The first supported type present in the data, in list order, decides the result;
            // later types are not checked.
            foreach (var supportedType in supportedTypes)
            {
                if (e.Data.GetDataPresent(supportedType))
                {
                    var retScanResult = e.Data.GetData(supportedType) as InfoBase;
                    if (mixEffect.Type == MixEffectType.BackgroundGenerator)
                    {
                        // Background content must belong to the same pixel space as the generator,
                        // otherwise the drop is rejected.
                        if (!(retScanResult is BackgroundContentInfo genScanResult) ||
                            mixEffect.BackgroundPixelSpaceID != genScanResult.PixelSpaceId)
                        {
                            return null;
                        }
                        else if (bus != null)
                        {
                            // Content already shown on the opposite bus is rejected by name: if
                            // the bottom shows "GFX-A", dropping "GFX-A" on the top returns null.
                            if (bus.Value == MixEffectBus.Top &&
                                mixEffect.BottomContentName == retScanResult.Name)
                                return null;
                            else if (bus.Value == MixEffectBus.Bottom &&
                                mixEffect.TopContentName == retScanResult.Name)
                                return null;
                        }
                    }

                    return retScanResult;
                }
            }

            return null;
        }

        private (DragDropEffects effect, MixEffectBus? bus) HitTest(Point position)
        {
            // borderBottom is tested before borderTop, so if both contain the hit element, the
            // bottom bus wins.
            var testObj = InputHitTest(position) as DependencyObject;
            if (IsOverElement(testObj, borderBottom))
                return (DragDropEffects.Copy, MixEffectBus.Bottom);
            else if (IsOverElement(testObj, borderTop))
                return (DragDropEffects.Copy, MixEffectBus.Top);
            return (DragDropEffects.None, null);
        }

        /// <summary>
        /// Walks up the visual tree from the hit element; a non-Visual element, such as a text
        /// element, ends the walk as "not over", since VisualTreeHelper.GetParent needs visual
        /// objects.
        /// </summary>
        private bool IsOverElement(DependencyObject current, FrameworkElement target)
        {
            while (current != null)
            {
                if (current == target)
                    return true;

                if (!(current is Visual))
                    return false;

                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }

            return false;
        }
    }
}
