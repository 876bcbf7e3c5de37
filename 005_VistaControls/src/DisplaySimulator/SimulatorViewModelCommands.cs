/*
 * Turns keyboard shortcuts and UI command invocations from the display simulator into calls on a
 * system manager client, which holds the live layer, background, treatment and freeze state on the
 * server. A SimulatorViewModel supplies the layer selection, the last used bus, transition
 * duration, drawing data and undo recording. The client is attached through Startup and detached
 * through Shutdown, so commands that reach it only work between those calls. ProcessKey maps keys
 * either to the shared RelayCommand instances or to the private move and resize helpers. The
 * helpers getPixelSpace, getMixerBus and getBackgroundMixEffect turn the loosely typed command
 * parameter (a bus, pixel space, keyframe or UI element) into the targets the client calls need.
 */
using FenvoRix;
using Vista.Drawing;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using Microsoft.Win32;
using FenvoRix;
using Vista.Controls.Forms;
using Vista.Controls.Generic;
using Vista.Net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using FenvoRix.Bindable;
using Vista.SystemManager.Net.Bindable;
using WpfControls.Commands;
using WpfControls.Dialogs;
using Vista.SystemManager.Net;
using Vista.SystemManager;
using Common = FenvoRix;
using SD = System.Drawing;
using Color = System.Drawing.Color;

