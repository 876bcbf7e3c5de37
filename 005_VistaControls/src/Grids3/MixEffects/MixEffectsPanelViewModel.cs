/*
 * View model for the mix effects panel. It keeps MixEffects in step with the system manager's
 * drawing data and exposes lazily built commands that send rename, type, cut, transition, content
 * and freeze requests through the client. The client is set by Startup and cleared by Shutdown,
 * and each command's can-execute returns false while it is null. Cut and transition act on every
 * item whose IsSelected flag is set. The parameterless constructor fills eight placeholder items
 * for the designer, and the first drawing update whose data lacks their IDs removes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.Generic;
using Vista.SystemManager.Net;
using WpfControls;
using Vista.SystemManager.Net.Bindable;
using WpfControls.Commands;
using Vista.SystemManager;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Vista.Controls.Grids3.MixEffects
{
    public class MixEffectsPanelViewModel : INotifyPropertyChanged, IControl, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyInfoHandler PropertyInfoClicked;
        protected void OnPropertyInfoClicked(InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        private ObservableCollection<MixEffectItemViewModel> mixEffects = new ObservableCollection<MixEffectItemViewModel>();
        public ObservableCollection<MixEffectItemViewModel> MixEffects
        {
            get => mixEffects;
            set
            {
                if (mixEffects != value)
                {
                    mixEffects = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Passed as the duration of every Trans request, read at the time the command runs.
        /// </summary>
        private int duration = 60;
        public int Duration 
        { 
            get => duration;
            set
            {
                if (duration != value)
                {
                    duration = value;
                    OnPropertyChanged();
                }
            }
        }

        private RelayCommand renameCommand;
        public RelayCommand RenameCommand
        {
            get
            {
                // Built on first access and cached, so bindings always get the same command
                // instance.
                if (renameCommand == null)
                {
                    // The dialog is owned by the WPF main window through Win32 interop so it stays
                    // modal over it; a WinForms-only application has no WPF application object, so
                    // the dialog then gets no owner. Cancel sends nothing, and the local item is not
                    // renamed here.
                    renameCommand = new RelayCommand("Rename...", param =>
                    {
                        if (param is MixEffectItemViewModel mixEffect)
                        {
                            var win32parent = WinFormsInteropHelper.GetIWin32Window(System.Windows.Application.Current?.MainWindow);

                            var dlg = new DialogInput()
                            {
                                Text = "Mix Effect Name",
                                UserInput = mixEffect.Name
                            };
                            if (dlg.ShowDialog(win32parent) == DialogResult.OK)
                            {
                                smc?.SetMixEffectName(smc.CurrentAccessType, mixEffect.ID, dlg.UserInput);
                            }
                        }
                    }, param => smc != null);
                }

                return renameCommand;
            }
        }

        private RelayCommand toggleAuxMode;
        public RelayCommand ToggleAuxMode 
        {
            get
            {
                if (toggleAuxMode == null)
                {
                    toggleAuxMode = new RelayCommand("Toggle Aux Mode", param =>
                    {
                        if (param is MixEffectItemViewModel mixEffect)
                        {
                            // Only Primary switches to AuxBus; any other type, including AuxBus
                            // itself, is set to Primary.
                            MixEffectType targetType = MixEffectType.Primary;
                            if (mixEffect.Type == MixEffectType.Primary)
                                targetType = MixEffectType.AuxBus;

                            smc.SetMixEffectType(smc.CurrentAccessType, mixEffect.ID, targetType);
                        }
                    }, param => param is MixEffectItemViewModel && smc != null);
                }

                return toggleAuxMode;
            }
        }

        private RelayCommand cutCommand;
        public RelayCommand CutCommand
        {
            get
            {
                if (cutCommand == null)
                {
                    cutCommand = new RelayCommand("Cut", param =>
                    {
                        // All selected mix effects are cut in one request; an empty selection
                        // sends nothing.
                        var selected = GetSelectedMixEffectIDs();
                        if (selected.Length > 0)
                            smc?.CutMixEffect(smc.CurrentAccessType, selected);
                    }, param => CanTransition());
                }

                return cutCommand;
            }
        }

        private RelayCommand transCommand;
        public RelayCommand TransCommand
        {
            get
            {
                if (transCommand == null)
                {
                    transCommand = new RelayCommand("Trans", param =>
                    {
                        var selected = GetSelectedMixEffectIDs();
                        if (selected.Length > 0)
                            smc?.TransitionMixEffect(smc.CurrentAccessType, Duration, selected);
                    }, param => CanTransition());
                }

                return transCommand;
            }
        }

        private RelayCommand sourceSelectionCommand;
        public RelayCommand SourceSelectionCommand
        {
            get
            {
                if (sourceSelectionCommand == null)
                {
                    sourceSelectionCommand = new RelayCommand("Select Source", param =>
                    {
                        if (param is MixEffectContentSelectionParams contentSelectionParams)
                        {
                            // An info type with no matching case resolves to null, and then no
                            // content is applied.
                            var content = GetContentFromInfoObject(contentSelectionParams.Source);
                            if (content != null)
                            {
                                smc?.ApplyContentToMixEffect(smc.CurrentAccessType, contentSelectionParams.MixEffectId, contentSelectionParams.Bus, content);
                            }
                        }
                    }, param =>
                    {
                        return param is MixEffectContentSelectionParams && smc != null;
                    });
                }

                return sourceSelectionCommand;
            }
        }

        private RelayCommand toggleFreezeTopCommand;
        public RelayCommand ToggleFreezeTopCommand
        {
            get
            {
                if (toggleFreezeTopCommand == null)
                {
                    // The top and bottom freeze commands share the same helpers and differ only in
                    // the bus they pass.
                    toggleFreezeTopCommand = new RelayCommand("Toggle Freeze (Top)", 
                        param => ToggleMixEffectFreeze(param as MixEffectItemViewModel, MixEffectBus.Top),
                        param => CanToggleMixEffectFreeze(param as MixEffectItemViewModel, MixEffectBus.Top));
                }

                return toggleFreezeTopCommand;
            }
        }

        private RelayCommand toggleFreezeBottomCommand;
        public RelayCommand ToggleFreezeBottomCommand
        {
            get
            {
                if (toggleFreezeBottomCommand == null)
                {
                    toggleFreezeBottomCommand = new RelayCommand("Toggle Freeze (Bottom)",
                        param => ToggleMixEffectFreeze(param as MixEffectItemViewModel, MixEffectBus.Bottom),
                        param => CanToggleMixEffectFreeze(param as MixEffectItemViewModel, MixEffectBus.Bottom));
                }

                return toggleFreezeBottomCommand;
            }
        }

        private void ToggleMixEffectFreeze(MixEffectItemViewModel item, MixEffectBus bus)
        {
            if (item != null && smc != null)
                smc.ToggleMixEffectFreeze(smc.CurrentAccessType, bus, new int[] { item.ID });
        }

        private bool CanToggleMixEffectFreeze(MixEffectItemViewModel item, MixEffectBus bus)
        {
            if (item == null || smc == null)
                return false;

            // Enabling follows the item's per-bus freeze capability as copied from drawing data.
            if (bus == MixEffectBus.Top)
                return item.TopSupportsFreeze;
            else
                return item.BottomSupportsFreeze;
        }

        private bool CanTransition()
        {
            if (smc == null)
                return false;

            // The selection is recomputed on each query, so Cut and Trans enable as soon as any
            // item is selected.
            return GetSelectedMixEffectIDs().Any();
        }

        private int[] GetSelectedMixEffectIDs()
        {
            // IDs come out in collection order, which is the order the items were first added.
            return this.MixEffects
                    .Where(me => me.IsSelected)
                    .Select(me => me.ID)
                    .ToArray();

        }

        private IVideoContent GetContentFromInfoObject(InfoBase info)
        {
            IVideoContent retVal = null;
            // Sources are looked up by name, stills are built locally from their name, and mix
            // effects and background content are fetched by ID.
            if (info is SourceInfo)
            {
                retVal = smc.GetSource(smc.CurrentAccessType, info.Name);
            }
            else if (info is StillInfo stillInfo)
            {
                retVal = new Still(stillInfo.Name);
            }
            else if (info is MixEffectInfo mixEffectInfo)
            {
                retVal = smc.GetMixEffect(smc.CurrentAccessType, mixEffectInfo.ID);
            }
            else if (info is BackgroundContentInfo bkgdInfo)
            {
                retVal = smc.GetBackgroundContent(smc.CurrentAccessType, bkgdInfo.ID);
            }

            return retVal;
        }

        /// <summary>
        /// The placeholders get IDs 0 to 7 with matching names "0" to "7" and the same two
        /// contents.
        /// </summary>
        public MixEffectsPanelViewModel()
        {
            // dummy model for designer

            Func<int, MixEffectItemViewModel> createDummy = new Func<int, MixEffectItemViewModel>(id => new MixEffectItemViewModel()
            {
                ID = id,
                Name = $"{id}",
                BottomContentName = "GFX-A",
                BottomContentThumbnail = "GFX-A-Thumb.png",
                TopContentName = "GFX-B",
                TopContentThumbnail = "GFX-B-Thumb.png",
                TopContentOpacity = 1.0,
            });

            for (int i = 0; i < 8; i++)
            {
                MixEffects.Add(createDummy(i));
            }
        }

        private Vista.SystemManager.Net.SystemMgrClient smc;

        /// <summary>
        /// Until this is called, and again after Shutdown, the client is null; commands stay
        /// disabled and drawing updates are ignored.
        /// </summary>
        public void Startup(Vista.SystemManager.Net.SystemMgrClient smc)
        {
            this.smc = smc;
        }

        public void Shutdown()
        {
            smc = null;
        }

        /// <summary>
        /// Merges by ID: existing items are updated in place, new ones are appended, and items
        /// absent from the data are removed. With items 0 to 7 and data holding 1, 2 and 9, items 1
        /// and 2 are updated, 9 is added at the end, and 0 and 3 to 7 are removed.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null || smc == null)
                return;

            foreach (var drawingMixEffect in data.MixEffects.Values)
            {
                var me = MixEffects.FirstOrDefault(m => m.ID == drawingMixEffect.ID);
                if (me != null)
                {
                    // Updating in place keeps each item's local IsSelected flag across updates.
                    me.CopyFrom(drawingMixEffect);
                }
                else
                {
                    me = new MixEffectItemViewModel();
                    me.CopyFrom(drawingMixEffect);
                    MixEffects.Add(me);
                }
            }

            // The data's keys are compared with item IDs to find items that no longer exist.
            var idsInData = data.MixEffects.Keys.ToHashSet();

            // removing from Panel if not in data
            var deleteList = MixEffects.Where(m => !idsInData.Contains(m.ID)).ToList();
            foreach (var dl in deleteList)
            {
                MixEffects.Remove(dl);
            }
        }
    }
}
