/*
 * Decides whether a dragged info object may be dropped on a target info object, and carries out
 * the drop through the SystemMgrClient. DragOver and DragDrop both lead into runDropCombination:
 * first with testOnly true, to choose the cursor effect, and then with testOnly false, to apply
 * the change. Every rule in that method therefore governs both the hover feedback and the real
 * drop. The dragged object is found in the drag data through the static list of draggable types,
 * and the runtime type of the drop target picks the set of rules that applies. Layer choice for
 * sources, stills and mix effects goes through GetAvailableLayers, which walks the key frames in
 * the drawing data and filters them by lock state, frame group, visibility, stereo pairing and
 * router patching.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using FenvoRix;
using Vista.Extensions;
using Vista.Diagnostics;
using FenvoRix;
using Vista.Extensions;
using Vista.Net;
using Vista.Peripherals.Routers;
using Vista.Controls.Extensions;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.InfoObjects
{
    /// <summary>
    /// A static helper whose only fields are the two type lists filled in the static constructor;
    /// everything else is read from the client's drawing data on each call.
    /// </summary>
    public class InfoDragDrop
    {
        private static List<Type> supportedDropTypes;
        /// <summary>
        /// Begin checks the dragged object's exact runtime type against this list, and DragOver and
        /// DragDrop use it to pick the dragged object out of the drag data, so a type missing here
        /// can never be dragged.
        /// </summary>
        private static List<Type> supportedDragTypes;

        /// <summary>
        /// Runs once before the class is first used; no method here adds to or removes from the
        /// lists later, so every call sees the same two sets.
        /// </summary>
        static InfoDragDrop()
        {
            supportedDropTypes = new List<Type>();
            supportedDragTypes = new List<Type>();

            //These are the types we accept as drag items
            supportedDropTypes.Add(typeof(LayerSelectionInfo));
            supportedDropTypes.Add(typeof(SpyderOutputInfo));
            supportedDropTypes.Add(typeof(PixelSpaceInfo));
            supportedDropTypes.Add(typeof(ScriptElementBaseInfo));

            //These are the types that we are going to allow them to start dragging
            supportedDragTypes.Add(typeof(SpyderOutputInfo));
            supportedDragTypes.Add(typeof(LayerSelectionInfo));
            supportedDragTypes.Add(typeof(TreatmentInfo));
            supportedDragTypes.Add(typeof(SourceInfo));
            supportedDragTypes.Add(typeof(PixelSpaceInfo));
            supportedDragTypes.Add(typeof(StillInfo));
            supportedDragTypes.Add(typeof(PlayItemInfo));
            supportedDragTypes.Add(typeof(MixEffectInfo));
            supportedDragTypes.Add(typeof(BackgroundContentInfo));
        }

        /// <summary>
        /// WPF entry point: converts the event to its WinForms form, runs the shared check, and
        /// writes the result back into e.Effects so the WPF cursor updates. The cast between the
        /// two DragDropEffects enums works because both use the same values for None, Copy and
        /// Move.
        /// </summary>
        public static System.Windows.DragDropEffects DragOver(object sender, SystemMgrClient smc, System.Windows.DragEventArgs e, InfoBase dropInfo)
        {
            DragEventArgs args = e.Convert();
            // Assigning e.Effects here is what the WPF drag loop reads; returning the value alone
            // would not change the cursor.
            e.Effects = (System.Windows.DragDropEffects)DragOver(sender, smc, args, dropInfo);
            return e.Effects;
        }

        /// <summary>
        /// Hover check: returns None when there is no target, when no draggable object is found, or
        /// when runDropCombination in test mode refuses the pair. Otherwise Ctrl picks Copy and
        /// anything else picks Move; for example, a TreatmentInfo held over a LayerSelectionInfo
        /// with Ctrl down yields Copy.
        /// </summary>
        public static DragDropEffects DragOver(object sender, SystemMgrClient smc, DragEventArgs e, InfoBase dropInfo)
        {
            if (dropInfo == null)
                return DragDropEffects.None;

            // Finds which listed drag type the data carries; data holding none of them gives null
            // and so None.
            Type drag = DragDropHelper.GetFirstTypePresent(supportedDragTypes, e);
            if (drag == null)
                return DragDropEffects.None;

            //Get the drag and drop items
            InfoBase dragInfo = DragDropHelper.GetFirstObjectOfType(drag, e) as InfoBase;

            //If same type, and not the same control we let the client call drag|drop
            if (runDropCombination(sender, smc, dragInfo, dropInfo, true))
            {
                // Copy versus Move only changes the reported effect: runDropCombination takes no
                // effect argument and does the same work for either.
                List<System.Windows.Forms.Keys> ks = DragDropHelper.GetKeyStates(e);

                //Check for control modifier
                if (ks.Contains(System.Windows.Forms.Keys.Control))
                    return DragDropEffects.Copy;
                else
                    return DragDropEffects.Move;
            }
            else
                return DragDropEffects.None;
        }

        /// <summary>
        /// Effects a drag may offer when it starts: Copy and Move together for a listed type, None
        /// otherwise. The match is on the exact runtime type, so a subclass of a listed type is
        /// refused; info must be non-null because GetType is called on it.
        /// </summary>
        public static DragDropEffects Begin(SystemMgrClient smc, InfoBase info)
        {
            //Check we dont have a disallowed type of drag|drop
            if (supportedDragTypes.Contains(info.GetType()))
            {
                return DragDropEffects.Copy | DragDropEffects.Move;
            }
            else
                return DragDropEffects.None;
        }

        /// <summary>
        /// WPF wrapper for the drop; unlike the WPF DragOver it does not write anything back into
        /// e.Effects.
        /// </summary>
        public static bool DragDrop(object sender, SystemMgrClient smc, System.Windows.DragEventArgs e, InfoBase dropInfo)
        {
            DragEventArgs args = e.Convert();
            return DragDrop(sender, smc, args, dropInfo);
        }

        /// <summary>
        /// Re-runs the hover check first, so a drop goes ahead only when DragOver would have
        /// accepted it. It then finds the dragged object again and runs runDropCombination with
        /// testOnly false, returning that method's result.
        /// </summary>
        public static bool DragDrop(object sender, SystemMgrClient smc, DragEventArgs e, InfoBase dropInfo)
        {
            // A None effect means the pair failed the test-mode rules or the Ctrl logic was never
            // reached, so nothing is applied and false is returned.
            DragDropEffects dde = DragOver(sender, smc, e, dropInfo);
            if (dde == DragDropEffects.None)
            {
                return false;
            }

            Type drag = DragDropHelper.GetFirstTypePresent(supportedDragTypes, e);
            if (drag == null)
                return false;

            InfoBase dragInfo = DragDropHelper.GetFirstObjectOfType(drag, e) as InfoBase;

            //Actually run the drag/drop code
            return runDropCombination(sender, smc, dragInfo, dropInfo, false);

        }

        /// <summary>
        /// Holds every drag and drop pairing rule. It branches first on the drop target (a layer
        /// selection, an output, or any other target checked as a pixel space) and then on the
        /// dragged type. Accepting branches make their checks first and only call the client's
        /// apply, select, load or show methods when testOnly is false. Pairs with no matching
        /// branch fall through to false.
        /// </summary>
        private static bool runDropCombination(object sender, SystemMgrClient smc, InfoBase dragInfo, InfoBase dropInfo, bool testOnly)
        {
            if (smc == null || dragInfo == null || dropInfo == null)
                return false;

            // Every branch depends on drawing data for layers, pixel spaces and mix effects, so a
            // client without it refuses all drops.
            DrawingData dd = smc.DrawingData;
            if (dd == null)
                return false;


            // With the user setting on, frame groups are not enforced. The flag is passed to
            // isLayerAvailable, which inverts it back into an ignoreRenewalGroup argument.
            bool ensureSameFrameGroup = !GlobalSettings.User.IgnoreRenewalGroupForLayerAdd;

            // Some branches compare exact types with == (LayerSelectionInfo, SourceInfo,
            // TreatmentInfo, PlayItemInfo) while others use is or as, so subclasses are matched
            // only in the latter.
            Type dropType = dropInfo.GetType();
            Type dragType = dragInfo.GetType();

            if (dropType == typeof(LayerSelectionInfo))
            {
                LayerSelectionInfo lsInfo = (LayerSelectionInfo)dropInfo;
                // Index is the layer number passed to the client calls; LayerID is the value used
                // to fetch the key frame below.
                int layerId = lsInfo.Index;
                if (dragType == typeof(SourceInfo))
                {
                    SourceInfo sInfo = (SourceInfo)dragInfo;

                    // A direct-to-layer source is tied to one layer and may only be dropped on the
                    // layer whose number equals its RouterInput; for example, RouterInput 5
                    // accepts layer 5 and refuses every other layer.
                    if (sInfo.DirectToLayer)
                    {
                        if (layerId != sInfo.RouterInput)
                            return false;
                    }
                    else if (dd.SystemLayerMode == SystemLayerMode.NoRouter)
                    {

                        DrawingKeyFrame kf = dd.GetDrawingKeyFrame(lsInfo.Bus, lsInfo.LayerID);
                        if (!isLayerPatchedToRouter(smc, lsInfo.Bus, kf, sInfo.Name) ||
                            !smc.IsAddingSourceToPixelSpaceAllowed(smc.CurrentAccessType, lsInfo.Bus, kf.LayerID, sInfo.Name))
                            return false;
                    }

                    if (!testOnly)
                    {
                        smc.SelectSources(smc.CurrentAccessType, sInfo.Name, lsInfo.Bus, layerId, false, true);
                    }

                    return true;
                }
                else if (dragType == typeof(TreatmentInfo))
                {
                    if (!testOnly)
                    {
                        TreatmentInfo tInfo = (TreatmentInfo)dragInfo;
                        smc.ApplyTreatment(smc.CurrentAccessType, lsInfo.Bus, tInfo.ID, new int[] { layerId });
                    }
                    return true;
                }
                else if (dragInfo is StillInfo)
                {
                    if (!testOnly)
                    {
                        StillInfo stInfo = dragInfo as StillInfo;
                        smc.LoadStillOnLayer(smc.CurrentAccessType, lsInfo.Bus, layerId, stInfo.Thumbnail);
                    }
                    return true;
                }
                else if (dragInfo is MixEffectInfo)
                {
                    //can only select normal/FTB mix effects
                    MixEffectInfo meInfo = dragInfo as MixEffectInfo;
                    // Only Normal and FadeToBlack mix effects may go on a layer; any other type is
                    // refused in both test and real mode.
                    if (meInfo.Type != MixEffectType.Normal && meInfo.Type != MixEffectType.FadeToBlack)
                        return false;

                    if (!testOnly)
                    {
                        smc.SelectMixEffect(smc.CurrentAccessType, meInfo.ID, layerId, lsInfo.Bus);
                    }
                    return true;
                }
            }
            else //Output info dropped
            {
                // Any target that is not a layer selection is tried as an output first, then as a
                // pixel space.
                SpyderOutputInfo outInfo = dropInfo as SpyderOutputInfo;
                if (outInfo != null)
                {
                    int outputID = outInfo.Index;
                    if (dragInfo is PixelSpaceInfo)
                    {
                        PixelSpaceInfo psInfo = dragInfo as PixelSpaceInfo;
                        // Only a program-bus pixel space can be sent to an output.
                        if (psInfo.Bus != MixerBus.Program)
                            return false;

                        // The output must support OpMon or Scaled; the config below is then set
                        // through whichever of those interfaces it exposes.
                        if (!outInfo.HasCapability(OutputCapability.OpMon) &&
                            !outInfo.HasCapability(OutputCapability.Scaled))
                            return false;

                        // In test mode the pixel-space lookup and program search below are
                        // skipped, so hovering accepts without knowing whether a program pixel
                        // space resolves.
                        if (testOnly)
                            return true;

                        PixelSpace psInput = dd.GetPixelSpace(psInfo.ID);
                        if (psInput == null)
                            return false;

                        PixelSpace firstProgramPS =null;
                        PixelSpace prevPS = null;
                        //get the actual program pixel space. Intersects with will not work with 0,0 position of input source so need to check size as well
                        foreach( PixelSpace pixelSpace in dd.PixelSpaces.Values)
                        {
                            if (pixelSpace.IsProgram && pixelSpace.Rect.IntersectsWith(psInput.Rect))
                            {
                                firstProgramPS = pixelSpace;
                                prevPS = dd.GetPreviewPixelSpace( pixelSpace.ID);
                                break;
                            }
                        }

                        // With no overlapping program pixel space the dropped pixel space itself
                        // is used, so firstProgramPS is set on both paths.
                        if(firstProgramPS==null)
                        {
                            firstProgramPS = psInput;
                            prevPS = dd.GetPreviewPixelSpace(firstProgramPS.ID);
                        }

                        else prevPS = dd.GetPreviewPixelSpace(firstProgramPS.ID);
    

                        if (firstProgramPS == null)
                            return false;

                        OutputConfig oc = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, outInfo.ID) as OutputConfig;
                        // An output with zero active width or height gets the factory 1080p60
                        // format before it is configured.
                        if(oc.HActive==0 || oc.VActive==0)
                            oc.CopyFrom(smc.GetFactoryOutputFormats(smc.CurrentAccessType)?[FactoryOutputFormat.p1080_59  /*if current format is blank, auto set this one*/]);
                        
                        IOutputConfigOpMon opMon = oc;
                        if (opMon != null)
                        {
                     
                            // The monitor form takes both the program and the preview pixel space;
                            // the whole config is then sent back to the output.
                            opMon.SetAsOpMon(firstProgramPS, prevPS);
                            smc.ApplyOutputConfig(smc.CurrentAccessType, outInfo.ID, oc);
                            return true;
                        }

                        // The scaled form takes only the single program pixel space, wrapped as a
                        // sequence.
                        var outConfigScaled = oc as IOutputConfigScaled;
                        if (outConfigScaled != null)
                        {
                            //Set pixel space
                            outConfigScaled.SetAsScaled(firstProgramPS.ToEnumerable());
                            smc.ApplyOutputConfig(smc.CurrentAccessType, outInfo.ID, oc);
                            return true;
                        }

                        return false;
                    }
                    //dropping an output config
                    else if (dragInfo is SpyderOutputInfo)
                    {
                        SpyderOutputInfo outInfoFrom = dragInfo as SpyderOutputInfo;
                        // An output can only take its config from a different output of the same
                        // output module type.
                        if (outInfoFrom.ID == outInfo.ID || outInfoFrom.OutputType != outInfo.OutputType)
                            return false;

                        // The source output's mode must match the target's mode (every output here
                        // has a mode; none is without one).
                        if (outInfo.OutputMode != outInfoFrom.OutputMode)
                            return false;

                        // Both configs are fetched only on a real drop; hovering accepts once the
                        // IDs, output types and modes pass.
                        if (testOnly)
                            return true;

                        OutputConfig ocFrom = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, outInfoFrom.ID) as OutputConfig;
                        OutputConfig ocTo = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, outInfo.ID) as OutputConfig;

                        // If either config is missing, no change is made and the method ends in
                        // the final false.
                        if (ocFrom != null && ocTo != null)
                        {
                            // CopyFrom would overwrite the target's name as well, so the name is
                            // saved and restored around it; copying "Out 1" onto "Out 2" leaves
                            // the target named "Out 2" with Out 1's settings.
                            string name = ocTo.Name;
                            ocTo.CopyFrom(ocFrom);
                            ocTo.Name = name;

                            smc.ApplyOutputConfig(smc.CurrentAccessType, outInfo.ID, ocTo);
                            return true;
                        }
                    }

                    //Support for dropping a mixeffect onto an output info to set it as an unscaled auxiliary
                    else if (dragInfo is MixEffectInfo meInfo)
                    {
                        // The same mix-effect type rule as for layers: only Normal and
                        // FadeToBlack.
                        if (meInfo.Type != MixEffectType.Normal && meInfo.Type != MixEffectType.FadeToBlack)
                            return false;

                        if (!testOnly)
                        {
                            OutputConfig ocTo = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, outInfo.ID) as OutputConfig;
                            if (ocTo != null)
                            {
                                // Switches the output to auxiliary mode, fed unscaled by this mix
                                // effect, replacing whatever the output showed before.
                                ocTo.Mode = OutputMode.Auxiliary;
                                ocTo.UnscaledAuxSourceType = UnscaledAuxSourceType.MixEffect;
                                ocTo.UnscaledAuxSourceId = meInfo.ID;

                                smc.ApplyOutputConfig(smc.CurrentAccessType, outInfo.ID, ocTo);
                                return true;
                            }
                        }

                        return true;
                    }
                }
                else //Pixel space info
                {
                    // The target is used as a pixel space only when the as-cast succeeds; anything
                    // else returns false.
                    PixelSpaceInfo psInfoTo = dropInfo as PixelSpaceInfo;
                    if (psInfoTo != null)
                    {
                        // Index is the pixel-space number used for the layer search and the show
                        // call; ID is used later for the client's pixel-space lookup.
                        int psID = psInfoTo.Index;

                        //Add source to pixel space
                        if (dragType == typeof(SourceInfo) || dragType == typeof(PlayItemInfo))
                        {
                            int layerID;
                            SourceInfo sInfo;

                            // A play item is handled through its default source, and it is refused
                            // when it has none.
                            if (dragType == typeof(PlayItemInfo))
                            {
                                PlayItemInfo piInfo = (PlayItemInfo)dragInfo;
                                sInfo = piInfo.DefaultSource;
                                if (sInfo == null)
                                {
                                    return false;
                                }

                                //Play items are just automatically taking first available layer for now
                                layerID = getAvailableLayer(sender, smc, psID, sInfo);
                                if (layerID == -1)
                                    return false;
                            }
                            else
                                sInfo = (SourceInfo)dragInfo;

                            // A direct-to-layer source may only use its RouterInput layer, and
                            // only when that layer is free under the frame-group rule given by the
                            // user setting.
                            if (sInfo.DirectToLayer)
                            {
                                if (isLayerAvailable(sender, smc, sInfo.RouterInput, psID, ensureSameFrameGroup))
                                    layerID = sInfo.RouterInput;
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                //Also use first available layer for now
                                layerID = getAvailableLayer(sender, smc, psID, sInfo);
                                if (layerID == -1)
                                    return false;

                                //Honor the preferred layerID, even if there is already a source assigned to it
                                int preferredLayerID = sInfo.PreferredLayerID;
                                // The bus follows the target pixel space: Program when it is the
                                // program space, Preview otherwise.
                                MixerBus srcBus = dd.IsPixelSpaceProgram(psID) ? MixerBus.Program : MixerBus.Preview;
                                // The preferred layer overrides the default only when it is free
                                // with frame groups always enforced (true is passed) and the
                                // source can be patched to it. For example, with default layer 2
                                // and preferred layer 6 free and patched, layer 6 is used.
                                if (isLayerAvailable(sender, smc, sInfo.PreferredLayerID, psID, true))
                                {
                                    DrawingKeyFrame kfP = dd.GetDrawingKeyFrame(srcBus, preferredLayerID);
                                    if (isLayerPatchedToRouter(smc, srcBus, kfP, sInfo.Name))
                                        layerID = preferredLayerID;
                                }

                                // The client's final permission check on the chosen layer runs in
                                // test mode too, so a refusal also shows on hover.
                                if (!smc.IsAddingSourceToPixelSpaceAllowed(smc.CurrentAccessType,  srcBus, layerID, sInfo.Name))
                                {
                                    return false;
                                }
                            }


                            if (!testOnly)
                                smc.LiveShowLayer(smc.CurrentAccessType, psInfoTo.Bus, layerID, psID, sInfo.Name, GetKeyFrame(sender));


                            return true;
                        }

                        //LayerSelectionInfo
                        LayerSelectionInfo lsInfo = dragInfo as LayerSelectionInfo;
                        // Dragging an existing layer onto a pixel space shows that layer there,
                        // provided the layer is free under the frame-group rule.
                        if (lsInfo != null)
                        {
                            int layerID = lsInfo.Index;

                            //May2201RR-Bd4 - Check if the drop destination complies with the same frame group layer-property
                            if (!isLayerAvailable(sender, smc, layerID, psID, ensureSameFrameGroup))
                                return false;

                            if (!testOnly)
                            {
                                //dragging an existing swatch one:
                                displayLayer(sender, smc, psInfoTo.Bus, layerID, psID);
                            }

                            return true;
                        }

                        //Can load a still in
                        StillInfo stillInfo = dragInfo as StillInfo;
                        if (stillInfo != null)
                        {
                            // Takes the first free layer; the frame-group rule follows the user
                            // setting, and since no source is given, router patching is not
                            // checked.
                            List<int> availableLayers = GetAvailableLayers(sender, smc, psID, GlobalSettings.User.IgnoreRenewalGroupForLayerAdd, true);

                            // A null list, which comes from missing drawing data, and an empty
                            // list are both refused.
                            if (availableLayers == null || availableLayers.Count == 0)
                                return false;

                            int layerID = availableLayers[0];

                            if (!testOnly)
                            {
                                displayLayer(sender, smc, psInfoTo.Bus, layerID, psID);
                                // The layer is shown on the pixel space first, so the still is
                                // then loaded onto a layer that is already displayed.
                                smc.LoadStillOnLayer(smc.CurrentAccessType, psInfoTo.Bus, layerID, stillInfo.Thumbnail);
                            }

                            return true;
                        }

                        MixEffectInfo meIInfo = dragInfo as MixEffectInfo;
                        if (meIInfo != null)
                        {
                            //check if mixeffect has sources before adding
                            DrawingMixEffect dme = smc?.DrawingData?.MixEffects.GetValueOrNull(meIInfo.ID);
                            // A mix effect needs both top and bottom content before it is placed;
                            // a missing mix effect or either name empty refuses the drop.
                            if (dme == null || string.IsNullOrEmpty(dme.TopContentName) || string.IsNullOrEmpty(dme.BottomContentName))
                                return false;

                            List<int> availableLayers = GetAvailableLayers(sender, smc, psID, GlobalSettings.User.IgnoreRenewalGroupForLayerAdd, true);

                            if (availableLayers == null || availableLayers.Count == 0)
                                return false;

                            int layerID = availableLayers[0];

                            if (!testOnly)
                            {
                                displayLayer(sender, smc, psInfoTo.Bus, layerID, psID);
                                smc.SelectMixEffect(smc.CurrentAccessType, meIInfo.ID, layerID, psInfoTo.Bus);
                            }

                            return true;
                        }

                        BackgroundContentInfo bgInfo = dragInfo as BackgroundContentInfo;
                        if (bgInfo != null)
                        {
                            // The dropped pixel space must exist in the drawing data before its
                            // program or preview side is read.
                            DrawingPixelSpace drawingPSForDrop = dd.GetPixelSpace(psID);
                            if (drawingPSForDrop == null)
                                return false;


                            //Pixel space to use to get background me
                            MixEffectBus psBus = MixEffectBus.Program;
                            int psIDForME = psID;


                            //If the preview is stereo, the backgrounds are actually in the program pixel space.
                            //Need to get the drop pixel space id. If drop pizel space is preview, get the program pixel space id
                            if (drawingPSForDrop.IsPreview)
                            {
                                drawingPSForDrop = dd.GetProgramPixelSpace(psID);
                                if (drawingPSForDrop == null)
                                    return false;

                                psBus = MixEffectBus.Preview;
                                psIDForME = drawingPSForDrop.ID;
                            }


                            // Background content belongs to one pixel space and is refused on any
                            // other.
                            if (bgInfo.PixelSpaceId != psIDForME)
                            {
                                return false;
                            }

                            //Get background me
                            DrawingMixEffect me = dd?.GetBackgroundMixEffectForPixelSpace(psIDForME);
                            // A pixel space without a background mix effect cannot take background
                            // content.
                            if (me == null)
                                return false;

                            if (!testOnly)
                            {
                                //Load the background content and apply
                                BackgroundContent content = smc.GetBackgroundContent(smc.CurrentAccessType, bgInfo.ID);
                                smc.ApplyContentToMixEffect(smc.CurrentAccessType, me.ID, psBus, content);
                            }

                            return true;
                        }

                        //Support splitting output into full program
                        SpyderOutputInfo outInfo1 = dragInfo as SpyderOutputInfo;
                        // Sends the whole target pixel space to the dragged output; unlike the
                        // output-target branch, this pixel space is used directly with no overlap
                        // search.
                        if(outInfo1!=null)
                        {
                            // Only program pixel spaces can be split to an output this way.
                            if (psInfoTo.Bus != MixerBus.Program)
                                return false;

                            if (!outInfo1.HasCapability(OutputCapability.OpMon) &&
                                !outInfo1.HasCapability(OutputCapability.Scaled))
                                return false;

                            if (testOnly)
                                return true;

                            OutputConfig ocTo = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, outInfo1.ID) as OutputConfig;
                            if (ocTo == null)
                                return false;

                            PixelSpace psTo = smc.GetPixelSpace(smc.CurrentAccessType, psInfoTo.ID);
                            if (psTo == null)
                                return false;

                            if (ocTo.HActive == 0 || ocTo.VActive == 0)
                                ocTo.CopyFrom(smc.GetFactoryOutputFormats(smc.CurrentAccessType)?[FactoryOutputFormat.p1080_59  /*if current format is blank, auto set this one*/]);


                            IOutputConfigOpMon opMon = ocTo;
                            if (opMon != null)
                            {
                                // Uses the target pixel space and its preview partner as the
                                // monitor pair.
                                opMon.SetAsOpMon(psTo, dd.GetPreviewPixelSpace(psTo.ID));
                                smc.ApplyOutputConfig(smc.CurrentAccessType, outInfo1.ID, ocTo);
                                return true;
                            }

                            var outConfigScaled = ocTo as IOutputConfigScaled;
                            if (outConfigScaled != null)
                            {
                                //Set pixel space
                                outConfigScaled.SetAsScaled(psTo.ToEnumerable());
                                smc.ApplyOutputConfig(smc.CurrentAccessType, outInfo1.ID, ocTo);
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first free layer usable by the source, or -1 when there is none; the search
        /// stops at the first match.
        /// </summary>
        private static int getAvailableLayer(object sender, SystemMgrClient smc, int pixelSpaceID, SourceInfo source)
        {
            List<int> layerIDs = GetAvailableLayers(sender, smc, pixelSpaceID, source, GlobalSettings.User.IgnoreRenewalGroupForLayerAdd, true);
            return (layerIDs.Count == 0) ? -1 : layerIDs[0];
        }

        /// <summary>
        /// Collects every free layer with no source filter, so router patching is not checked here,
        /// and tests whether layerID is among them. ensureSameFrameGroup is inverted into the
        /// ignoreRenewalGroup argument.
        /// </summary>
        private static bool isLayerAvailable(object sender, SystemMgrClient smc, int layerID, int pixelSpaceID, bool ensureSameFrameGroup)
        {
            return GetAvailableLayers(sender, smc, pixelSpaceID, null, !ensureSameFrameGroup, false).Contains(layerID);
        }

        /// <summary>
        /// Get the available layers for the pixel space (drawing data must contain data before using this function)
        /// </summary>
        /// <param name="smc">SMC</param>
        /// <param name="pixelSpaceID">Pixel space ID</param>
        /// <returns>Available layer IDs; null if no drawing data</returns>
        public static List<int> GetAvailableLayers(object sender, SystemMgrClient smc, int pixelSpaceID)
        {
            // Uses the user's frame-group setting and stops at the first match.
            return GetAvailableLayers(sender, smc, pixelSpaceID, GlobalSettings.User.IgnoreRenewalGroupForLayerAdd, true);
        }

        /// <summary>
        /// Get the available layers for the pixel space (drawing data must contain data before using this function)
        /// </summary>
        /// <param name="smc">SMC</param>
        /// <param name="pixelSpaceID">Pixel space ID</param>
        /// <param name="ignoreRenewalGroup">True to backtrack to a non-empty layer if renewal groupings don't match</param>
        /// <param name="stopAtFirstMatch">True to stop when finding first available layers as opposed to finding all matches</param>
        /// <returns>Available layer IDs; null if no drawing data</returns>
        public static List<int> GetAvailableLayers(object sender, SystemMgrClient smc, int pixelSpaceID, bool ignoreRenewalGroup, bool stopAtFirstMatch)
        {
            return GetAvailableLayers(sender, smc, pixelSpaceID, null, ignoreRenewalGroup, stopAtFirstMatch);
        }

        /// <summary>
        /// Get the available layers for the pixel space (drawing data must contain data before using this function)
        /// </summary>
        /// <param name="smc">SMC</param>
        /// <param name="pixelSpaceID">Pixel space ID</param>
        /// <param name="desiredSource">Desired source to determine if there is a point in the media router that will allow it to be patched into a given layer</param>
        /// <param name="ignoreRenewalGroup">True to backtrack to a non-empty layer if renewal groupings don't match</param>
        /// <param name="stopAtFirstAvailable">True to stop when finding first available layers as opposed to finding all matches</param>
        /// <returns>Available layer IDs; null if no drawing data</returns>
        public static List<int> GetAvailableLayers(object sender, SystemMgrClient smc, int pixelSpaceID, SourceInfo desiredSource, bool ignoreRenewalGroup, bool stopAtFirstAvailable)
        {
            if (smc == null || smc.DrawingData == null)
                return null;

            // Filled in ascending layer order by the scan below.
            List<int> layerIDs = new List<int>();
            DrawingData dd = smc.DrawingData;

            //Get frame group for pixel space
            Point ctlPoint;
            List<int> frameIDs = new List<int>();
            IDragDropControl control = sender as IDragDropControl;
            // When the sender can report a drop position, the frame group is taken from that
            // point.
            if (control != null && control.GetDragDropVIPosition(out ctlPoint))
                frameIDs = dd.GetFrameConfigIDs(ctlPoint);

            //If shift key is pressed (control == none) or no point available, we will instead use the main pixel space to determine the frame group...
            if (frameIDs == null || frameIDs.Count == 0)
                frameIDs = dd.GetFrameConfigIDs(pixelSpaceID);

            // If no frame group is found at all, the result stays empty even when
            // ignoreRenewalGroup is true.
            if (frameIDs != null && frameIDs.Count > 0)
            {
                PixelSpace psTarget = dd.GetPixelSpace(pixelSpaceID);
                // The Preview bus is used for a non-program target; Program is used otherwise,
                // including when the pixel space is not found.
                MixerBus bus = (psTarget != null && !psTarget.IsProgram) ? MixerBus.Preview : MixerBus.Program;

                // Layers are scanned by index, so the first match is the lowest usable index. The
                // bound is the count of DrawingKeyFrames, while each frame is fetched for the
                // chosen bus.
                for (int i = 0; i < dd.DrawingKeyFrames.Count; i++)
                {
                    DrawingKeyFrame kf = dd.GetDrawingKeyFrame(bus, i);
                    // A layer qualifies only if it exists on this bus, is unlocked, and either
                    // groups are ignored or its renewal master frame is in the frame group.
                    if (kf != null && !kf.IsLocked && (ignoreRenewalGroup || frameIDs.Contains(kf.RenewMasterFrameID)))
                    {
                        PixelSpace psFor = dd.GetPixelSpace(kf.PixelSpaceID);

                        //If the destination supports stereo (target pixel space is stereo), ensure that we move on if the primary for this ID
                        //has a configsource. This will keep us from dropping the secondary eye into the drop zone
                        bool isPreviewStereoAlternate = (bus == MixerBus.Program && kf.Visible && psFor != null && psFor.IsPreview);
                        // Candidates are empty layers (not visible, or with no pixel space) and,
                        // on the program bus, a visible layer whose pixel space is a preview one.
                        if (!kf.Visible || psFor == null || isPreviewStereoAlternate)
                        {
                            //Check if the primary has this layer as the secondary-alternate. Loaded in that manner.
                            MixerBus secondaryBus = bus == MixerBus.Program ? MixerBus.Preview : MixerBus.Program;
                            // The same index on the other bus is checked: if it is visible in a
                            // stereo-alternate mode, another eye holds the layer and it is
                            // skipped. A preview-stereo candidate whose frame is the same object
                            // on both buses is skipped too.
                            DrawingKeyFrame kf2Resolve = dd.GetDrawingKeyFrame(secondaryBus, i);
                            if (kf2Resolve != null && kf2Resolve.Visible && kf2Resolve.StereoMode.IsStereoAlternate())
                                continue;
                            else if (isPreviewStereoAlternate && kf == kf2Resolve)
                                continue;

                            // Without a desired source, any layer that gets this far counts.
                            if (desiredSource == null)
                            {
                                layerIDs.Add(i);
                            }

                            //or equal to first mix effect 
                            else if ((dd.SystemLayerMode == SystemLayerMode.FullRouter && dd.GetAvailableNormalMixEffects().Any()) || dd.SystemLayerMode == SystemLayerMode.NoRouter && isLayerPatchedToRouter(smc, bus, kf, desiredSource.Name))
                            {
                                //Restrict dropping a stereo secondary onto a primary layer
                                InputConfig inConfig = smc.GetInputConfig(smc.CurrentAccessType, desiredSource.InputConfigID);
                                // If the input config is not found, the stereo checks are skipped
                                // and the layer is added.
                                if (inConfig != null)
                                {
                                  
                                    DrawingKeyFrame kfNext = dd.GetDrawingKeyFrame(bus, i + 1);
                                    // A neighbour counts as empty only if it exists and is hidden;
                                    // a null neighbour counts as not empty.
                                    bool nextIsEmpty = kfNext != null && !kfNext.Visible;
                                    DrawingKeyFrame kfPrev = dd.GetDrawingKeyFrame(bus, i - 1);
                                    bool prevIsEmpty = kfPrev != null && !kfPrev.Visible;

                                    PixelSpace lsPS = dd.GetPixelSpace(kf.PixelSpaceID);
                                    // On a stereoscopic pixel space, a stereo-primary source needs
                                    // the next layer empty for its secondary, and a layer right
                                    // after a visible stereo-primary layer is kept for that
                                    // secondary. For example, if layer 3 holds a primary, layer 4
                                    // is skipped, and a primary dropped at layer 4 needs layer 5
                                    // hidden.
                                    if (lsPS != null && lsPS.Stereoscopic)
                                    {
                                        if (inConfig.IsStereoPrimary() && !nextIsEmpty)
                                            continue;

                                        if (!prevIsEmpty && kfPrev != null)
                                        {
                                            InputConfig inConfigPrev = smc.GetInputConfig(smc.CurrentAccessType, kfPrev.InputConfigID);
                                            if (inConfigPrev != null && inConfigPrev.IsStereoPrimary())
                                                continue;
                                        }
                                    }
                                }

                                layerIDs.Add(i);
                            }

                            // With stopAtFirstAvailable set, the list is returned as soon as it
                            // holds a layer; otherwise every match is gathered.
                            if (stopAtFirstAvailable && layerIDs.Count > 0)
                            {
                                return layerIDs;
                            }
                        }
                    }
                }
            }

            return layerIDs;
        }

        /// <summary>
        /// Shows a layer on a pixel space with the sender's default key frame after leaving any
        /// config source; the key frame is read before the exit call.
        /// </summary>
        private static void displayLayer(object sender, SystemMgrClient smc, MixerBus bus, int layerID, int pixelSpaceID)
        {
            //Any config source must be exited before proceeding
            KeyFrame kf = GetKeyFrame(sender);
            ExitConfigSource(smc);
            smc.LiveShowLayer(smc.CurrentAccessType, bus, layerID, pixelSpaceID, kf);
        }

        /// <summary>
        /// Returns the sender's own default key frame if it is a drag and drop control, otherwise a
        /// new KeyFrame whose only set property is the user's default horizontal size.
        /// </summary>
        private static KeyFrame GetKeyFrame(object sender)
        {
            IDragDropControl control = sender as IDragDropControl;
            if (control != null)
                return control.GetDefaultKeyframe();
            else
                return new KeyFrame()
                {
                    HSize = GlobalSettings.User.KeyFrameDefaultHSize
                };
        }

        /// <summary>
        /// Exit is called only when the drawing data names a config source.
        /// </summary>
        private static void ExitConfigSource(SystemMgrClient smc)
        {
            DrawingData dd = smc.DrawingData;
            if (dd != null && !string.IsNullOrEmpty(dd.ConfigSource))
                smc.ConfigHelperExitConfigSource(smc.CurrentAccessType);
        }

        /// <summary>
        /// Looks up the Source by name and defers to the overload; a null client or an empty name
        /// gives false.
        /// </summary>
        private static bool isLayerPatchedToRouter(SystemMgrClient smc, MixerBus bus, DrawingKeyFrame kf, string source)
        {
            if (smc == null || string.IsNullOrEmpty(source))
                return false;

            return isLayerPatchedToRouter(smc, bus, kf, smc.GetSource(smc.CurrentAccessType, source));
        }

        /// <summary>
        /// Checks in order: a direct-to-layer source and full-router mode both pass; otherwise the
        /// source's router must exist in the drawing data and RouterPatchHelper must find a free
        /// crosspoint path to the key frame's layer on this bus.
        /// </summary>
        private static bool isLayerPatchedToRouter(SystemMgrClient smc, MixerBus bus, DrawingKeyFrame kf, Source source)
        {
            if (source == null)
                return false;

            if (source.DirectToLayer)
                return true;

            DrawingData dd = smc.DrawingData;
            if (dd == null)
            {
                // A missing drawing data is logged and counted as not patched, so callers refuse
                // the layer.
                TraceQueue.Warn(typeof(InfoDragDrop), "Unable to determine if layer is patched to router, since DrawingData is null");
                return false;
            }

            if (dd.SystemLayerMode == SystemLayerMode.FullRouter)
                return true;

            DrawingDataRouter router = dd.GetRouter(source.RouterID);
            if (router == null)
                return false;

            // Method for accessing available layers can only determine a single path, since links cant be changed.
            bool result = RouterPatchHelper.CrosspointPathIsAvailable(smc, source, bus, kf.LayerID);
            return result;
        }
    }
}
