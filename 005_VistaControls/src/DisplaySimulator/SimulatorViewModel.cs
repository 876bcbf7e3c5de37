#nullable enable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenvoRix;
using Telerik.Windows.Controls;
using Vista.Controls.InfoObjects;
using Vista.Extensions;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Vista.SystemManager.Net.Bindable;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// The interaction model behind the preview/program simulator. It keeps the bindable drawing
    /// data of both buses, laid out at the current zoom, the layer selection it shares with the
    /// other controls, an undo history of layer positions, and turns mouse, wheel and drag-drop
    /// input on a DisplaySimulator into system manager requests. It is the DataContext of the
    /// simulator, so the message router starts it and hands it drawing-data updates.
    /// </summary>
    public class SimulatorViewModel : INotifyPropertyChanged, IControlDrawingDataUpdateConsumer,
        IControlPropertyInfoProvider, IControlPropertyInfoConsumer
    {
        /// <summary>Smallest drag, in screen units, that moves layers.</summary>
        private const double dragThreshold = 2.0;

        private SystemMgrClient? smc;
        private double zoom = 1.0;
        private System.Drawing.Point viewOrigin;
        private List<int> selectedLayers = new List<int>();
        private readonly Stack<SimulatorUndoState> undoSteps = new Stack<SimulatorUndoState>();
        private readonly Stack<SimulatorUndoState> redoSteps = new Stack<SimulatorUndoState>();

        // layer drag in progress
        private bool dragging;
        private bool dragMoved;
        private Point dragLastPoint;
        private MixerBus dragBus;
        private int dragPixelSpaceID = -1;

        public SimulatorViewModel()
        {
            Commands = new SimulatorViewModelCommands(this);
            ProgramDrawingData = new BindableDrawingData(MixerBus.Program);
            PreviewDrawingData = new BindableDrawingData(MixerBus.Preview);
        }

        #region Properties

        public SimulatorViewModelCommands Commands { get; }

        public BindableDrawingData ProgramDrawingData { get; }

        public BindableDrawingData PreviewDrawingData { get; }

        /// <summary>The client the simulator works through; null while stopped.</summary>
        public SystemMgrClient? SMC
        {
            get { return smc; }
            private set
            {
                smc = value;
                OnPropertyChanged(nameof(SMC));
            }
        }

        /// <summary>The last drawing data received; null until the first update.</summary>
        public DrawingData? LastDrawingData { get; private set; }

        /// <summary>Screen units per VI pixel.</summary>
        public double Zoom
        {
            get { return zoom; }
            private set
            {
                if (zoom != value)
                {
                    zoom = value;
                    OnPropertyChanged(nameof(Zoom));
                }
            }
        }

        /// <summary>The selected layers; a copy is handed out.</summary>
        public List<int> SelectedLayers
        {
            get { return new List<int>(selectedLayers); }
        }

        /// <summary>The bus of the last selection or click.</summary>
        public MixerBus LastSelectedBus { get; private set; } = MixerBus.Program;

        /// <summary>Transition length, in frames, of the simulator's transitions and removals.</summary>
        public int Duration { get; set; } = 30;

        #endregion

        #region IControl

        public void Startup(SystemMgrClient smc)
        {
            SMC = smc;
            Commands.Startup(smc);
        }

        public void Shutdown()
        {
            Commands.Shutdown();
            SMC = null;
            undoSteps.Clear();
            redoSteps.Clear();
        }

        public void OnDrawingDataUpdate(DrawingData data)
        {
            LastDrawingData = data;
            refreshBindableData();
        }

        public event PropertyInfoHandler? PropertyInfoClicked;

        /// <summary>
        /// Another control picked something: a layer selection replaces this one without being
        /// sent on again.
        /// </summary>
        public void UserPropertyInfoClicked(InfoBase info)
        {
            if (info is LayerSelectionInfo selection)
            {
                selectedLayers = new List<int>(selection.SelectedLayers);
                LastSelectedBus = selection.Bus;
                OnPropertyChanged(nameof(SelectedLayers));
            }
        }

        #endregion

        #region Selection and undo

        /// <summary>
        /// Takes a selection made in the simulator and tells the other controls about it.
        /// </summary>
        public void OnPropertyInfoClicked(object? sender, InfoBase info)
        {
            UserPropertyInfoClicked(info);
            PropertyInfoClicked?.Invoke(sender, info);
        }

        /// <summary>
        /// Remembers the key frames of the layers shown on the last selected bus, so the next
        /// change can be undone. A new step clears the redo history.
        /// </summary>
        public void AddUndoStep()
        {
            SimulatorUndoState? state = captureState(LastSelectedBus);
            if (state == null)
                return;

            undoSteps.Push(state);
            redoSteps.Clear();
        }

        public void ApplyUndo()
        {
            applyStep(undoSteps, redoSteps);
        }

        public void ApplyRedo()
        {
            applyStep(redoSteps, undoSteps);
        }

        private void applyStep(Stack<SimulatorUndoState> from, Stack<SimulatorUndoState> to)
        {
            if (smc == null || from.Count == 0)
                return;

            SimulatorUndoState state = from.Pop();
            SimulatorUndoState? current = captureState(state.Bus);
            if (current != null)
                to.Push(current);

            foreach (KeyValuePair<int, KeyFrame> layer in state.KeyFrames)
                smc.ApplyKeyFrame(smc.CurrentAccessType, state.Bus, layer.Key, new KeyFrame(layer.Value), true);
        }

        private SimulatorUndoState? captureState(MixerBus bus)
        {
            if (LastDrawingData == null)
                return null;

            SimulatorUndoState state = new SimulatorUndoState(bus);
            foreach (int layerID in LastDrawingData.DrawingKeyFrames.Keys)
            {
                DrawingKeyFrame dkf = LastDrawingData.GetDrawingKeyFrame(bus, layerID);
                if (dkf != null && dkf.Visible)
                    state.KeyFrames[layerID] = new KeyFrame(dkf.KeyFrame);
            }
            return state;
        }

        /// <summary>The key frame of a layer on a bus, or null.</summary>
        public KeyFrame? GetKeyFrameFromLayer(MixerBus bus, int layerID)
        {
            return LastDrawingData?.GetDrawingKeyFrame(bus, layerID)?.KeyFrame;
        }

        #endregion

        #region Zoom and hit testing

        /// <summary>
        /// Fits a pixel space, or with -1 all program pixel spaces, into a view of the given size
        /// and lays the buses out again.
        /// </summary>
        public void ZoomInOnPixelSpace(int pixelSpaceID, Size viewSize)
        {
            if (LastDrawingData == null || viewSize.Width <= 0 || viewSize.Height <= 0)
                return;

            System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;
            foreach (DrawingPixelSpace ps in LastDrawingData.PixelSpaces.Values)
            {
                if ((pixelSpaceID == -1 && ps.IsProgram) || ps.ID == pixelSpaceID)
                {
                    System.Drawing.Rectangle rect = ps.Rect;
                    // A preview matte is shown where its program pixel space is.
                    if (!ps.IsProgram)
                        rect = LastDrawingData.GetProgramPixelSpace(ps.ID)?.Rect ?? rect;
                    bounds = bounds.IsEmpty ? rect : System.Drawing.Rectangle.Union(bounds, rect);
                }
            }

            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            Zoom = Math.Min(viewSize.Width / bounds.Width, viewSize.Height / bounds.Height);
            viewOrigin = bounds.Location;
            refreshBindableData();
        }

        /// <summary>The pixel space of the bus under a point of the simulator, or null.</summary>
        public BindableDrawingPixelSpace? HitTestForPixelSpace(MixerBus bus, Point position)
        {
            return HitTestForPixelSpace(bus, position, out _);
        }

        /// <summary>
        /// The pixel space of the bus under a point of the simulator, and the point relative to the
        /// pixel space's corner in screen units; null and (0,0) off every pixel space.
        /// </summary>
        public BindableDrawingPixelSpace? HitTestForPixelSpace(MixerBus bus, Point position, out Point pointInPixelSpace)
        {
            foreach (BindableDrawingPixelSpace bdps in getDrawingData(bus).PixelSpaces.OrderByDescending(ps => ps.ID))
            {
                System.Drawing.Rectangle r = bdps.Rect;
                if (position.X >= r.X && position.X < r.Right && position.Y >= r.Y && position.Y < r.Bottom)
                {
                    pointInPixelSpace = new Point(position.X - r.X, position.Y - r.Y);
                    return bdps;
                }
            }

            pointInPixelSpace = new Point();
            return null;
        }

        private BindableDrawingData getDrawingData(MixerBus bus)
        {
            return bus == MixerBus.Program ? ProgramDrawingData : PreviewDrawingData;
        }

        private void refreshBindableData()
        {
            ProgramDrawingData.Update(LastDrawingData, Zoom, viewOrigin);
            PreviewDrawingData.Update(LastDrawingData, Zoom, viewOrigin);
        }

        #endregion

        #region Mouse and drag-drop

        /// <summary>
        /// A click picks the layer under the pointer (Ctrl adds or removes it) and starts a drag
        /// of the selection; a click off every layer clears the selection.
        /// </summary>
        public void Event_MouseDown(DisplaySimulator sender, Point position, MouseButtonEventArgs e)
        {
            LastSelectedBus = sender.DisplayBus;
            BindableDrawingKeyFrame? layer = getDrawingData(sender.DisplayBus).DrawingKeyFrames.OrderByDescending(kf => kf.LayerID)
                .FirstOrDefault(kf => kf.IsVisible && position.X >= kf.LayerRect.X && position.X < kf.LayerRect.Right
                    && position.Y >= kf.LayerRect.Y && position.Y < kf.LayerRect.Bottom);
            bool ctrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;

            if (layer == null)
            {
                if (e.ChangedButton == System.Windows.Input.MouseButton.Left && !ctrl)
                    OnPropertyInfoClicked(sender, new LayerSelectionInfo(Array.Empty<int>()) { Bus = sender.DisplayBus });
                return;
            }

            List<int> selection = SelectedLayers;
            if (ctrl)
            {
                if (!selection.Remove(layer.LayerID))
                    selection.Add(layer.LayerID);
            }
            else if (!selection.Contains(layer.LayerID))
                selection = new List<int> { layer.LayerID };

            OnPropertyInfoClicked(sender, new LayerSelectionInfo(selection.ToArray()) { Bus = sender.DisplayBus, Source = layer.Source });

            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && !layer.IsLocked && selection.Contains(layer.LayerID))
            {
                dragging = true;
                dragMoved = false;
                dragLastPoint = position;
                dragBus = sender.DisplayBus;
                dragPixelSpaceID = layer.PixelSpaceID;
            }
        }

        /// <summary>
        /// While the left button drags a layer, moves the selection by the pointer's movement,
        /// given as a share of the pixel space (the key frame position runs from -1 to 1).
        /// </summary>
        public void Event_MouseMove(DisplaySimulator sender, Point position, MouseEventArgs e)
        {
            if (!dragging || smc == null)
                return;

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                dragging = false;
                return;
            }

            Vector delta = position - dragLastPoint;
            if (Math.Abs(delta.X) < dragThreshold && Math.Abs(delta.Y) < dragThreshold)
                return;

            BindableDrawingPixelSpace? bdps = getDrawingData(dragBus).PixelSpaces.FirstOrDefault(ps => ps.ID == dragPixelSpaceID);
            if (bdps == null || bdps.Rect.Width <= 0 || bdps.Rect.Height <= 0)
                return;

            if (!dragMoved)
            {
                AddUndoStep();
                dragMoved = true;
            }

            dragLastPoint = position;
            smc.BumpWindows(smc.CurrentAccessType, SelectedLayers, new LayerRepositionOptions()
            {
                AutoLinkSlaveLayers = GlobalSettings.User.AutoLinkSlaveLayers,
                UpdateElements = true,
                Bus = dragBus,
                HOffset = (float)(delta.X / bdps.Rect.Width * 2),
                VOffset = (float)(delta.Y / bdps.Rect.Height * 2),
                OffsetType = LayerOffsetType.RelativeCoordiates
            });
        }

        public void Event_MouseUp(DisplaySimulator sender, MouseButtonEventArgs e)
        {
            dragging = false;
        }

        /// <summary>The wheel grows (up) or shrinks (down) the selected layers; Shift takes larger steps.</summary>
        public void Event_MouseWheel(DisplaySimulator sender, MouseWheelEventArgs e)
        {
            if (smc == null || selectedLayers.Count == 0 || e.Delta == 0)
                return;

            bool largeStep = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            float step = largeStep ? 10f : 1f;

            AddUndoStep();
            smc.BumpWindows(smc.CurrentAccessType, SelectedLayers, new LayerResizeOptions()
            {
                AutoLinkSlaveLayers = GlobalSettings.User.AutoLinkSlaveLayers,
                Bus = sender.DisplayBus,
                HResize = e.Delta > 0 ? step : -step,
                UpdateElements = true,
                MaintainAspectRatio = true
            });
            e.Handled = true;
        }

        /// <summary>Drops are taken by the pixel space under the pointer.</summary>
        public void DragOver(DisplaySimulator sender, DragEventArgs e)
        {
            if (smc != null)
                InfoDragDrop.DragOver(sender, smc, e, getDropInfo(sender));
            else
                e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        public void DragDrop(DisplaySimulator sender, DragEventArgs e)
        {
            if (smc != null)
            {
                AddUndoStep();
                InfoDragDrop.DragDrop(sender, smc, e, getDropInfo(sender));
            }
            e.Handled = true;
        }

        private InfoBase? getDropInfo(DisplaySimulator sender)
        {
            BindableDrawingPixelSpace? bdps = HitTestForPixelSpace(sender.DisplayBus, MouseUtilities.CorrectGetPosition(sender));
            PixelSpace? ps = bdps == null ? null : LastDrawingData?.GetPixelSpace(bdps.ID);
            return ps == null ? null : new PixelSpaceInfo(ps);
        }

        #endregion

        #region Context menu lists

        /// <summary>
        /// One item per layer that is not shown on the sender's bus; a click shows it on the pixel
        /// space (-1: the first pixel space of the bus).
        /// </summary>
        public List<RadMenuItem> GetLayersAvailableToShow(DisplaySimulator sender, int pixelSpaceID)
        {
            List<RadMenuItem> items = new List<RadMenuItem>();
            if (LastDrawingData == null)
                return items;

            if (pixelSpaceID == -1)
                pixelSpaceID = getDrawingData(sender.DisplayBus).PixelSpaces.Select(ps => ps.ID).DefaultIfEmpty(-1).Min();

            foreach (DrawingKeyFrame program in LastDrawingData.DrawingKeyFrames.Values)
            {
                if (program.IsBackground)
                    continue;
                DrawingKeyFrame dkf = LastDrawingData.GetDrawingKeyFrame(sender.DisplayBus, program.LayerID);
                if (dkf != null && dkf.Visible)
                    continue;

                items.Add(new RadMenuItem()
                {
                    Header = string.IsNullOrEmpty(program.Source) ? "Layer " + program.LayerID : string.Format("Layer {0} ({1})", program.LayerID, program.Source),
                    Command = Commands.AddLayer,
                    CommandParameter = new AddLayerCommandParameter()
                    {
                        LayerID = program.LayerID,
                        PixelSpaceID = pixelSpaceID,
                        Bus = sender.DisplayBus,
                        KeyFrameProvider = sender
                    }
                });
            }
            return items;
        }

        /// <summary>One item per pixel space of the bus; a click moves the selection there.</summary>
        public List<RadMenuItem> GetPixelSpaceListAsMenuItems(MixerBus bus)
        {
            return getDrawingData(bus).PixelSpaces.OrderBy(ps => ps.ID).Select(ps => new RadMenuItem()
            {
                Header = ps.Name,
                Command = Commands.MoveSelectedLayersToPixelSpace,
                CommandParameter = ps.ID
            }).ToList();
        }

        /// <summary>One item per treatment; a click applies it to the selection.</summary>
        public List<RadMenuItem> GetTreatmentListAsMenuItems()
        {
            List<RadMenuItem> items = new List<RadMenuItem>();
            if (smc == null)
                return items;

            TreatmentSortedList treatments = smc.GetTreatmentList(smc.CurrentAccessType);
            if (treatments == null)
                return items;

            foreach (Treatment treatment in treatments.Values)
            {
                items.Add(new RadMenuItem()
                {
                    Header = treatment.Name,
                    Command = Commands.ApplyTreatment,
                    CommandParameter = treatment.ID
                });
            }
            return items;
        }

        /// <summary>
        /// One item per image in the client's image folder, its file name in Tag; the caller sets
        /// the command.
        /// </summary>
        public List<RadMenuItem> GetStillListAsMenuItem()
        {
            List<RadMenuItem> items = new List<RadMenuItem>();
            if (smc == null || string.IsNullOrEmpty(smc.ImageFolder) || !Directory.Exists(smc.ImageFolder))
                return items;

            foreach (string file in Directory.GetFiles(smc.ImageFolder).Where(f => f.IsSupportedImageFile()).OrderBy(f => f))
            {
                string name = Path.GetFileName(file);
                items.Add(new RadMenuItem() { Header = name, Tag = name });
            }
            return items;
        }

        #endregion

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
