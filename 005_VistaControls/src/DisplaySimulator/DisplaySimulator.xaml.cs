/*
 * A WPF user control that draws one mixer bus (program or preview) of the SimulatorViewModel found
 * in its DataContext, and passes mouse, drag-drop, keyboard and context-menu input on to that view
 * model. What it draws comes from a CompositeCollection resource. That collection is rebuilt when
 * the bus changes, when the DataContext changes, when the control loads, and when the
 * output-overlay user setting changes. The point of the last mouse press is stored. Context menus
 * and the drag-drop position lookup hit-test that point against pixel spaces. The user-settings
 * subscription is attached on Loaded and detached on Unloaded.
 */
#nullable enable

#region " using "
using Vista.Diagnostics;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using Telerik.Windows.Controls;
using Vista.SystemManager.Net.Bindable;
using FenvoRix;
using FenvoRix;
using Vista.Net;
using System.IO;
using System.Collections.Generic;
using Vista.Controls.ValueConverters;
using Vista.Controls.InfoObjects;
using Colors = System.Windows.Media.Colors;
#endregion " using "

namespace Vista.Controls.DisplaySimulator;

public partial class DisplaySimulator : UserControl, INotifyPropertyChanged, IDragDropControl
{
    #region " Fields & Properties "
    /// <summary>
    /// Defaults to Program. Every change goes through the static callback, which raises
    /// PropertyChanged and rebuilds the display list.
    /// </summary>
    public static readonly DependencyProperty DisplayBusProperty = DependencyProperty.Register(
        nameof(DisplayBus), typeof(MixerBus), typeof(DisplaySimulator), new FrameworkPropertyMetadata(MixerBus.Program, onDependencyPropertyChanged));