namespace Vista.Controls.DisplaySimulator
    {
    /// <summary>
    /// Groups the simulator's commands. The class holds no layer state of its own: every action
    /// reads the selection and bus from the view model at the moment it runs and sends the change
    /// to the client.
    /// </summary>
    public class SimulatorViewModelCommands
        {
        #region Constructor

        /// <summary>
        /// Only stores the view model; the client is attached later by Startup, so commands that
        /// call it need Startup to have run first.
        /// </summary>
        public SimulatorViewModelCommands(SimulatorViewModel viewModel)
            {
            this.viewModel = viewModel;
            }

        #endregion

        #region Startup/Shutdown

        /// <summary>
        /// Attaches the client used by every command and by the move and resize helpers; until this
        /// runs, those paths have no client to call.
        /// </summary>
        public void Startup(Vista.SystemManager.Net.SystemMgrClient smc)
            {
            this.smc = smc;
            }

        /// <summary>
        /// Drops the client reference. After this, the freeze command's can-execute check returns
        /// false because it reads the client through null-conditional access, while the other
        /// command bodies have no client to call.
        /// </summary>
        public void Shutdown()
            {
            smc = null;
            }

        #endregion

        #region Public Methods

        /// <summary>
        /// Handles a key press for the given bus. Ctrl plus a digit toggles one layer in the
        /// selection. Other keys either run a command with activeBus as its parameter, which
        /// getMixerBus passes through unchanged, or call the move and resize helpers directly.
        /// </summary>
        public void ProcessKey(DisplaySimulator sender, Key key, ModifierKeys modifiers, FenvoRix.MixerBus activeBus)
            {
            // Check for CTRL+number
            if((key >= Key.D0) && (key <= Key.D9))
                {
                // Digit keys without Ctrl fall through to the return below, so they never reach
                // the letter and arrow handling.
                if((modifiers & ModifierKeys.Control) > 0)
                    {
                    // selectedLayers returns a fresh copy, so adding or removing here leaves the
                    // view model unchanged until the new set is sent through
                    // OnPropertyInfoClicked.
                    var selection = this.selectedLayers;
                    // Digits map one below their face value: Key.D1 gives layer 0 and Key.D3 gives
                    // layer 2.
                    int layerId = (int)key - (int)Key.D1;

                    if(selection.Contains(layerId))
                        selection.Remove(layerId);
                    else
                        selection.Add(layerId);

                    this.viewModel.OnPropertyInfoClicked(sender, new LayerSelectionInfo(selection) { Bus = activeBus });
                    }

                // Returning here keeps digit keys out of the switch, whether or not Ctrl was held.
                return;
                }

            // Ctrl and Shift are read once here. Ctrl separates copy from colocate and guards
            // paste, select all, deselect, undo and redo; Shift picks the large step for moves and
            // resizes.
            bool ctrl = (modifiers & ModifierKeys.Control) > 0;
            bool shift = (modifiers & ModifierKeys.Shift) > 0;

            switch(key)
                {
                // Ctrl+C copies a keyframe to the clipboard, while a plain C colocates the
                // selected layers.
                case Key.C:
                    if(ctrl)
                        CopyLayerKeyFrame.Execute(activeBus);
                    else
                        ColocateSelectedLayers.Execute(activeBus);
                    break;
                case Key.V:
                    if(ctrl)
                        PasteLayerKeyFrame.Execute(activeBus);
                    break;
                case Key.T:
                    TransitionSelectedLayers.Execute(activeBus);
                    break;
                // R and Delete both take layers off the air through the same command.
                case Key.R:
                    RemoveSelectedLayers.Execute(activeBus);
                    break;
                case Key.Delete:
                    RemoveSelectedLayers.Execute(activeBus);
                    break;
                case Key.A:
                    if(ctrl)
                        SelectAllLayers.Execute(activeBus);
                    break;
                case Key.D:
                    // Deselect all
                    if(ctrl)
                        viewModel.OnPropertyInfoClicked(null, new LayerSelectionInfo(Array.Empty<int>()) { Bus = activeBus });
                    break;
                case Key.Z:
                    // Undo
                    if(ctrl)
                        viewModel.ApplyUndo();
                    break;
                case Key.Y:
                    // Redo
                    if(ctrl)
                        this.viewModel.ApplyRedo();
                    break;
                case Key.F:
                    FreezeSelectedLayers.Execute(activeBus);
                    break;                    
                // Arrow keys nudge the selected layers; Shift makes the step ten times larger.
                case Key.Up:
                    moveLayers(MoveDirection.Up, shift, activeBus);
                    break;
                case Key.Down:
                    moveLayers(MoveDirection.Down, shift, activeBus);
                    break;
                case Key.Left:
                    moveLayers(MoveDirection.Left, shift, activeBus);
                    break;
                case Key.Right:
                    moveLayers(MoveDirection.Right, shift, activeBus);
                    break;
                // Plus and minus resize the selected layers, with the same Shift rule as the
                // arrows.
                case Key.OemPlus:
                    resizeLayers(ResizeDirection.Up, shift, activeBus);
                    break;
                case Key.OemMinus:
                    resizeLayers(ResizeDirection.Down, shift, activeBus);
                    break;
                }
            }

        /// <summary>
        /// Resizes the selected layers on the bus by a fixed step. Plus gives +1 or +10 and minus
        /// gives -1 or -10, and the client applies it as a horizontal change while keeping the
        /// aspect ratio.
        /// </summary>
        protected void resizeLayers(ResizeDirection dir, bool largeStep, MixerBus bus)
            {
            // With nothing selected it returns before recording an undo step, so the undo history
            // gets no empty entry.
            if((this.selectedLayers == null) || (this.selectedLayers.Count == 0))
                return;

            // The undo step is recorded before the change is sent, so undo returns to the state
            // from before this resize.
            viewModel.AddUndoStep();

            float step;

            // Example: Shift with minus gives step -10, and a plain plus gives 1.
            if(dir == ResizeDirection.Up)
                step = (largeStep ? 10f : 1f);
            else
                step = (largeStep ? -10f : -1f);

            // Only HResize is set; MaintainAspectRatio asks the client to derive the vertical
            // change. AutoLinkSlaveLayers follows the user's setting.
            this.smc.BumpWindows(smc.CurrentAccessType, this.selectedLayers, new LayerResizeOptions()
                {
                AutoLinkSlaveLayers = GlobalSettings.User.AutoLinkSlaveLayers,
                Bus = bus,
                HResize = step,
                UpdateElements = true,
                MaintainAspectRatio = true
                });
            }

        /// <summary>
        /// Moves the selected layers by a relative offset. A small step is 0.001 and a large step
        /// is 0.01, both in relative coordinates.
        /// </summary>
        protected void moveLayers(MoveDirection dir, bool largeStep, MixerBus bus)
            {
            if((this.selectedLayers == null) || (this.selectedLayers.Count == 0))
                return;

            viewModel.AddUndoStep();

            float hStep = 0f;
            float vStep = 0f;

            // Up gives a negative vertical offset and Down a positive one, so vertical values grow
            // downward. Example: Shift with Left gives hStep -0.01 and vStep 0.
            if(dir == MoveDirection.Up)
                vStep = (largeStep ? -0.01f : -0.001f);
            else if(dir == MoveDirection.Down)
                vStep = (largeStep ? 0.01f : 0.001f);
            else if(dir == MoveDirection.Left)
                hStep = (largeStep ? -0.01f : -0.001f);
            else if(dir == MoveDirection.Right)
                hStep = (largeStep ? 0.01f : 0.001f);

            var options = new LayerRepositionOptions()
                {
                AutoLinkSlaveLayers = GlobalSettings.User.AutoLinkSlaveLayers,
                UpdateElements = true,
                Bus = bus
                };

            // Exactly one of the two offsets is non-zero for each direction, and both are applied
            // as relative offsets through the same BumpWindows call used for resizing.
            options.HOffset = hStep;
            options.VOffset = vStep;
            options.OffsetType = LayerOffsetType.RelativeCoordiates;

            this.smc.BumpWindows(smc.CurrentAccessType, this.selectedLayers, options);
            }

        /// <summary>
        /// Returns a new list on every read, or an empty list when there is no view model or
        /// selection. Callers can change it freely, but each read copies the selection again.
        /// </summary>
        protected List<int> selectedLayers
            {
            get
                {
                if((viewModel == null) || (viewModel.SelectedLayers == null))
                    return new List<int>();

                // The copy keeps the view model's order, which CopyLayerKeyFrame relies on when it
                // takes the last entry.
                return new List<int>(viewModel.SelectedLayers);
                }
            }

        /// <summary>
        /// Resolves a command parameter to a pixel space. A pixel space is returned as it is; a
        /// keyframe is looked up by its PixelSpaceID; a UI element gives its DataContext; anything
        /// else gives null.
        /// </summary>
        BindableDrawingPixelSpace getPixelSpace(object param)
            {
            if(param is BindableDrawingPixelSpace)
                return param as BindableDrawingPixelSpace;

            // For a keyframe, the program drawing data is searched first and the preview data
            // second, so an ID found in both resolves to the program pixel space.
            if(param is BindableDrawingKeyFrame)
                {
                var keyFrame = param as BindableDrawingKeyFrame;
                var pixlSpaceID = keyFrame.PixelSpaceID;
                var pixlSpace = viewModel.ProgramDrawingData.PixelSpaces.FirstOrDefault(ps => ps.ID == pixlSpaceID);

                if(pixlSpace != null)
                    return pixlSpace;

                // If the ID is in neither collection, the result is null.
                pixlSpace = viewModel.PreviewDrawingData.PixelSpaces.FirstOrDefault(ps => ps.ID == pixlSpaceID);

                return pixlSpace;
                }

            // The DataContext is cast with as, so an element bound to something other than a pixel
            // space yields null.
            if(param is FrameworkElement)
                return (param as FrameworkElement).DataContext as BindableDrawingPixelSpace;

            return null; // not identifiable
            }

        // Returns the MixEffect linked to a pixel space's background layer,  and which bus it belongs to
        (DrawingMixEffect MixEffect, MixEffectBus Bus, bool IsFrozen) getBackgroundMixEffect(object param)
            {
            // Accepts either a pixel space or a UI element whose DataContext is one. Any other
            // parameter falls through to the empty result at the end.
            BindableDrawingPixelSpace pixlSpace = param as BindableDrawingPixelSpace ?? (param as FrameworkElement)?.DataContext as BindableDrawingPixelSpace;
            var drawingData = viewModel.LastDrawingData;

            if(pixlSpace != null && drawingData?.MixEffects != null)
                {
                // try to get it from program space (Live Update mode)
                var id = (drawingData.GetProgramPixelSpace(pixlSpace.ID) as Common.PixelSpace)?.ID ?? pixlSpace.ID;
                // The pixel space ID is first mapped to its program pixel space when one exists,
                // and otherwise used as it is. The first background-type mix effect whose
                // background pixel space matches that ID is used.
                var mix = drawingData.MixEffects.Values.FirstOrDefault(m => m.Type == MixEffectType.Background && m.BackgroundPixelSpaceId == id);

                if(mix != null)
                    {
                    // Program pixel spaces use the top side of the mix effect; every other bus
                    // uses the bottom side.
                    var bus = pixlSpace.Bus == MixerBus.Program ? MixEffectBus.Top : MixEffectBus.Bottom;

                    // check frozen state
                    if((bus == MixEffectBus.Top && mix.TopSupportsFreeze) || (bus == MixEffectBus.Bottom && mix.BottomSupportsFreeze))
                        {
                        // The frozen flag is read only from the side that supports freezing. A
                        // side without freeze support reports false.
                        var isFrozen = bus == MixEffectBus.Top ? mix.TopIsFrozen : mix.BottomIsFrozen;
                        return (mix, bus, isFrozen);
                        }
                    else
                        return (mix, bus, false);
                    }
                }

            // With no match the result is a null mix effect on the bottom side, not frozen.
            // Callers check only MixEffect to decide whether to act.
            return (null, MixEffectBus.Bottom, false);
            }

        /// <summary>
        /// Picks a bus from the parameter: a MixerBus value is used as it is, a parameter that
        /// resolves to a pixel space gives that space's bus, and anything else, including null,
        /// gives the view model's last selected bus.
        /// </summary>
        MixerBus getMixerBus(object param)
            {
            // ProcessKey passes the active bus boxed as the parameter, which this branch unwraps.
            if(param is MixerBus)
                return (MixerBus)param;

            var pixlSpace = getPixelSpace(param);

            if(pixlSpace != null)
                return pixlSpace.Bus;

            // Example: getMixerBus(null) skips both branches, because null is not a MixerBus and
            // getPixelSpace(null) returns null, so it returns LastSelectedBus.
            return viewModel.LastSelectedBus;
            }

        #endregion

        #region Commands

        /// <summary>
        /// Each command property creates its RelayCommand on first read and caches it in a field,
        /// so bindings and ProcessKey share one instance. This one runs the background mix effect
        /// of the pixel space over the view model's duration.
        /// </summary>
        public RelayCommand TransitionBackground
            {
            get
                {
                if (transitionBackground == null)
                    transitionBackground = new RelayCommand("Mix Background", (param) =>
                    {
                        // Both the action and the can-execute check resolve the mix effect again
                        // on each call, so they follow the current drawing data.
                        var mixEffect = getBackgroundMixEffect(param).MixEffect;
                        if (mixEffect != null)
                            smc.TransitionMixEffect(smc.CurrentAccessType, viewModel.Duration, mixEffect.ID);
                    },
                    (param) =>
                    {
                        // The command is enabled only while the parameter resolves to a pixel
                        // space that has a background mix effect.
                        var mixEffect = getBackgroundMixEffect(param).MixEffect;
                        return mixEffect != null;
                    });

                return transitionBackground;
                }
            }
        /// <summary>
        /// Clears every layer on the resolved bus over the current duration. It uses only the bus
        /// and does not read the layer selection.
        /// </summary>
        public RelayCommand RemoveAllLayers
            {
            get
                {
                // The bus comes from the parameter, or from the last selected bus when the
                // parameter does not identify one.
                if(removeAllLayers == null)
                    removeAllLayers = new RelayCommand("Remove All Layers", (param) => smc.ClearAllLayers(smc.CurrentAccessType, getMixerBus(param), viewModel.Duration));

                return removeAllLayers;
                }
            }

        /// <summary>
        /// Clears the next background buffer by loading fully transparent black, which
        /// loadColorBackground also uses to choose the removing message.
        /// </summary>
        public RelayCommand NextPixelSpaceBackgroundNone
            {
            get
                {
                if (nextPixelSpaceBackgroundNone == null)
                    nextPixelSpaceBackgroundNone = new RelayCommand("No Background", (param) =>
                        {
                            var pixlSpace = getPixelSpace(param);

                            // Parameters that do not resolve to a pixel space are ignored without
                            // any message.
                            if (pixlSpace != null)
                                loadColorBackground(BackgroundImageBuffer.Next, pixlSpace.ID, Color.FromArgb(0, 0, 0, 0));
                        });

                return nextPixelSpaceBackgroundNone;
                }
            }
        /// <summary>
        /// Lets the user pick a color for the next background buffer of the resolved pixel space.
        /// </summary>
        public RelayCommand NextPixelSpaceBackgroundColorBrowse
            {
            get
                {
                if(nextPixelSpaceBackgroundColorBrowse == null)
                    nextPixelSpaceBackgroundColorBrowse = new RelayCommand("Browse Color...",
                        (param) =>
                            {
                            var pixlSpace = getPixelSpace(param);

                            if(pixlSpace != null)
                                {
                                // The dialog result is checked for null before the cast; on null
                                // nothing is loaded.
                                var color = WpfControls.Dialogs.ColorDialog.BrowseColor(default(Color));
                                if (color != null)
                                    loadColorBackground(BackgroundImageBuffer.Next, pixlSpace.ID, (Color)color);
                                }
                            });

                return nextPixelSpaceBackgroundColorBrowse;
                }
            }
        /// <summary>
        /// Lets the user pick an image file for the next background buffer. The folder of the
        /// chosen file is remembered in user settings for the next browse.
        /// </summary>
        public RelayCommand NextPixelSpaceBackgroundFileBrowse
            {
            get
                {
                if(nextPixelSpaceBackgroundFileBrowse == null)
                    nextPixelSpaceBackgroundFileBrowse = new RelayCommand("Browse File...",
                        (param) =>
                            {
                            var pixlSpace = getPixelSpace(param);

                            if(pixlSpace != null)
                                {
                                try
                                    {
                                    var dlg = new Microsoft.Win32.OpenFileDialog();
                                    dlg.Filter = FilterStringBuilder.GetFilterString(KnownFilterType.ImageFiles);
                                    // The dialog opens in the folder remembered from the last
                                    // still selection.
                                    dlg.InitialDirectory = GlobalSettings.User.LastSelectedStillDirectory;

                                    if(dlg.ShowDialog() == true)
                                        {
                                        // The folder is saved before loading starts, so it is
                                        // remembered even if the load then fails.
                                        GlobalSettings.User.LastSelectedStillDirectory = Path.GetDirectoryName(dlg.FileName);
                                        loadFileBackground(BackgroundImageBuffer.Next, pixlSpace.ID, dlg.FileName);
                                        }
                                    }
                                catch(Exception ex)
                                    {
                                    // Exceptions from the dialog or from starting the load are
                                    // logged as warnings and not rethrown.
                                    TraceQueue.Warn(this, "Exception setting background file browse: " + ex.Message);
                                    }
                                }
                            });

                return nextPixelSpaceBackgroundFileBrowse;
                }
            }
        /// <summary>
        /// Loads a named file into the next buffer. The parameter must be a
        /// SetBackgroundCommandParameter; anything else is ignored.
        /// </summary>
        public RelayCommand NextPixelSpaceBackgroundLoad
            {
            get
                {
                if(nextPixelSpaceBackgroundLoad == null)
                    nextPixelSpaceBackgroundLoad = new RelayCommand(string.Empty,
                        (param) =>
                            {
                            // The file name may be relative, in which case loadFileBackground
                            // resolves it against the client's image folder.
                            var cp = param as SetBackgroundCommandParameter;

                            if(cp != null)
                                loadFileBackground(BackgroundImageBuffer.Next, cp.PixelSpaceID, cp.FileName);
                            });

                return nextPixelSpaceBackgroundLoad;
                }
            }

        /// <summary>
        /// Flips the freeze state of the background mix effect on the side matching the pixel
        /// space's bus.
        /// </summary>
        public RelayCommand ToggleBackgroundFreeze
            {
            get
                {
                if (toggleBackgroundFreeze == null)
                    toggleBackgroundFreeze = new RelayCommand("Toggle Background Freeze", (param) =>
                    {
                        var info = getBackgroundMixEffect(param);
                        var mixEffect = info.MixEffect;
                        var bus = info.Bus;
                        var isFrozen = info.IsFrozen;
                        // A side without freeze support reports not frozen, so this call asks to
                        // freeze it.
                        if (mixEffect != null)
                            smc.SetMixEffectFreeze(smc.CurrentAccessType, bus, !isFrozen, mixEffect.ID);
                    },
                    (param) =>
                    {
                        // The can-execute check only needs a mix effect to exist; the bus and
                        // frozen values read here play no part in the result.
                        var info = getBackgroundMixEffect(param);
                        var mixEffect = info.MixEffect;
                        var bus = info.Bus;
                        var isFrozen = info.IsFrozen;
                        return mixEffect != null;
                    });

                return toggleBackgroundFreeze;
                }
            }

        /// <summary>
        /// Same as the next-buffer version, but clears the current background buffer with
        /// transparent black.
        /// </summary>
        public RelayCommand CurrentPixelSpaceBackgroundNone
            {
            get
                {
                if(currentPixelSpaceBackgroundNone == null)
                    currentPixelSpaceBackgroundNone = new RelayCommand("No Background", (param) =>
                        {
                        var pixlSpace = getPixelSpace(param);

                        if(pixlSpace != null)
                            loadColorBackground(BackgroundImageBuffer.Current, pixlSpace.ID, Color.FromArgb(0, 0, 0, 0));
                        });

                return currentPixelSpaceBackgroundNone;
                }
            }
        /// <summary>
        /// Picks a color for the current background buffer; a null dialog result loads nothing.
        /// </summary>
        public RelayCommand CurrentPixelSpaceBackgroundColorBrowse
            {
            get
                {
                if(currentPixelSpaceBackgroundColorBrowse == null)
                    currentPixelSpaceBackgroundColorBrowse = new RelayCommand("Browse Color...",
                        (param) =>
                            {
                            var pixlSpace = getPixelSpace(param);

                            if(pixlSpace != null)
                                {
                                var color = WpfControls.Dialogs.ColorDialog.BrowseColor(default(Color));
                                if (color != null)
                                    loadColorBackground(BackgroundImageBuffer.Current, pixlSpace.ID, (Color)color);
                                }
                            });

                return currentPixelSpaceBackgroundColorBrowse;
                }
            }
        /// <summary>
        /// Picks an image file for the current background buffer and remembers its folder, with the
        /// same error logging as the next-buffer browse.
        /// </summary>
        public RelayCommand CurrentPixelSpaceBackgroundFileBrowse
            {
            get
                {
                if(currentPixelSpaceBackgroundFileBrowse == null)
                    currentPixelSpaceBackgroundFileBrowse = new RelayCommand("Browse File...",
                        (param) =>
                            {
                            var pixlSpace = getPixelSpace(param);

                            if(pixlSpace != null)
                                {
                                try
                                    {
                                    var dlg = new Microsoft.Win32.OpenFileDialog();
                                    dlg.Filter = FilterStringBuilder.GetFilterString(KnownFilterType.ImageFiles);
                                    dlg.InitialDirectory = GlobalSettings.User.LastSelectedStillDirectory;

                                    if(dlg.ShowDialog() == true)
                                        {
                                        GlobalSettings.User.LastSelectedStillDirectory = Path.GetDirectoryName(dlg.FileName);
                                        loadFileBackground(BackgroundImageBuffer.Current, pixlSpace.ID, dlg.FileName);
                                        }
                                    }
                                catch(Exception ex)
                                    {
                                    TraceQueue.Warn(this, "Exception setting background file browse: " + ex.Message);
                                    }
                                }
                            });

                return currentPixelSpaceBackgroundFileBrowse;
                }
            }
        /// <summary>
        /// Loads a named file into the current buffer; only a SetBackgroundCommandParameter is
        /// acted on.
        /// </summary>
        public RelayCommand CurrentPixelSpaceBackgroundLoad
            {
            get
                {
                if(currentPixelSpaceBackgroundLoad == null)
                    currentPixelSpaceBackgroundLoad = new RelayCommand(string.Empty,
                        (param) =>
                            {
                            var cp = param as SetBackgroundCommandParameter;

                            if(cp != null)
                                loadFileBackground(BackgroundImageBuffer.Current, cp.PixelSpaceID, cp.FileName);
                            });

                return currentPixelSpaceBackgroundLoad;
                }
            }

        /// <summary>
        /// Sends a color as a background. The work runs in a BackgroundWorker while a busy dialog
        /// is shown, and the color is turned into a string and passed through the same client calls
        /// used for image files.
        /// </summary>
        protected void loadColorBackground(BackgroundImageBuffer buffer, int pixelSpaceID, Color color)
            {
            try
                {
                // The worker's lambda captures buffer and pixelSpaceID, so the ref rewrite in
                // LoadToPixelSpace changes the values used by the load call that follows.
                var worker = new BackgroundWorker();
                worker.DoWork += (sender, state) =>
                    {
                    // When no program pixel space can be found, the worker ends without loading
                    // anything and without a message.
                    if (!LoadToPixelSpace(ref buffer, ref pixelSpaceID))
                        return;

                    // The color is sent as its serialized string in place of a file name.
                    string colorString = Vista.Runtime.Serialization.TypeConverter.ToString(color);

                    // The buffer tested here may already have been swapped by LoadToPixelSpace, so
                    // a request for the current buffer can end up loading the next one.
                    if(buffer == BackgroundImageBuffer.Current)
                        this.smc.LoadBackgroundImage(smc.CurrentAccessType, pixelSpaceID, colorString);
                    else
                        this.smc.LoadNextBackgroundImage(smc.CurrentAccessType, pixelSpaceID, colorString);
                    };

                // Only transparent black, the value used by the None commands, shows the removing
                // message; any other color shows the setting-color message.
                BusyWindow.ShowDialog(null, worker, null,
                    color == Color.FromArgb(0, 0, 0, 0) ? "Removing Background, Please Wait..." : "Setting Background Color, Please Wait...");
                }
            catch(Exception ex)
                {
                TraceQueue.Warn(this, "Exception loading color to background: " + ex.Message);
                }
            }
        /// <summary>
        /// Loads an image file as a background inside a BackgroundWorker behind a busy dialog.
        /// Relative names are resolved and the file is placed on the server before it is loaded.
        /// </summary>
        protected void loadFileBackground(BackgroundImageBuffer buffer, int pixelSpaceID, string fileName)
            {
            // A null or empty name returns before any dialog is shown.
            if (string.IsNullOrEmpty(fileName))
                return;

            var worker = new BackgroundWorker();
            worker.DoWork += (sender, state) =>
                {
                try
                    {
                    // Example: a relative "logo.png" becomes Path.Combine(ImageFolder,
                    // "logo.png"); a rooted path is kept as it is.
                    if (!Path.IsPathRooted(fileName))
                        fileName = Path.Combine(smc.ImageFolder, fileName);

                    // The pixel space and buffer are resolved before the upload, so the file is
                    // not sent when there is no program pixel space to load it into.
                    if (!LoadToPixelSpace(ref buffer, ref pixelSpaceID))
                        return;

                    // fileName is passed by ref, so the load calls below use the value this call
                    // leaves in it.
                    smc.EnsureStillAtServer(ref fileName); // client doesn't have access to the file system on the server, upload it to the server.

                    // Loading uses the buffer as it stands after any swap made by
                    // LoadToPixelSpace.
                    if(buffer == BackgroundImageBuffer.Current)
                        this.smc.LoadBackgroundImage(smc.CurrentAccessType, pixelSpaceID, fileName);
                    else
                        this.smc.LoadNextBackgroundImage(smc.CurrentAccessType, pixelSpaceID, fileName);
                    }
                catch(Exception ex)
                    {
                    TraceQueue.Warn(this, "Exception loading background image: " + ex.Message);
                    }
                };
            // Unlike loadColorBackground, errors are caught inside the worker, and this call
            // itself has no try block around it.
            BusyWindow.ShowDialog(null, worker, null, "Processing File, Please Wait...");
            }
        /// <summary>
        /// Resolves a target to a program pixel space, rewriting both arguments when a mapping is
        /// needed. It returns true when there is a program pixel space to load into, and false when
        /// there is no drawing data, the ID is unknown, or no program pixel space maps to it.
        /// </summary>
        private bool LoadToPixelSpace(ref BackgroundImageBuffer buffer, ref int pixelSpaceID)
            {
            var drawingData = smc.DrawingData;

            if (drawingData != null)
                {
                // The lookup uses the client's drawing data, not the view model's copies used by
                // getPixelSpace.
                var pixlSpace = drawingData.GetPixelSpace(pixelSpaceID);

                // A pixel space that is already the program space is used as it is, without
                // changing the buffer.
                if (pixlSpace != null)
                    {
                    // Is this the output pixel space?, If not try to map to it.
                    if (pixlSpace.IsProgram)
                        return true;

                    // Non-program pixel spaces are mapped to their program counterpart.
                    pixlSpace = drawingData.GetProgramPixelSpace(pixlSpace.ID);

                    if (pixlSpace != null)
                        {
                        // Example: Current buffer on pixel space 5 mapped to program pixel space 2
                        // gives pixelSpaceID 2 with the Next buffer, and Next maps to Current the
                        // same way.
                        pixelSpaceID = pixlSpace.ID;
                        buffer = buffer == BackgroundImageBuffer.Current ? BackgroundImageBuffer.Next : BackgroundImageBuffer.Current;
                        return true;
                        }
                    }
                }


            // Every case that finds no program pixel space ends here, so the callers skip loading.
            return false;
            }

        /// <summary>
        /// Replaces the selection with every layer on the resolved bus that is both unlocked and
        /// visible.
        /// </summary>
        public RelayCommand SelectAllLayers
            {
            get
                {
                if(selectAllLayers == null)
                    selectAllLayers = new RelayCommand("Select All Layers",
                        (param) =>
                            {
                            var bus = getMixerBus(param);
                            // The Program bus reads the program drawing data; any other bus reads
                            // the preview data.
                            var drawingData = bus == MixerBus.Program ? viewModel.ProgramDrawingData : viewModel.PreviewDrawingData;
                            // Locked or hidden keyframes are left out, so select all can yield
                            // fewer layers than exist, or none at all.
                            var selectedLayers = drawingData.DrawingKeyFrames.Where(dkf => !dkf.IsLocked && dkf.IsVisible).Select<BindableDrawingKeyFrame, int>(dkf => dkf.LayerID);
                            // The selection is sent with a null sender, as the Ctrl+D deselect
                            // path also does.
                            this.viewModel.OnPropertyInfoClicked(null, new LayerSelectionInfo(selectedLayers) { Bus = bus });
                            });

                return selectAllLayers;
                }
            }
        /// <summary>
        /// Aligns the selected layers. The parameter must be an AlignmentEffect value, and the grid
        /// settings come from user settings.
        /// </summary>
        public RelayCommand LayerAlignmentFunction
            {
            get
                {
                if(layerAlignmentFunction == null)
                    layerAlignmentFunction = new RelayCommand("Layer Alignment", (param) =>
                        {
                        // The undo step is recorded before alignment is sent, as with the other
                        // editing commands.
                        viewModel.AddUndoStep();

                        // The bus here is always the last selected bus and ignores the command
                        // parameter.
                        this.smc.ApplyLayerAlignment(smc.CurrentAccessType, new LayerAlignmentOptions()
                            {
                                AutoLinkSlaveLayers = GlobalSettings.User.AutoLinkSlaveLayers,
                                AlignEffect = (AlignmentEffect)param,
                                LayerIDs = this.selectedLayers,
                                Duration = this.viewModel.Duration,
                                HResizeSetting = GlobalSettings.User.GridAlignOptions.HResizeSetting,
                                VResizeSetting = GlobalSettings.User.GridAlignOptions.VResizeSetting,
                                ArraySize = GlobalSettings.User.GridAlignOptions.ArraySize,
                                UpdateElements = true,
                                Bus = this.viewModel.LastSelectedBus
                                });
                        });

                return layerAlignmentFunction;
                }
            }

        /// <summary>
        /// Shows a new layer live on the bus, layer and pixel space given in an
        /// AddLayerCommandParameter; other parameters are ignored and record no undo step.
        /// </summary>
        public RelayCommand AddLayer
            {
            get
                {
                if(addLayer == null)
                    addLayer = new RelayCommand("Add Layer", (param) =>
                        {
                        var addLayerInfo = param as AddLayerCommandParameter;

                        if(addLayerInfo != null)
                            {
                            viewModel.AddUndoStep();

                            KeyFrame keyFrame = null;

                            // A provider's default keyframe is used first.
                            if(addLayerInfo.KeyFrameProvider != null)
                                keyFrame = addLayerInfo.KeyFrameProvider.GetDefaultKeyframe();

                            // With no provider, or a provider that returns null, a plain keyframe
                            // sized by the user's default horizontal size is used.
                            if(keyFrame == null)
                                keyFrame = new KeyFrame() { HSize = GlobalSettings.User.KeyFrameDefaultHSize };

                            // The layer ID comes from the parameter, not from the selection.
                            smc.LiveShowLayer(smc.CurrentAccessType, addLayerInfo.Bus, addLayerInfo.LayerID, addLayerInfo.PixelSpaceID, keyFrame);
                            }
                        });

                return addLayer;
                }
            }

        /// <summary>
        /// Takes the selected layers off the resolved bus over the current duration, after
        /// recording an undo step.
        /// </summary>
        public RelayCommand RemoveSelectedLayers
            {
            get
                {
                if(removeSelectedLayers == null)
                    removeSelectedLayers = new RelayCommand("Remove Selected (R)", (param) =>
                        {
                        viewModel.AddUndoStep();
                        this.smc.LiveOff(smc.CurrentAccessType, this.getMixerBus(param), this.viewModel.Duration, this.selectedLayers);
                        });

                return removeSelectedLayers;
                }
            }

        /// <summary>
        /// Runs a mix transition on the selected layers over the current duration, after recording
        /// an undo step.
        /// </summary>
        public RelayCommand TransitionSelectedLayers
            {
            get
                {
                if(transitionSelectedLayers == null)
                    transitionSelectedLayers = new RelayCommand("Transition (T)", (param) =>
                        {
                        viewModel.AddUndoStep();
                        this.smc.LiveTrans(smc.CurrentAccessType, MixerTransType.Mix, this.getMixerBus(param), this.viewModel.Duration, this.selectedLayers);
                        });

                return transitionSelectedLayers;
                }
            }

        /// <summary>
        /// Moves the selected layers to the pixel space whose ID is the integer parameter.
        /// </summary>
        public RelayCommand MoveSelectedLayersToPixelSpace
            {
            get
                {
                if(moveSelectedLayersToPixelSpace == null)
                    moveSelectedLayersToPixelSpace = new RelayCommand(string.Empty,
                        (param) =>
                        {
                        // Any parameter that is not an int is ignored and records no undo step.
                        if(param is int)
                            {
                            viewModel.AddUndoStep();
                            // getMixerBus(null) always gives the last selected bus, since a null
                            // parameter matches neither earlier branch.
                            smc.MoveLayersToPixelSpace(smc.CurrentAccessType, getMixerBus(null), this.selectedLayers, (int)param);
                            }
                        });

                return moveSelectedLayersToPixelSpace;
                }
            }

        /// <summary>
        /// Clears the treatment on the selected layers of the resolved bus after recording an undo
        /// step.
        /// </summary>
        public RelayCommand ClearTreatment
            {
            get
                {
                if(clearTreatment == null)
                    clearTreatment = new RelayCommand("Clear Treatment", (param) =>
                        {
                        viewModel.AddUndoStep();
                        this.smc.ClearTreatmnet(smc.CurrentAccessType, this.getMixerBus(param), this.selectedLayers);
                        });

                return clearTreatment;
                }
            }
        /// <summary>
        /// Saves a keyframe's settings as a new treatment, named and configured through a dialog.
        /// Parameters that are not a keyframe are ignored.
        /// </summary>
        public RelayCommand AddTreatment
            {
            get
                {
                if(addTreatment == null)
                    addTreatment = new RelayCommand("Save As Treatment", (param) =>
                    {
                        var kf = param as BindableDrawingKeyFrame;

                        if (kf != null)
                            {
                            // The dialog is centered on its parent; nothing is saved unless it
                            // closes with OK.
                            var dlg = new NewTreatmentDialog();
                            dlg.StartPosition = FormStartPosition.CenterParent;
                            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                // The treatment is built from the keyframe's source object.
                                var treatment = new Treatment(kf.KeyFrame.SourceObject);
                                // The ID is set before the dialog applies its values, and the ID
                                // passed to the client is read after that.
                                treatment.ID = -1;
                                dlg.ApplyToTreatment(treatment);
                                smc.AddTreatment(smc.CurrentAccessType, treatment.ID, treatment);
                                }
                            }
                        });

                return addTreatment;
                }
            }

        /// <summary>
        /// Applies the treatment whose register number is the integer parameter to the selected
        /// layers on the last selected bus.
        /// </summary>
        public RelayCommand ApplyTreatment
            {
            get
                {
                if(applyTreatment == null)
                    applyTreatment = new RelayCommand(string.Empty,
                        (param) =>
                        {
                        // A non-integer parameter is ignored and records no undo step.
                        if(param is int)
                            {
                            viewModel.AddUndoStep();
                            // getMixerBus(null) resolves to the last selected bus, and the
                            // selection is passed as an array.
                            smc.ApplyRegister(smc.CurrentAccessType, RegTypes.Treat, (int)param, getMixerBus(null), true, this.selectedLayers.ToArray());
                            }
                        });

                return applyTreatment;
                }
            }

        /// <summary>
        /// Colocates the selected layers on the resolved bus after recording an undo step.
        /// </summary>
        public RelayCommand ColocateSelectedLayers
            {
            get
                {
                if(colocateSelectedLayers == null)
                    colocateSelectedLayers = new RelayCommand("Colocate (C)", (param) =>
                        {
                        viewModel.AddUndoStep();
                        FenvoRix.MixerBus bus = getMixerBus(param);
                        this.smc.Colocate(smc.CurrentAccessType, bus, true, this.selectedLayers);
                        });

                return colocateSelectedLayers;
                }
            }

        /// <summary>
        /// Copies a keyframe to the clipboard under the "KeyFrame" format. An explicit keyframe
        /// parameter wins; otherwise the last selected layer's keyframe is copied.
        /// </summary>
        public RelayCommand CopyLayerKeyFrame
            {
            get
                {
                if(copyLayerKeyFrame == null)
                    copyLayerKeyFrame = new RelayCommand("Copy KeyFrame (Ctrl+C)", (param) =>
                        {
                        // A keyframe parameter with a null KeyFrame copies nothing and does not
                        // fall back to the selection.
                        var kf = param as BindableDrawingKeyFrame;

                        if(kf != null)
                            {
                            // A new KeyFrame is built from the source object, so the clipboard
                            // does not hold the bound object.
                            if(kf.KeyFrame != null)
                                System.Windows.Clipboard.SetData("KeyFrame", new KeyFrame(kf.KeyFrame.SourceObject));
                            }
                        else if((selectedLayers != null) && (selectedLayers.Count > 0))
                            {
                            // copy the last keyframe from selection
                            var layerId = this.selectedLayers.Last();
                            // The last entry in selection order is read from the last selected
                            // bus; if that layer has no keyframe, nothing is copied.
                            var keyFrame = this.viewModel.GetKeyFrameFromLayer(viewModel.LastSelectedBus, layerId);

                            if(keyFrame != null)
                                System.Windows.Clipboard.SetData("KeyFrame", new KeyFrame(keyFrame));
                            }
                        });

                return copyLayerKeyFrame;
                }
            }

        /// <summary>
        /// Pastes the clipboard keyframe either onto one keyframe's layer, when a keyframe is the
        /// parameter, or onto every selected layer on the last selected bus.
        /// </summary>
        public RelayCommand PasteLayerKeyFrame
            {
            get
                {
                if(pasteLayerKeyFrame == null)
                    pasteLayerKeyFrame = new RelayCommand("Paste KeyFrame (Ctrl+V)", (param) =>
                        {
                        KeyFrame keyFrame;

                        // Both the format check and a successful cast are required; anything else
                        // on the clipboard under that name does nothing.
                        if(System.Windows.Clipboard.ContainsData("KeyFrame") && ((keyFrame = System.Windows.Clipboard.GetData("KeyFrame") as KeyFrame) != null))
                            {
                            var dkf = param as BindableDrawingKeyFrame;

                            // The single-layer path uses the bus resolved from the keyframe's
                            // pixel space.
                            if(dkf != null)
                                {
                                viewModel.AddUndoStep();
                                FenvoRix.MixerBus bus = getMixerBus(param);
                                // The single-layer path sends a new copy of the pasted keyframe.
                                this.smc.ApplyKeyFrame(smc.CurrentAccessType, bus, dkf.LayerID, new KeyFrame(keyFrame), true);
                                }
                            else
                                {
                                // With no keyframe parameter and an empty selection, nothing is
                                // applied and no undo step is recorded.
                                if((selectedLayers != null) && (selectedLayers.Count > 0))
                                    {
                                    viewModel.AddUndoStep();

                                    // One undo step covers the whole loop, and every layer
                                    // receives the same keyframe object taken from the clipboard.
                                    foreach(var layerId in this.selectedLayers)
                                        this.smc.ApplyKeyFrame(smc.CurrentAccessType, viewModel.LastSelectedBus, layerId, keyFrame, true);
                                    }
                                }
                            }
                        },
                        (param) =>
                        {
                        // The command is enabled whenever the clipboard holds data in the
                        // "KeyFrame" format, without checking that it can be read back.
                        return System.Windows.Clipboard.ContainsData("KeyFrame");
                        });

                return pasteLayerKeyFrame;
                }
            }

        /// <summary>
        /// Toggles freeze on the selected layers of the resolved bus, and records no undo step.
        /// </summary>
        public RelayCommand FreezeSelectedLayers
            {
            get
                {
                if(freezeLayer == null)
                    freezeLayer = new RelayCommand("Toggle Freeze (F)", (param) =>
                        {
                        FenvoRix.MixerBus bus = this.getMixerBus(param);
                        this.smc.LayerFreezeToggle(smc.CurrentAccessType, bus, this.selectedLayers);
                        },
                        (param) =>
                        {
                        // The command is enabled only when the master frame model reports the
                        // Freeze capability; a missing client, missing drawing data or missing
                        // model gives false.
                        var frameModel = smc?.DrawingData?.GetMasterFrameModelInfo();
                        return frameModel?.HasCapability(ModelCapability.Freeze) == true;
                        });

                return freezeLayer;
                }
            }

        /// <summary>
        /// Turns live update mode on or off, based on the state in the client's current drawing
        /// data.
        /// </summary>
        public RelayCommand ToggleLiveUpdateMode
            {
            get
                {
                if(toggleLiveUpdateMode == null)
                    toggleLiveUpdateMode = new RelayCommand(string.Empty, (param) => smc.SetLiveUpdateMode(smc.CurrentAccessType, !smc.DrawingData.LiveUpdatesEnabled));

                return toggleLiveUpdateMode;
                }
            }

        /// <summary>
        /// Asks the client to disconnect layers from scripts; the parameter is not used.
        /// </summary>
        public RelayCommand DisconnectLayersFromScripting
            {
            get
                {
                if(disconnectLayersFromScripting == null)
                    disconnectLayersFromScripting = new RelayCommand("Disconnect Layers", (param) =>
                        {
                        smc.DisconnectLayersFromScripts(smc.CurrentAccessType);
                        });

                return disconnectLayersFromScripting;
                }
            }
        #endregion

        #region Private Fields

        /// <summary>
        /// Set once in the constructor; selection, bus, duration and undo recording all come from
        /// it.
        /// </summary>
        SimulatorViewModel viewModel;
        /// <summary>
        /// Set by Startup and cleared by Shutdown. Commands and helpers read it each time they run,
        /// so they use whichever client is attached at that moment.
        /// </summary>
        Vista.SystemManager.Net.SystemMgrClient smc;

        /// <summary>
        /// Lazily created command instances, one for each command property, so repeated reads
        /// return the same object.
        /// </summary>
        RelayCommand transitionBackground;
        RelayCommand removeAllLayers;
        RelayCommand nextPixelSpaceBackgroundNone;
        RelayCommand nextPixelSpaceBackgroundColorBrowse;
        RelayCommand nextPixelSpaceBackgroundFileBrowse;
        RelayCommand nextPixelSpaceBackgroundLoad;
        RelayCommand toggleBackgroundFreeze;
        RelayCommand currentPixelSpaceBackgroundNone;
        RelayCommand currentPixelSpaceBackgroundColorBrowse;
        RelayCommand currentPixelSpaceBackgroundFileBrowse;
        RelayCommand currentPixelSpaceBackgroundLoad;
        RelayCommand selectAllLayers;
        RelayCommand layerAlignmentFunction;
        RelayCommand addLayer;
        RelayCommand removeSelectedLayers;
        RelayCommand transitionSelectedLayers;
        RelayCommand moveSelectedLayersToPixelSpace;
        RelayCommand clearTreatment;
        RelayCommand addTreatment;
        RelayCommand applyTreatment;
        RelayCommand colocateSelectedLayers;
        RelayCommand copyLayerKeyFrame;
        RelayCommand pasteLayerKeyFrame;
        RelayCommand freezeLayer;
        RelayCommand toggleLiveUpdateMode;
        RelayCommand disconnectLayersFromScripting;
        #endregion
        }
    }