    /// <summary>
    /// PropertyChanged is raised for any property that routes here, but only a DisplayBus change
    /// triggers the rebuild.
    /// </summary>
    private static void onDependencyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        ((DisplaySimulator)sender).OnPropertyChanged(e.Property.Name);
        if (e.Property == DisplayBusProperty)
            ((DisplaySimulator)sender).resetSimulatorDisplayItemList();
    }

    public MixerBus DisplayBus
    {
        get { return (MixerBus)GetValue(DisplayBusProperty); }
        set { SetValue(DisplayBusProperty, value); }
    }

    /// <summary>
    /// Null whenever DataContext is not a SimulatorViewModel. The handlers that dereference it with
    /// ! require a view model to be set.
    /// </summary>
    public SimulatorViewModel? ViewModel => DataContext as SimulatorViewModel;

    protected void resetSimulatorDisplayItemList()
    {
        // Clearing first makes each call replace the list instead of appending to it. Without a
        // view model the list stays empty.
        CompositeCollection simulatorDisplayItemsCollection = (CompositeCollection)FindResource("simulatorDisplayItemsCollection");
        simulatorDisplayItemsCollection.Clear();

        if (ViewModel != null)
        {
            // Program picks ProgramDrawingData; any other bus value picks PreviewDrawingData.
            BindableDrawingData bdd = ((DisplayBus == MixerBus.Program) ? ViewModel.ProgramDrawingData : ViewModel.PreviewDrawingData);

            // Containers are added in a fixed order: pixel spaces, outputs behind layers, key
            // frames, then outputs above layers. The BehindLayers and AboveLayers settings differ
            // only in where the outputs container sits in that order.
            CollectionContainer cc = new();
            // The binding is by path, so if the collection instance on bdd is replaced, the
            // container follows it.
            Binding b = new("PixelSpaces") { Source = bdd };
            BindingOperations.SetBinding(cc, CollectionContainer.CollectionProperty, b);
            simulatorDisplayItemsCollection.Add(cc);
            // The sort is placed on the collection's default view, ordering pixel spaces by ID
            // ascending.
            ICollectionView cv = System.Windows.Data.CollectionViewSource.GetDefaultView(cc.Collection);
            cv.SortDescriptions.Add(new SortDescription("ID", System.ComponentModel.ListSortDirection.Ascending));

            // Outputs are added only for BehindLayers or AboveLayers. Any other setting leaves
            // them out.
            if (GlobalSettings.User.ShowOutputOverlays == OutputOverlayDisplay.BehindLayers)
            {
                CollectionContainer cc2 = new();
                Binding b2 = new("Outputs") { Source = bdd };
                BindingOperations.SetBinding(cc2, CollectionContainer.CollectionProperty, b2);
                simulatorDisplayItemsCollection.Add(cc2);
            }

            CollectionContainer cc3 = new();
            Binding b3 = new("DrawingKeyFrames") { Source = bdd };
            BindingOperations.SetBinding(cc3, CollectionContainer.CollectionProperty, b3);
            simulatorDisplayItemsCollection.Add(cc3);
            ICollectionView cv3 = System.Windows.Data.CollectionViewSource.GetDefaultView(cc3.Collection);
            // Key frames are ordered by LayerID ascending within their container.
            cv3.SortDescriptions.Add(new SortDescription("LayerID", System.ComponentModel.ListSortDirection.Ascending));

            if (GlobalSettings.User.ShowOutputOverlays == OutputOverlayDisplay.AboveLayers)
            {
                CollectionContainer cc2 = new();
                Binding b2 = new("Outputs") { Source = bdd };
                BindingOperations.SetBinding(cc2, CollectionContainer.CollectionProperty, b2);
                simulatorDisplayItemsCollection.Add(cc2);
            }
        }
    }
    #endregion

    #region " ctor "
    public DisplaySimulator()
    {
        InitializeComponent();

        DataContextChanged += DisplaySimulator_DataContextChanged;

        Loaded += (s, e) =>
        {
            // Removing the handler before adding it keeps a single subscription when Loaded fires
            // more than once.
            GlobalSettings.User.PropertyChanged -= UserOptions_PropertyChanged;
            GlobalSettings.User.PropertyChanged += UserOptions_PropertyChanged;
            resetSimulatorDisplayItemList();
        };
        // Detaching means the settings object no longer calls into, or references, this control
        // while it is unloaded.
        Unloaded += (s, e) => GlobalSettings.User.PropertyChanged -= UserOptions_PropertyChanged;
    }
    private void UserOptions_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a ShowOutputOverlays change affects the list, so other settings are ignored.
        if (e.PropertyName == nameof(UserOptions.ShowOutputOverlays))
            resetSimulatorDisplayItemList();
    }
    private void DisplaySimulator_DataContextChanged(object? sender, DependencyPropertyChangedEventArgs e)
    {
        resetSimulatorDisplayItemList();

        // The converter resource gets its SMC property bound to the SMC property of the new
        // DataContext.
        ServerFileToImageConverter converter = (ServerFileToImageConverter)FindResource("ServerFileToImageConverter");
        Binding b = new() { Source = DataContext, Path = new PropertyPath("SMC") };
        BindingOperations.SetBinding(converter, ServerFileToImageConverter.SMCProperty, b);
    }
    #endregion

    #region " private event handlers "
    /// <summary>
    /// Stored in this control's coordinates. The context menus and GetDragDropVIPosition(…, true)
    /// read it later.
    /// </summary>
    private Point mouseDownPoint;

    private void simulator_MouseDown(object sender, MouseButtonEventArgs e)
    {
        mouseDownPoint = e.GetPosition(this);

        if (!IsFocused)
            this.Focus();

        // capture mouse so that MouseMove event is also on the same ELEMENT
        // http://stackoverflow.com/questions/15625314/dragging-on-canvas-that-is-inside-a-scrollviewer-using-canvas-capture
        UIElement? uiElement = e.OriginalSource as UIElement;
        uiElement?.CaptureMouse();

        // The press position is passed relative to this control, the same coordinate space the hit
        // tests use.
        if (ViewModel != null)
            ViewModel.Event_MouseDown(this, mouseDownPoint, e);
    }

    private void simulator_MouseMove(object sender, MouseEventArgs e)
    {
        if (ViewModel != null)
            ViewModel.Event_MouseMove(this, e.GetPosition(this), e);
    }

    private void simulator_MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (ViewModel != null)
            ViewModel.Event_MouseUp(this, e);

        // release the captured
        UIElement? uiElement = e.OriginalSource as UIElement;
        uiElement?.ReleaseMouseCapture();
    }

    private void simulator_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (ViewModel != null)
            ViewModel.Event_MouseWheel(this, e);
    }

    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    #endregion

    #region " DragDrop"
    private void Simulator_DragOver(object sender, DragEventArgs e)
    {
        // Without a view model the drag events are ignored.
        SimulatorViewModel? viewModel = DataContext as SimulatorViewModel;
        if (viewModel != null)
            viewModel.DragOver(this, e);
    }

    private void Simulator_DragDrop(object sender, DragEventArgs e)
    {
        SimulatorViewModel? viewModel = DataContext as SimulatorViewModel;
        if (viewModel != null)
            viewModel.DragDrop(this, e);
    }
    #endregion

    /// <summary>
    /// Runs for each key-frame template instance. When the instance holds a borderGenerator
    /// resource and its DataContext is a BindableDrawingKeyFrame, the generator is bound to that
    /// key frame. HActive and VActive feed SourceWidth and SourceHeight, Source feeds TitleText,
    /// and the generator's Visibility follows the element's.
    /// </summary>
    private void layerTemplateInstance_Loaded(object sender, RoutedEventArgs e)
    {
        // 요거 수동으로 DataBinding 해야 합니다.
        if (sender is FrameworkElement uc)
        {
            if (uc.TryFindResource("borderGenerator") is BindableBorderShadowGenerator gen)
            {
                // https://stackoverflow.com/questions/1575073/looking-up-windowresource-dynamically-from-code-behind-class

                if (uc.DataContext is BindableDrawingKeyFrame kf)
                {
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.HardwareTypeProperty, new Binding(nameof(kf.HardwareType)) { Source = kf });
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.FrameAORProperty, new Binding(nameof(kf.FrameAOR)) { Source = kf });
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.KeyFrameProperty, new Binding(nameof(kf.KeyFrame)) { Source = kf });
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.SourceWidthProperty, new Binding(nameof(kf.HActive)) { Source = kf });
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.SourceHeightProperty, new Binding(nameof(kf.VActive)) { Source = kf });
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.AoiBoundsProperty, new Binding(nameof(kf.AoiRect)) { Source = kf });
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.TitleTextProperty, new Binding(nameof(kf.Source)) { Source = kf });
                    BindingOperations.SetBinding(gen, BindableBorderShadowGenerator.IsDrawingApplicableProperty, new Binding(nameof(kf.IsDrawingApplicable)) { Source = kf });

                    BindingOperations.SetBinding(gen, VisibilityProperty, new Binding(nameof(Visibility)) { Source = uc });
                }
            }
        }
    }

    #region " keyboard, context menu "
    private void simulator_KeyDown(object sender, KeyEventArgs e)
    {
        // The bus is passed so the key command acts on the side this control shows. Marking every
        // key handled stops it from routing further.
        ViewModel!.Commands.ProcessKey(this, e.Key, Keyboard.Modifiers, DisplayBus);
        e.Handled = true;
    }

    public KeyFrame? GetDefaultKeyframe()
    {
        Point pointInPixelSpace;
        BindableDrawingPixelSpace? bdps = ViewModel!.HitTestForPixelSpace(DisplayBus, MouseUtilities.CorrectGetPosition(this), out pointInPixelSpace);
        if (bdps == null)
            return null;

        // Maps the point into a -1 to 1 range across the pixel space. For example, x = 480 in a
        // width of 1920 gives 480/1920*2-1 = -0.5, and x = 960 gives 0.
        Point posInDisplayCoordinate = new Point(pointInPixelSpace.X / bdps.Rect.Width * 2 - 1.0, pointInPixelSpace.Y / bdps.Rect.Height * 2 - 1.0);

        // Only the position and HSize are set; HSize comes from the user's default.
        return new KeyFrame()
        {
            HPos = (float)posInDisplayCoordinate.X,
            VPos = (float)posInDisplayCoordinate.Y,
            HSize = GlobalSettings.User.KeyFrameDefaultHSize,
        };
    }

    public bool GetDragDropVIPosition(out System.Drawing.Point viPosition)
    {
        return GetDragDropVIPosition(out viPosition, false);
    }
    public bool GetDragDropVIPosition(out System.Drawing.Point viPosition, bool useLastMouseDownPosition)
    {
        // Either the stored press point or the current pointer position, both relative to this
        // control.
        Point posRelToCanvas = useLastMouseDownPosition ? mouseDownPoint : MouseUtilities.CorrectGetPosition(this);

        Point pointInPixelSpace;
        BindableDrawingPixelSpace? bdps = ViewModel!.HitTestForPixelSpace(
            DisplayBus, posRelToCanvas, out pointInPixelSpace);
        if (bdps == null)
        {
            // A miss returns false with a (0,0) position.
            viPosition = new System.Drawing.Point();
            return false;
        }

        // Dividing by Zoom undoes the display scale before rounding. With pointInPixelSpace.X =
        // 300 and Zoom = 0.5, this gives 600. Adding the pixel space's Rect.X (say 1920) then
        // gives 2520.
        viPosition = new System.Drawing.Point()
        {
            X = (int)Math.Round(pointInPixelSpace.X / ViewModel.Zoom),
            Y = (int)Math.Round(pointInPixelSpace.Y / ViewModel.Zoom),
        };

        // The origin comes from LastDrawingData, looked up by the hit pixel space's ID.
        PixelSpace ps = ViewModel.LastDrawingData.GetPixelSpace(bdps.ID);
        viPosition.X += ps.Rect.X;
        viPosition.Y += ps.Rect.Y;

        return true;
    }

    private void addLayerContextMenuItem_Opened(object sender, RoutedEventArgs e)
    {
        RadMenuItem? menuItem = (RadMenuItem)sender;
        // WPF does not allow Items to be modified while ItemsSource is set, so any inline items
        // are cleared only before the first assignment.
        if (menuItem.ItemsSource == null)
            menuItem.Items.Clear();

        BindableDrawingPixelSpace? bdps = ViewModel!.HitTestForPixelSpace(DisplayBus, mouseDownPoint);
        // -1 marks a press outside every pixel space.
        int iBDPS = bdps == null ? -1 : bdps.ID;

        // The list is regenerated each time the menu opens, so it reflects the pixel space under
        // the last press.
        menuItem.ItemsSource = ViewModel!.GetLayersAvailableToShow(this, iBDPS);
    }

    private void moveToPixelSpaceContextMenuItem_Opened(object sender, RoutedEventArgs e)
    {
        RadMenuItem? menuItem = (RadMenuItem)sender;
        if (menuItem.ItemsSource == null)
            menuItem.Items.Clear();

        menuItem.ItemsSource = ViewModel!.GetPixelSpaceListAsMenuItems(DisplayBus);
    }

    private void treatmentsContextMenuItem_Opened(object sender, RoutedEventArgs e)
    {
        RadMenuItem? menuItem = (RadMenuItem)sender;
        if (menuItem.ItemsSource == null)
            menuItem.Items.Clear();

        menuItem.ItemsSource = ViewModel!.GetTreatmentListAsMenuItems();
    }

    private void nextBackgroundContextMenu_Opened(object sender, RoutedEventArgs e)
    {
        setStillListToContextMenu((RadMenuItem)sender, ViewModel!.Commands.NextPixelSpaceBackgroundLoad);
    }
    private void currentBackgroundContextMenu_Opened(object sender, RoutedEventArgs e)
    {
        setStillListToContextMenu((RadMenuItem)sender, ViewModel!.Commands.CurrentPixelSpaceBackgroundLoad);
    }
    /// <summary>
    /// Removes only the items that carry a SetBackgroundCommandParameter, so other items in the
    /// menu stay. It then adds a fresh still list when the press point lies on a pixel space.
    /// </summary>
    private void setStillListToContextMenu(RadMenuItem parent, ICommand clickCommand)
    {
        // 이미 입력된 StillList 가 있으면 지워 주고
        int i = 0;
        // The index advances only when nothing is removed, because a removal shifts the following
        // items down into the current slot.
        while (i < parent.Items.Count)
        {
            if (parent.Items[i] is RadMenuItem menuItem && menuItem.CommandParameter is SetBackgroundCommandParameter)
                parent.Items.Remove(menuItem);
            else
                i++;
        }

        BindableDrawingPixelSpace? bdps = ViewModel!.HitTestForPixelSpace(DisplayBus, mouseDownPoint);
        if (bdps != null)
        {
            // Each still's Tag is cast to string and used as the file name. The ID of the pixel
            // space that was hit tells the command which pixel space to apply it to.
            foreach (RadMenuItem menuItem in ViewModel.GetStillListAsMenuItem())
            {
                menuItem.Command = clickCommand;
                menuItem.CommandParameter = new SetBackgroundCommandParameter
                {
                    FileName = (string)menuItem.Tag,
                    PixelSpaceID = bdps.ID
                };
                parent.Items.Add(menuItem);
            }
        }
    }
    #endregion

}
