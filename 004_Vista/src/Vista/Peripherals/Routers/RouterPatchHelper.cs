/*
 * Builds default router patches and works out crosspoint routes that carry a source through a
 * chain of routers to a frame layer's hardware input. The BuildDefaultPatch overloads refill a
 * router's Patch map, choosing the layout by whether the router, or the router downstream of it,
 * is the X20 internal crosspoint. FindAvailableCrosspointPath takes a router-ID path from the
 * depth-first findRecursiveRouterPath and assigns crosspoints along it. It keeps any connection
 * findExistingDownstreamConnections already finds and avoids crosspoints that FindCrosspointsInUse
 * reports as held by other layers. SourcePatchIsValid and findExistingUpstreamConnections walk the
 * live crosspoints backward from a layer to its source, and FindCrosspointsInUse uses
 * SourcePatchIsValid as a filter. X20 output numbering throughout comes from
 * GetX20CrosspointOutput, and overloads taking SystemMgr or SystemMgrClient just wrap them in a
 * new RouterPatchCalculationData.
 */
using FenvoRix;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.SystemManager;
using Vista.SystemManager.Cricket.LE;
using Vista.SystemManager.Net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vista.Peripherals.Routers
{
	/// <summary>
	/// Stateless helpers. Every method works only on the RouterPatchCalculationData, DrawingData or
	/// RouterData it is given.
	/// </summary>
	public static class RouterPatchHelper
	{
		/// <summary>
		/// Signature for the local worker in BuildDefaultPatch that reads frame layer counts into
		/// captured locals.
		/// </summary>
		private delegate void RouterWorker(int frameID);

		/// <summary>
		/// Crosspoint that also carries the InputConfig of the source routed through it, so X20
		/// hops can be matched by input configuration.
		/// </summary>
		public class RouterPatchHelperCrosspoint : RouterCrosspoint
		{
			public InputConfig Config { get; set; }

			/// <summary>
			/// Two crosspoints compare equal only when both are this type, both have a non-null
			/// Config and the base comparison holds. An entry with a null Config therefore never
			/// matches anything, itself included, so removeFirstMatching cannot remove it.
			/// </summary>
			public override bool Equals(object obj)
			{
				RouterPatchHelperCrosspoint xpoint = obj as RouterPatchHelperCrosspoint;
				if (xpoint == null) return false;

				if (xpoint.Config == null || Config == null) return false;

				return base.Equals(obj);
			}

			/// <summary>
			/// Hashes through the base type, so objects equal under Equals, which also requires
			/// base equality, keep equal hashes.
			/// </summary>
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}
		
		#region Build Default Patch
		/// <summary>
		/// Same as the DrawingData overload, using the client's drawing data.
		/// </summary>
		public static void BuildDefaultPatch(SystemMgrClient smc, RouterData router, int downStreamRouterID, 
			RouterX20AnalogPatch analogPatchMode)
		{
			BuildDefaultPatch(smc.DrawingData, router, downStreamRouterID, analogPatchMode);
		}

		/// <summary>
		/// The purpose of this method is to build a single (first priority) crosspoint list for a given router.
		/// The first step is to clear the crosspoint list.
		/// Then, if the router is the X20 frame router, the list is built manually.  IE, there isn't a 
		/// device with which to retrieve the initial patch.
		/// Second, if the downstream router is the X20 frame router an initial patch can be requested from the device.
		/// If the downstream router is not the X20 frame router, the crosspoint list is built in order, up to the count 
		/// of layers in the system.
		/// </summary>
		/// <param name="router">The RouterData object on which to build the patch.  If null, the method returns.</param>
		public static void BuildDefaultPatch(DrawingData data, RouterData router, int downstreamRouterID,
			RouterX20AnalogPatch analogPatchMode)
		{
			// A null drawing is treated like a null router and leaves the patch untouched.
			if (data == null || router == null) return;

			// These stay 0 unless one of the two routers is an X20 internal crosspoint, which is
			// the only case that reads them.
			int layersOnFrame = 0;
			int firstLayerIDOnFrame = 0;
			RouterData downstreamRouter = data.GetRouter(downstreamRouterID);

			// The anonymous method writes the captured locals, so calling it is how the frame
			// counts reach the final overload. ControlLevel is used as the frame ID here, as
			// elsewhere in this class.
			RouterWorker worker = new RouterWorker(
				delegate(int frameID)
				{
					layersOnFrame = data.GetLayerCountOnFrame(frameID);
					DrawingKeyFrame firstLayer = data.GetFirstLayerOnFrame(frameID);
					if (firstLayer != null)
					{
						firstLayerIDOnFrame = firstLayer.LayerID;
					}
				});
			
			// The router's own frame takes precedence over the downstream router's frame.
			if (router.IsX20InternalCrosspoint())
				worker(router.ControlLevel);
			else if (downstreamRouter != null && downstreamRouter.IsX20InternalCrosspoint())
				worker(downstreamRouter.ControlLevel);

			// The total key-frame count is passed as layersInSystem, and the fallback branch of
			// the next overload subtracts 2 from it.
			BuildDefaultPatch(layersOnFrame, data.DrawingKeyFrames.Count, firstLayerIDOnFrame, 
				router, downstreamRouter, analogPatchMode);
		}
		
		/// <summary>
		/// Clears the patch and rebuilds it using one of four layouts, and each layout sets at most
		/// one entry per output. Negative downstream IDs are hardware targets: -1 is reached by
		/// video paths and -2 by linear-key paths (see findRecursiveRouterPath).
		/// </summary>
		public static void BuildDefaultPatch(int inputsOnFrame, int layersInSystem, int firstLayerIDOnFrame, 
			RouterData router, RouterData downstreamRouter, RouterX20AnalogPatch analogPatchMode)
		{
			if (router == null) return;

			router.Patch.Clear();

			#region Routers connected to X20 internal crosspoint
			// Patch for a crosspoint connected to X20 frame crosspoint
			if (router.IsX20InternalCrosspoint())
			{
				// Patch for X20 frame crosspoint is up side down
				int ZERO_OUT = 0;
				// Layer IDs start at 2, so firstLayerIDOnFrame - 2 is the frame's first hardware
				// input. With 4 inputs and first layer 6: ZERO_IN=4 and ONE_IN=8.
				int ONE_OUT = inputsOnFrame;
				int ZERO_IN = firstLayerIDOnFrame - 2;
				int ONE_IN = inputsOnFrame + ZERO_IN;

				// The X20 router's sizes are overwritten: four outputs per input, laid out as
				// GetX20CrosspointOutput expects (program video, preview video, program key,
				// preview key).
				router.Inputs  = inputsOnFrame;
				router.Outputs = inputsOnFrame * 4;
				// Tracing 4 inputs and first layer 6: outputs 0-3 go to -1 inputs 4-7, outputs 4-7
				// to -1 inputs 8-11, outputs 8-11 to -2 inputs 4-7, and outputs 12-15 to -2 inputs
				// 8-11. The key blocks reuse the video blocks' downstream inputs.
				for (int i = 0; i < inputsOnFrame; i++)
				{
					router.SetRouterOutputPatch(ZERO_OUT + i, -1, ZERO_IN + i);
					router.SetRouterOutputPatch(ONE_OUT + i , -1, ONE_IN  + i);

					int off = inputsOnFrame * 2;
					router.SetRouterOutputPatch(off + i               , -2, ZERO_IN + i);
					router.SetRouterOutputPatch(off + inputsOnFrame + i, -2, ONE_IN  + i);
				}
			}
			#endregion
			#region Otherwise we don't know what the crosspointID is attaching to
			else if (downstreamRouter == null)
			{
				// Identity patch onto -1, capped by the system's layer count minus 2. With 10
				// outputs and 6 key frames, outputs 0-3 map to inputs 0-3. If the cap is 0 or
				// less, nothing is patched.
				for (int i = 0, max = Math.Min(router.Outputs, layersInSystem - 2); i < max; i++)
				{
					router.SetRouterOutputPatch(i, -1, i);
				}
			}
			#endregion
			#region Connected to a downstream X20 internal crosspoint
			// Patch to X20 frame crosspoint
			else if ( downstreamRouter.IsX20InternalCrosspoint())
			{
				//RouterX20AnalogPatch determines which analog hardware (composite, svid, or SDI)
				//or the composite analog connectors and DVI get patched up, usually both.
				InputConnector connector = router.ConnectorType;
				// A known connector type picks its own family. Only an Unknown connector falls
				// back to analogPatchMode, where Both enables analog and digital together.
				bool includeAnalog = connector == InputConnector.Composite || connector == InputConnector.SVid ||
				connector == InputConnector.SDI || 
				(connector == InputConnector.Unknown && (analogPatchMode == RouterX20AnalogPatch.Both || 
				analogPatchMode == RouterX20AnalogPatch.BNC));
				bool includeDigital = connector == InputConnector.DVI || 
				(connector == InputConnector.Unknown && (analogPatchMode == RouterX20AnalogPatch.DVI || 
				analogPatchMode == RouterX20AnalogPatch.Both));

				// Even downstream inputs count as analog and odd ones as DVI. patchIndex packs the
				// chosen inputs onto consecutive outputs: with max 6 and only analog, outputs
				// 0,1,2 go to inputs 0,2,4, and with both, outputs 0-5 go to inputs 0-5.
				int max = Math.Min(router.Outputs, inputsOnFrame);
				int patchIndex = 0;
				for (int i = 0; i < max; i++)
				{
					if (i % 2 == 0 && includeAnalog) //Composite
						router.SetRouterOutputPatch(patchIndex++, downstreamRouter.ID, i);
					else if (i % 2 == 1 && includeDigital) //DVI
						router.SetRouterOutputPatch(patchIndex++, downstreamRouter.ID, i);
				}
			}
			#endregion
			#region Connected to a regular downstream crosspoint
			// Patch to normal router
			else if (!downstreamRouter.IsX20InternalCrosspoint())
			{
				// Plain one-to-one patch, limited by whichever side has fewer ports.
				for (int i = 0, max = Math.Min(router.Outputs, downstreamRouter.Inputs); i < max; i++)
				{
					router.SetRouterOutputPatch(i, downstreamRouter.ID, i);
				}
			}

			#endregion
		}

		#endregion

		#region Crosspoint Path Utilities
		/// <summary>
		/// True when FindAvailableCrosspointPath returns a route, that is, when every hop of the
		/// path got a crosspoint.
		/// </summary>
		public static bool CrosspointPathIsAvailable(SystemMgr sys, Source source, MixerBus bus, int targetLayerID)
		{
			IList<RouterCrosspoint> path = FindAvailableCrosspointPath(sys, source, bus, targetLayerID);
			return (path != null);
		}

		public static bool CrosspointPathIsAvailable(SystemMgrClient smc, Source source, MixerBus bus, int targetLayerID)
		{
			IList<RouterCrosspoint> path = FindAvailableCrosspointPath(smc, source, bus, targetLayerID);
			return (path != null);
		}

		public static bool CrosspointPathIsAvailable(RouterPatchCalculationData systemData, Source source, MixerBus bus, int targetLayerID)
		{
			IList<RouterCrosspoint> path = FindAvailableCrosspointPath(systemData, source, bus, targetLayerID);
			return (path != null);
		}
		
		/// <summary>
		/// Builds a RouterPatchCalculationData snapshot for each call.
		/// </summary>
		public static IList<RouterCrosspoint> FindAvailableCrosspointPath(SystemMgr sys, Source source, MixerBus bus,
			int targetLayerID)
		{
			RouterPatchCalculationData systemData = new RouterPatchCalculationData(sys);
			return FindAvailableCrosspointPath(systemData, source, bus, targetLayerID);
		}

		public static IList<RouterCrosspoint> FindAvailableCrosspointPath(SystemMgrClient smc, Source source, MixerBus bus,
			int targetLayerID)
		{
			RouterPatchCalculationData systemData = new RouterPatchCalculationData(smc);
			return FindAvailableCrosspointPath(systemData, source, bus, targetLayerID);
		}

		/// <summary>
		/// Finds the video route first, then adds X20 crosspoints that Cricket layers also need:
		/// the partner input for dual-link or active-left stereo, key outputs, and a duplicate
		/// program output for scaled pixel spaces. The base list is copied into response, but its
		/// crosspoint objects are shared with it.
		/// </summary>
		public static IList<RouterCrosspoint> FindAvailableCrosspointPath(RouterPatchCalculationData systemData, 
			Source source, MixerBus bus, int targetLayerID)
		{
			IList<RouterCrosspoint> crosspointList = findAvailableCrosspointPath(systemData,
				source, bus, RouterPatchTargetType.Video, targetLayerID);
			// An empty route is reported the same way as no route.
			if (crosspointList == null || crosspointList.Count == 0) return null;

			List<RouterCrosspoint> response = new List<RouterCrosspoint>();
			response.AddRange(crosspointList);

			DrawingData data = systemData.DrawingData;
			DrawingKeyFrame dkf = data.GetDrawingKeyFrame(bus, targetLayerID);
			if (dkf != null && dkf.FrameConfig != null)
			{
			if (dkf.HardwareType == HardwareType.Cricket)
			{
				// First throws InvalidOperationException if the drawing has no X20 internal router
				// for this frame.
				DrawingDataRouter x20Router = data.Routers.First(r => r.IsX20InternalCrosspoint() && 
					r.ControlLevel == dkf.FrameConfig.FrameID);
				// If the video route does not pass through this frame's X20 router, no X20 extras
				// apply.
				RouterCrosspoint lastCrosspoint = response.FirstOrDefault(r => r.RouterID == x20Router.ID);
				if (lastCrosspoint == null)
					return response;

				// A null config is treated as stereo Off.
				InputConfig inputConfig = systemData.InputConfigs[source.InputConfigID];
				InputStereoMode stereoMode = (inputConfig == null ? InputStereoMode.Off : inputConfig.StereoMode);

				PixelSpace pixelSpace = data.GetPixelSpace(dkf.PixelSpaceID);
				// A scaled pixel space (Scale not 1) is driven from the preview bus, matching the
				// bus choice in FindCrosspointsInUse.
				MixerBus hardwareBus = (pixelSpace != null && pixelSpace.Scale != 1f ? 
					MixerBus.Preview : MixerBus.Program);

				// Paired input: a stereo left eye, or a dual-link resolution on a layer that
				// IsValidDualLinkPrimaryLayer accepts.
				if (stereoMode == InputStereoMode.ActiveLeft ||
					(inputConfig != null && inputConfig.IsDualLinkResolution() && 
					LayerCricketBase.IsValidDualLinkPrimaryLayer(dkf.LayerID)))
				{
					// Changes the shared crosspoint in place, so the primary takes the input one
					// below and the partner takes the original. If the route ended at input 9 on
					// output 2, the result is 8 to 2, plus a new 9 to 3.
					lastCrosspoint.Input -= 1;
					RouterCrosspoint dualLinkCrosspoint = new RouterCrosspoint()
					{
						RouterID = x20Router.ID,
						Input = lastCrosspoint.Input + 1,
						Output = lastCrosspoint.Output + 1,
					};

					response.Add(dualLinkCrosspoint);
					// Each half of the pair also feeds the linear-key output of its own layer
					// (LayerID and LayerID + 1) on the hardware bus.
					response.Add(new RouterCrosspoint()
					{
						RouterID = x20Router.ID,
						Input = lastCrosspoint.Input,
						Output = GetX20CrosspointOutput(hardwareBus, RouterPatchTargetType.LinearKey, dkf.LayerID,
							data),
					});
					response.Add(new RouterCrosspoint()
					{
						RouterID = x20Router.ID,
						Input = dualLinkCrosspoint.Input,
						Output = GetX20CrosspointOutput(hardwareBus, RouterPatchTargetType.LinearKey,
							dkf.LayerID + 1, data),
					});

					// For active-left stereo with a configured sync router and input, the sync
					// router output that is patched to the partner's X20 input is switched to the
					// sync input. This is skipped if no such output exists.
					if (stereoMode == InputStereoMode.ActiveLeft &&
						source.StereoSyncRouterID != -1 && source.StereoSyncRouterInput != -1)
					{
						RouterData stereoSyncRouter = systemData.DrawingData.GetRouter(source.StereoSyncRouterID);
						if (stereoSyncRouter != null && !stereoSyncRouter.IsX20InternalCrosspoint())
						{
							int stereoSyncRouterOutput = stereoSyncRouter.FindConnectedOutput(
								x20Router.ID, dualLinkCrosspoint.Input);
							if (stereoSyncRouterOutput != -1)
							{
								response.Add(new RouterCrosspoint()
								{
									RouterID = source.StereoSyncRouterID,
									Output = stereoSyncRouterOutput,
									Input = source.StereoSyncRouterInput,
								});
							}
						}
					}
				}
				else
				{
					// The key source is looked up by name. A key path is tried only with stereo
					// off, an existing key source, and a key name that differs from the video
					// source's name.
					Source linearKeySource = systemData.SourceList[source.LinearKeySource];
					bool keyAdded = false;
					if (stereoMode == InputStereoMode.Off && linearKeySource != null &&
						String.Compare(source.Name, source.LinearKeySource) != 0)
					{
						IList<RouterCrosspoint> keyCrosspointList = findAvailableCrosspointPath(systemData,
							linearKeySource, bus, RouterPatchTargetType.LinearKey, targetLayerID);
						if (keyCrosspointList != null)
						{
							// For a non-preview layer in a scaled pixel space, the key's X20 input
							// is also sent to the program key output. This entry goes ahead of the
							// key route.
							if (!dkf.IsHardwarePreview && pixelSpace != null && pixelSpace.Scale != 1f)
							{
								RouterCrosspoint lastKeyCrosspoint = keyCrosspointList.FirstOrDefault(r => r.RouterID == x20Router.ID);
								int programCrosspointOutput = GetX20CrosspointOutput(
									MixerBus.Program, RouterPatchTargetType.LinearKey, targetLayerID, data);
								response.Add(new RouterCrosspoint()
								{
									RouterID = x20Router.ID,
									Input = lastKeyCrosspoint.Input,
									Output = programCrosspointOutput,
								});
							}

							response.AddRange(keyCrosspointList);
							keyAdded = true;
						}		
					}

					// If no separate key route was found, the video's own X20 input drives the
					// layer's key output on the requested bus, plus the program key output under
					// the same scaling rule.
					if (!keyAdded)
					{
						int output = GetX20CrosspointOutput(bus, RouterPatchTargetType.LinearKey, targetLayerID, data);
						response.Add(new RouterCrosspoint()
						{
							RouterID = x20Router.ID,
							Output = output,
							Input = lastCrosspoint.Input,
						});

						if (!dkf.IsHardwarePreview && pixelSpace != null && pixelSpace.Scale != 1f)
						{
							int programCrosspointOutput = GetX20CrosspointOutput(
								MixerBus.Program, RouterPatchTargetType.LinearKey, targetLayerID, data);
							response.Add(new RouterCrosspoint()
							{
								RouterID = x20Router.ID,
								Input = lastCrosspoint.Input,
								Output = programCrosspointOutput,
							});
						}
					}
				}
			}
		}

			return response;
		}

		/// <summary>
		/// Assigns a crosspoint to each router hop on the path from the source router to the
		/// layer's hardware input. It returns null unless every hop gets one. Existing connections
		/// for this source are kept, and a new output must not feed a downstream input already
		/// taken by another layer.
		/// </summary>
		private static IList<RouterCrosspoint> findAvailableCrosspointPath(RouterPatchCalculationData systemData,
			Source source, MixerBus bus, RouterPatchTargetType patchType, int targetLayerID)
		{
			if (systemData == null || !systemData.IsValid)
				return null;

			DrawingData data = systemData.DrawingData;
			DrawingKeyFrame dkf = data.GetDrawingKeyFrame(bus, targetLayerID);
			// dkf is dereferenced without a null check, so the bus/layer pair must exist and must
			// have a FrameConfig.
			int layerIndex = GetLayerIndexOnFrame(dkf.HardwareType, patchType, data, bus, targetLayerID);
			int hardwareInput;
			// For Cricket layers the expected hardware input is the X20 output index. For other
			// hardware it is the layer ID minus 2.
			if (dkf.HardwareType == HardwareType.Cricket)
				hardwareInput = GetX20CrosspointOutput(bus, patchType, targetLayerID, data);
			else
				hardwareInput = dkf.LayerID - 2;

			List<int> path = FindRouterPath(systemData, source.RouterID, patchType, dkf.FrameConfig.FrameID, layerIndex);
			if (path == null)
				return null;

			List<RouterPatchHelperCrosspoint> crosspointsInUse = FindCrosspointsInUse(systemData);
			// A null result (invalid data or missing input config) becomes an empty list, meaning
			// the route is built from the source itself.
			SortedList<int, RouterCrosspoint> existingConnections = findExistingDownstreamConnections(systemData,
				crosspointsInUse, source, patchType, bus, targetLayerID, dkf.InputConfigID);
			if (existingConnections == null)
				existingConnections = new SortedList<int, RouterCrosspoint>();

			// Continue from the end of any connection that already exists
			int upstreamRouterID = source.RouterID;
			int upstreamInput = source.RouterInput;
			if (existingConnections.Count > 0)
			{
				// SortedList orders by router ID, so this takes the existing crosspoint with the
				// highest router ID. The route continues from where that crosspoint's output is
				// patched.
				RouterCrosspoint lastExisting = existingConnections.Values[existingConnections.Count - 1];
				RouterData lastRouter = data.GetRouter(lastExisting.RouterID);
				RouterPatch lastPatch = lastRouter.Patch[lastExisting.Output];
				upstreamRouterID = lastPatch.DownstreamRouterID;
				upstreamInput = lastPatch.DownstreamRouterInput;
			}

			List<RouterCrosspoint> response = new List<RouterCrosspoint>();
			// Existing crosspoints are kept first, one per router, so the walk below reuses them
			// instead of choosing new outputs.
			foreach (RouterCrosspoint crosspoint in existingConnections.Values)
			{
				if (response.FirstOrDefault(c => c.RouterID == crosspoint.RouterID) == null)
					response.Add(crosspoint);
			}

			// Crosspoints held by the target layer itself may be reused
			List<RouterPatchHelperCrosspoint> layerCrosspoints = new List<RouterPatchHelperCrosspoint>();
			FindCrosspointsInUse(systemData, dkf, layerCrosspoints);
			foreach (RouterCrosspoint crosspoint in layerCrosspoints)
			{
				// Removes only one equal entry for each crosspoint, so copies held by other layers
				// remain in use.
				removeFirstMatching(crosspointsInUse, crosspoint);
			}

			// Stereo and dual-link inputs also free the crosspoints of the paired layer
			InputConfig config = systemData.InputConfigs[source.InputConfigID];
			bool pairedInput = config != null && (config.StereoMode == InputStereoMode.ActiveLeft ||
				config.StereoMode == InputStereoMode.PassiveLeft || config.IsDualLinkResolution());
			if (pairedInput)
			{
				Source layerSource = patchType == RouterPatchTargetType.Video ? systemData.SourceList[dkf.Source] :
					systemData.SourceList[dkf.LinearKeySource];
				if (layerSource != null)
				{
					List<RouterPatchHelperCrosspoint> pairedCrosspoints = new List<RouterPatchHelperCrosspoint>();
					// The paired layer is the next layer ID on the same bus. If it does not exist,
					// FindCrosspointsInUse adds nothing.
					DrawingKeyFrame pairedLayer = data.GetDrawingKeyFrame(bus, dkf.LayerID + 1);
					FindCrosspointsInUse(systemData, pairedLayer, pairedCrosspoints);
					foreach (RouterCrosspoint crosspoint in pairedCrosspoints)
					{
						removeFirstMatching(crosspointsInUse, crosspoint);
					}
				}
			}

			int currentInput = upstreamInput;
			int nextDownstreamInput = upstreamInput;
			// Walks each router/next-router pair. currentInput is the input this router must
			// select, and nextDownstreamInput is the input it reaches on the next router.
			for (int pathIndex = 0; pathIndex < path.Count - 1; pathIndex++)
			{
				int routerID = path[pathIndex];
				int nextDownstreamID = path[pathIndex + 1];
				RouterData router = data.GetRouter(routerID);
				if (router == null)
					break;

				RouterCrosspoint existingCrosspoint = response.FirstOrDefault(c => c.RouterID == routerID);
				if (existingCrosspoint != null)
				{
					// A reused crosspoint only advances the walk to the input its output is
					// patched to.
					RouterPatch patch = router.Patch[existingCrosspoint.Output];
					nextDownstreamInput = currentInput = patch.DownstreamRouterInput;
				}
				else
				{
					int frameID = dkf.FrameConfig == null ? -1 : dkf.FrameConfig.FrameID;
					// First hardware input of the frame, in the same units as BuildDefaultPatch's
					// ZERO_IN. GetFirstLayerOnFrame must not return null here.
					int firstInputOnFrame = systemData.DrawingData.GetFirstLayerOnFrame(frameID).LayerID - 2;
					int x20Output = -1;
					if (router.IsX20InternalCrosspoint())
						x20Output = GetX20CrosspointOutput(bus, patchType, targetLayerID, data);

					int freeOutput = -1;
					// Takes the lowest output that is patched to the next router, lands on the
					// correct hardware input when the next hop is -1 or -2, and does not feed a
					// downstream input another layer holds.
					for (int output = 0; output < router.Outputs; output++)
					{
						RouterPatch patch = router.Patch.ContainsKey(output) ? router.Patch[output] : null;
						if (patch == null || patch.DownstreamRouterID != nextDownstreamID)
							continue;

						if (nextDownstreamID == -1 || nextDownstreamID == -2)
						{
							if (router.IsX20InternalCrosspoint())
							{
								if (router.ControlLevel != frameID)
									continue;

								if (patchType == RouterPatchTargetType.Video)
								{
									// The X20 video output must land on firstInput + index. With
									// first input 4 and X20 output 1, it must be patched to input
									// 5.
									if (patch.DownstreamRouterInput != firstInputOnFrame + x20Output)
										continue;
								}
								else if (patchType == RouterPatchTargetType.LinearKey)
								{
									// Key outputs sit 2 x layers-on-frame above the video outputs
									// but are patched to the same downstream inputs. With 4 layers
									// and first input 4, key output 9 must reach 4 + 9 - 8 = 5,
									// which matches BuildDefaultPatch's output 9.
									int keyOffset = systemData.DrawingData.GetLayersOnFrame(frameID).Count() * 2;
									if (patch.DownstreamRouterInput != firstInputOnFrame + x20Output - keyOffset)
										continue;
								}
							}
							else if (patch.DownstreamRouterInput != hardwareInput)
							{
								continue;
							}
						}

						nextDownstreamInput = patch.DownstreamRouterInput;
						if (!crosspointsInUse.Any(c => c.RouterID == nextDownstreamID && c.Input == nextDownstreamInput))
						{
							freeOutput = output;
							break;
						}
					}

					// No usable output ends the walk early, and the count check below then returns
					// null.
					if (freeOutput == -1)
						break;

					response.Add(new RouterCrosspoint() { RouterID = routerID, Output = freeOutput, Input = currentInput });
					currentInput = nextDownstreamInput;
				}
			}

			// The route is complete only if each router before the terminal has a crosspoint.
			if (response.Count == path.Count - 1)
			{
				RouterCrosspoint upstreamCrosspoint = response.FirstOrDefault(c => c.RouterID == upstreamRouterID);
				if (upstreamCrosspoint != null)
				{
					// The crosspoint on the starting router selects the source input, or the end
					// of the existing chain when one was found.
					upstreamCrosspoint.Input = upstreamInput;
					// A Cricket layer on the preview bus that is not a hardware preview also needs
					// its X20 input sent to the matching program output.
					if (dkf.HardwareType == HardwareType.Cricket && bus == MixerBus.Preview && !dkf.IsHardwarePreview)
					{
						RouterData x20InternalRouter = data.Routers.FirstOrDefault(r => r.IsX20InternalCrosspoint() &&
							r.ControlLevel == dkf.FrameConfig.FrameID);
						if (x20InternalRouter != null)
						{
							RouterCrosspoint x20Crosspoint = response.FirstOrDefault(c => c.RouterID == x20InternalRouter.ID);
							if (x20Crosspoint != null)
							{
								response.Add(new RouterCrosspoint()
								{
									RouterID = x20Crosspoint.RouterID,
									Input = x20Crosspoint.Input,
									Output = GetX20CrosspointOutput(MixerBus.Program, patchType, dkf.LayerID, data),
								});
							}
						}
					}
				}
				return response;
			}

			return null;
		}

		/// <summary>
		/// Removes at most one entry, and only one whose Equals accepts match. Entries without a
		/// Config are never removed.
		/// </summary>
		private static void removeFirstMatching(IList<RouterPatchHelperCrosspoint> crosspointList, RouterCrosspoint match)
		{
			RouterPatchHelperCrosspoint toRemove = crosspointList.FirstOrDefault(c => c.Equals(match));
			if (toRemove != null)
				crosspointList.Remove(toRemove);
		}

		public static bool SourcePatchIsValid(SystemMgr sys, MixerBus bus, int layerID)
		{
			RouterPatchCalculationData systemData = new RouterPatchCalculationData(sys);
			return SourcePatchIsValid(systemData, bus, layerID);
		}

		public static bool SourcePatchIsValid(SystemMgrClient smc, MixerBus bus, int layerID)
		{
			RouterPatchCalculationData systemData = new RouterPatchCalculationData(smc);
			return SourcePatchIsValid(systemData, bus, layerID);
		}

		/// <summary>
		/// Checks that the live crosspoints connect the layer's video source, and its linear key
		/// when one is set, back to the layer. A missing layer or video source fails the check.
		/// </summary>
		public static bool SourcePatchIsValid(RouterPatchCalculationData systemData, MixerBus bus, int layerID)
		{
			if (systemData == null || !systemData.IsValid)
				return false;

			DrawingData data = systemData.DrawingData;
			DrawingKeyFrame dkf = data.GetDrawingKeyFrame(bus, layerID);
			if (dkf == null) return false;
		
			// FrameConfig is assumed non-null. layerIndex is the layer's offset from the first
			// layer on its frame.
			int frameID = dkf.FrameConfig.FrameID;
			int layerIndex = (layerID - data.GetFirstLayerOnFrame(frameID).LayerID);

			Source videoSource = systemData.SourceList[dkf.Source];
			if (videoSource == null)
				return false;

			// A source with RouterID -1 skips the video routing check.
			if (videoSource.RouterID != -1)
			{
				InputConfig config = systemData.InputConfigs[dkf.InputConfigID];
				bool dualLinkInput = config != null && config.IsDualLinkResolution();

				if (dkf.HardwareType == HardwareType.Cricket && config != null &&
					(dualLinkInput || config.StereoMode == InputStereoMode.ActiveLeft))
				{
					// For a paired Cricket input, the upstream route is followed on the second
					// slot (index + 1). The X20 crosspoint at the first slot is then compared with
					// it.
					int index = layerIndex;
					int compareIndex = layerIndex + 1;

					//Dual-Link is implemented on two otherwise normal channels, with the two inputs
					//being passed through one into the other.
					if (dualLinkInput && 
						!LayerCricketBase.IsValidDualLinkPrimaryLayer(layerID))
					{
						// A dual-link layer that is not a valid primary is checked as the second
						// half of the pair below it.
						index = layerIndex - 1;
						compareIndex = layerIndex;
					}

					//If we did a stereo fill, and there's an existing connection 
					//to the   original source, and they are to the X20 router pair we have planned
					// to use, then this is a valid patch.
					SortedList<int, RouterPatchHelperCrosspoint> upstreamCrosspoints = 
						findExistingUpstreamConnections(systemData,
						videoSource, RouterPatchTargetType.Video, frameID, compareIndex);
					// A walk that stops before reaching the source's own router means the source
					// is not connected.
					if (upstreamCrosspoints != null && upstreamCrosspoints.Values.Any(r =>
						r.RouterID == videoSource.RouterID))
					{
						// First throws if this frame has no X20 internal router, or if the
						// upstream chain has no crosspoint on it.
						DrawingDataRouter x20Router = systemData.DrawingData.Routers.First(r => 
							r.IsX20InternalCrosspoint() && r.ControlLevel == dkf.FrameConfig.FrameID);
						RouterPatchHelperCrosspoint compareCrosspoint = upstreamCrosspoints.Values.First(p
							=> p.RouterID == x20Router.ID);

						// This mirrors FindAvailableCrosspointPath's split: the primary slot must
						// select the input one below its partner's. If the partner selects 9, the
						// primary must select 8.
						if (x20Router.Crosspoints[index] != compareCrosspoint.Input - 1)
						{
							return false;
						}
						else
						{
							// Present OK
						}
					}
					else
					{
						return false;
					}
				}
				else
				{
					SortedList<int, RouterPatchHelperCrosspoint> crosspoints =
						findExistingUpstreamConnections(systemData, videoSource, RouterPatchTargetType.Video,
						frameID, layerIndex);
					if (crosspoints == null || !crosspoints.Values.Any(r => r.RouterID == videoSource.RouterID))
					{
						return false;
					}
				}
			}

			// The key is checked only on Cricket layers with stereo off. The key path must reach
			// the layer's LinearKeyRouterID, and findExistingUpstreamConnections resolves the key
			// source's input from the video source's key name.
			if (dkf.HardwareType == HardwareType.Cricket &&
				dkf.StereoMode == InputStereoMode.Off &&
				!String.IsNullOrEmpty(dkf.LinearKeySource))
			{
				// Find the Key connection...
				// Only consider a simple key connection, not a split routed key fill at another frequency
				SortedList<int, RouterPatchHelperCrosspoint> crosspoints =
					findExistingUpstreamConnections(systemData, videoSource, RouterPatchTargetType.LinearKey,
						frameID, layerIndex);
				if (crosspoints == null || !crosspoints.Values.Any(r => r.RouterID == dkf.LinearKeyRouterID))
				{
					return false;
				}
				else
				{
					// Present OK
				}
			}

			return true;
		}

		/// <summary>
		/// Returns router IDs ordered from the source router to the hardware terminal, or null if
		/// none is reachable.
		/// </summary>
		public static List<int> FindRouterPath(RouterPatchCalculationData systemData,
			int upstreamRouterID, RouterPatchTargetType patchType, int layerFrameID, int layerIndexOnFrame)
		{
			if (systemData == null)
				return null;

			List<int> path = new List<int>();
			bool found = findRecursiveRouterPath(systemData, path,
				patchType, upstreamRouterID, layerFrameID, layerIndexOnFrame);

			if (found)
			{
				// The recursion appends terminal first, so it is reversed: -1, 7, 5 becomes [5, 7,
				// -1].
				path.Reverse();
				return path;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Walks backward along the path from the layer's hardware input, following live switch
		/// states (Crosspoints[output] is the selected input). It stops at the first router with no
		/// matching output, so the result can be a partial chain. Callers check whether it reached
		/// the source's router.
		/// </summary>
		private static SortedList<int, RouterPatchHelperCrosspoint> findExistingUpstreamConnections(RouterPatchCalculationData systemData,
			Source source, RouterPatchTargetType connectionType, int layerFrameID, int targetLayerIndex)
		{
			if (systemData == null || !systemData.IsValid)
				return null;

			// The target type cast to an int is used as the terminal ID and as the first
			// downstream ID to match.
			int throughID = (int)connectionType;

			List<int> path = FindRouterPath(systemData, source.RouterID, connectionType, layerFrameID, targetLayerIndex);
			if (path == null)
				return null;

			// Drops the terminal so only real routers are visited.
			if (path.Contains(throughID))
				path.Remove(throughID);

			SortedList<int, RouterPatchHelperCrosspoint> existingPatch = new SortedList<int, RouterPatchHelperCrosspoint>();
			int currentID     = throughID; 
			int currentOutput = source.RouterInput;
			// Hardware input of the target layer: first layer ID + index - 2.
			int currentInput  = systemData.DrawingData.GetFirstLayerOnFrame(layerFrameID).LayerID + targetLayerIndex - 2;

			List<DrawingDataRouter> routers = systemData.DrawingData.Routers;
			for (int count = 0; count < path.Count; count ++)
			{
				// Visits the path from its downstream end toward the source.
				int previousID = path[path.Count - count - 1];
				RouterData router = routers.FirstOrDefault(r => r.ID == previousID);
				if (router == null) break;

				// A result of -1 means no output on this router is patched to the current
				// downstream input.
				int output = router.FindConnectedOutput(currentID, currentInput);
				if (output == -1) break;

				//There is at least one exception to this, involving input/output connectors.
				if (previousID == source.RouterID)
				{
					int actualOutput = router.Crosspoints[output];
					if (connectionType == RouterPatchTargetType.Video)
					{
						if (actualOutput != source.RouterInput)
							break;
					}
					else if (connectionType == RouterPatchTargetType.LinearKey)
					{
						Source linearKeySource = systemData.SourceList[source.LinearKeySource];
						if (linearKeySource == null || actualOutput != linearKeySource.RouterInput)
							break;
					}
				}

				int input = router.Crosspoints[output];
				// Each crosspoint carries the source's input config, so removeFirstMatching and
				// the X20 config checks can use it.
				existingPatch.Add(router.ID, new RouterPatchHelperCrosspoint()
				{
					RouterID = router.ID, Output = output, Input = input,
					Config = systemData.InputConfigs[source.InputConfigID],
				});

				// This router's selected input becomes the downstream input to match on the router
				// upstream of it.
				currentID = router.ID;
				currentInput = input;
			}
			return existingPatch;
		}

		/// <summary>
		/// Find the existing downstream connections.
		/// </summary>
		private static SortedList<int, RouterCrosspoint> findExistingDownstreamConnections(RouterPatchCalculationData systemData,
			IList<RouterPatchHelperCrosspoint> crosspointsInUse, Source source, RouterPatchTargetType connectionType,
			MixerBus activeBus, int layerID, int targetLayerInputConfigID)
		{
			// Follows in-use crosspoints from the source along the path for as long as each hop
			// leads to the next path router. The result is keyed by router ID.
			if (systemData == null || !systemData.IsValid)
				return null;

			DrawingData data = systemData.DrawingData;
			DrawingKeyFrame dkf = data.GetDrawingKeyFrame(activeBus, layerID);
			// The layer and its FrameConfig must exist.
			int frameID = dkf.FrameConfig.FrameID;
			int layerIndex = (dkf.LayerID - data.GetFirstLayerOnFrame(frameID).LayerID);

			//Generate the path, based on source priority
			List<int> path = FindRouterPath(systemData, source.RouterID, connectionType, frameID, layerIndex);
			if (path == null || path.Count == 0) 
				return null;

			//We will travel down the path, looking for the source connection.
			//Find the connection that is in the downstream router that is in this path
			//that is connected to the end of the source.	
			int currentInput = source.RouterInput;
			InputConfig config = systemData.InputConfigs[source.InputConfigID];
			// A missing input config is logged as a warning and reported as no existing
			// connection.
			if (config == null)
			{
				string message = String.Format("Input config ID {0}, referenced by source {1}, is missing.",
					source.InputConfigID, source.Name);
				TraceQueue.Trace(message, TracingLevel.Warning);
				return null;
			}
			SortedList<int, RouterCrosspoint> response = new SortedList<int, RouterCrosspoint>();

			List<DrawingDataRouter> routers = systemData.DrawingData.Routers;
			for (int pathIndex = 0; pathIndex < path.Count - 1 /*( - 1) for next path entry lookups */; pathIndex++)
			{
				int routerID = path[pathIndex];
				int nextDownstreamRouterID = path[pathIndex + 1];
				DrawingDataRouter router = routers.FirstOrDefault(r => r.ID == routerID);
				DrawingDataRouter nextPathRouter = routers.FirstOrDefault(r => r.ID == nextDownstreamRouterID);

				if (router == null)
					break;

				bool isX20Router = false;
				// By default the terminal must be the layer's hardware input (layer ID - 2).
				int x20Output = layerID - 2;
				// For an X20 hop, the expected terminal input is the X20 output index plus the
				// downstream input of the router's lowest-keyed patch. Keys[0] requires at least
				// one patch entry.
				if (router.IsX20InternalCrosspoint() || 
					(nextPathRouter != null && nextPathRouter.IsX20InternalCrosspoint()))
				{
					isX20Router = true;

					// patch back to X20 frame router
					int off = router.Patch.Keys[0];
					x20Output = GetX20CrosspointOutput(activeBus, connectionType, layerID, data);
					x20Output += router.Patch[off].DownstreamRouterInput;
				}

				bool foundDownstreamRouter = false;
				// Only crosspoints already in use on this router that select the current input are
				// considered.
				foreach (RouterPatchHelperCrosspoint outputCrosspoint in crosspointsInUse.Where(r =>
					r.RouterID == router.ID && r.Input == currentInput))
				{
					int outputID = outputCrosspoint.Output;
					RouterPatch patch = router.Patch.ContainsKey(outputID) ? router.Patch[outputID] : null;
					if (patch != null && patch.DownstreamRouterID == nextDownstreamRouterID)
					{
						if (connectionType == RouterPatchTargetType.Video)
						{
							if (patch.DownstreamRouterID == -1 &&
								patch.DownstreamRouterInput != x20Output)
								continue;
						}
						else if (connectionType == RouterPatchTargetType.LinearKey)
						{
							if (patch.DownstreamRouterID == -2 && 
								patch.DownstreamRouterInput != x20Output)
								continue;
						}

						if (isX20Router)
						{
							// An active-left source may share an X20 hop with an active-right
							// entry whose config equals its own once the mode is set to left.
							// Other sources need a config match through the two-argument Equals.
							if (config.StereoMode == InputStereoMode.ActiveLeft)
							{
								if (outputCrosspoint.Config != null &&
									outputCrosspoint.Config.StereoMode == InputStereoMode.ActiveRight)
								{
									InputConfig stereoConfig = new InputConfig(outputCrosspoint.Config)
									{
										StereoMode = InputStereoMode.ActiveLeft
									};

									if (!config.Equals(stereoConfig))
										continue;
								}
							}
							else if (!config.Equals(outputCrosspoint.Config, false))
							{
								continue;
							}
						}

						response.Add(router.ID, new RouterCrosspoint { RouterID = router.ID, Output = outputID, Input = currentInput });
						foundDownstreamRouter = true;
						// The walk continues on the next router at the input this output feeds.
						currentInput = patch.DownstreamRouterInput;
						break;
					}
				}

				if (!foundDownstreamRouter)
				{
					break;
				}
			}

			// If no in-use crosspoint matches at the first hop, the path is retried through free
			// outputs that already select the current input. Here terminal inputs are compared
			// with the layer index, not the X20 value used above.
			if (response.Count == 0)
			{
				//Try an alternate path through unused outputs.
				for (int pathIndex = 0; pathIndex < path.Count - 1; pathIndex++)
				{
					int routerID = path[pathIndex];
					int nextDownstreamRouterID = path[pathIndex + 1];
					DrawingDataRouter router = routers.FirstOrDefault(r => r.ID == routerID);

					if (router == null)
						break;

					bool foundDownstreamRouter = false;
					for (int outputID = 0; outputID < router.Outputs; outputID++)
					{
						if (crosspointsInUse.FirstOrDefault(c => c.RouterID == routerID 
							&& c.Output == outputID) == null && router.Crosspoints[outputID] == currentInput)
						{
							RouterPatch patch = router.Patch.ContainsKey(outputID) ? router.Patch[outputID] : null;
							if (patch != null && patch.DownstreamRouterID == nextDownstreamRouterID)
							{
								if (connectionType == RouterPatchTargetType.Video)
								{
									if (patch.DownstreamRouterID == -1 &&
										patch.DownstreamRouterInput != layerIndex)
										continue;
								}
								else if (connectionType == RouterPatchTargetType.LinearKey)
								{
									if (patch.DownstreamRouterID == -2 &&
										patch.DownstreamRouterInput != layerIndex)
										continue;
								}

								response.Add(router.ID, new RouterCrosspoint { RouterID = router.ID, Output = outputID, Input = currentInput });
								foundDownstreamRouter = true;
								currentInput = patch.DownstreamRouterInput;
								break;
							}
						}
					}

					if (!foundDownstreamRouter)
					{
						break;
					}
				}
			}

			return response;
		}
		#endregion

		#region Crosspoints in use
		/// <summary>
		/// Collects the crosspoints of every routed layer on both buses, from layer ID 2 up to the
		/// key-frame count. The result can contain duplicates.
		/// </summary>
		public static List<RouterPatchHelperCrosspoint> FindCrosspointsInUse(RouterPatchCalculationData systemData)
		{
			if (systemData == null || !systemData.IsValid)
				return null;

			DrawingData data = systemData.DrawingData;

			List<RouterPatchHelperCrosspoint> response = new List<RouterPatchHelperCrosspoint>();
			int count = data.DrawingKeyFrames.Count;
			for (int layerID = 2; layerID < count; layerID++)
			{
				DrawingKeyFrame program = data.GetDrawingKeyFrame(MixerBus.Program, layerID);
				FindCrosspointsInUse(systemData, program, response);

				DrawingKeyFrame preview = data.GetDrawingKeyFrame(MixerBus.Preview, layerID);
				// A preview layer that is the same object as the program layer is not counted
				// twice.
				if (preview != null && preview != program)
					FindCrosspointsInUse(systemData, preview, response);
			}
			return response;
		}

		/// <summary>
		/// Appends one layer's crosspoints to response. It adds nothing for a layer that is hidden
		/// without a script, has no source router, shows a still, is the right eye of a stereo
		/// pair, or whose source patch is not currently valid.
		/// </summary>
		public static void FindCrosspointsInUse(RouterPatchCalculationData systemData, DrawingKeyFrame dkf, 
			List<RouterPatchHelperCrosspoint> response)
		{
			if (systemData == null || !systemData.IsValid) return;
			DrawingData data = systemData.DrawingData;

			if (dkf == null) return;
			PixelSpace space = data.GetPixelSpace(dkf.PixelSpaceID);
			if (space == null)
				return;
			if (((!dkf.Visible && dkf.LastScript == -1) || dkf.SourceRouterID == -1 || 
				!String.IsNullOrEmpty(dkf.LoadedStill)))
				return;
			
			InputConfig inputConfig = systemData.InputConfigs[dkf.InputConfigID];
			// The right eye is skipped, and so is a layer whose stereo mode differs from its input
			// config's mode.
			if (inputConfig != null && (inputConfig.StereoMode == InputStereoMode.ActiveRight ||
				inputConfig.StereoMode != dkf.StereoMode))
				return;

			MixerBus hardwareBus = (space.Scale == 1f ? MixerBus.Program : MixerBus.Preview);
			// If there's no hardware patch, yet there's a layer, nobody cares about it
			if (!SourcePatchIsValid(systemData, hardwareBus, dkf.LayerID))
				return;
			
			if (dkf.HardwareType == HardwareType.Cricket)
			{
				// X20 Crosspoints only exist on the roots of programmed pixelspaces.  If a preview layer, don't care.
				MixerBus presentationBus = (space.Scale == 1f ? MixerBus.Program : MixerBus.Preview);
				// X20 video output index of this layer, numbered on the bus that actually drives
				// it.
				int x20Output = GetX20CrosspointOutput(presentationBus, RouterPatchTargetType.Video, dkf.LayerID, data);

				// For a paired input, the primary X20 crosspoint is recorded directly, without a
				// Config. The video chain is then traced on the next slot, as in
				// SourcePatchIsValid.
				if (dkf.StereoMode == InputStereoMode.ActiveLeft || (inputConfig != null && inputConfig.IsDualLinkResolution()))
				{
					DrawingDataRouter x20Router = data.Routers.FirstOrDefault(r =>
						r.IsX20InternalCrosspoint() && r.ControlLevel == dkf.FrameConfig.FrameID);
					if (x20Router != null)
					{
						response.Add(new RouterPatchHelperCrosspoint()
						{
							RouterID = x20Router.ID,
							Output = x20Output,
							Input = x20Router.Crosspoints[x20Output],
						});
					}

					x20Output++;
				}
				else if (dkf.StereoMode == InputStereoMode.Off && !String.IsNullOrEmpty(dkf.LinearKeySource))
				{
					// The key output index is passed as the layer index, so the key chain is
					// traced against that X20 position.
					int linearKeyOutput = GetX20CrosspointOutput(presentationBus, RouterPatchTargetType.LinearKey, dkf.LayerID, data);
					Source linearKeySource = systemData.SourceList[dkf.LinearKeySource];

					SortedList<int, RouterPatchHelperCrosspoint> x20Patch = linearKeySource == null ? null :
						findExistingUpstreamConnections(systemData,
						linearKeySource, RouterPatchTargetType.LinearKey, dkf.FrameConfig.FrameID, linearKeyOutput);

					if (x20Patch != null)
					{
						response.AddRange(x20Patch.Values);
					}
				}

				// Rebuilds a Source from the layer's stored routing fields so the upstream walk
				// matches what the layer uses.
				Source source = new Source(dkf.Source, dkf.InputConfigID, dkf.SourceRouterID, dkf.SourceRouterInput);
				SortedList<int, RouterPatchHelperCrosspoint> videoPatch = findExistingUpstreamConnections(systemData,
					source, RouterPatchTargetType.Video, dkf.FrameConfig.FrameID, x20Output);

				if (videoPatch != null)
				{
					response.AddRange(videoPatch.Values);
				}
			}
			else
			{
				Source source2 = new Source(dkf.Source, dkf.InputConfigID, dkf.SourceRouterID, dkf.SourceRouterInput);
				SortedList<int, RouterPatchHelperCrosspoint> upstreamCrosspoints = findExistingUpstreamConnections(systemData,
					source2, RouterPatchTargetType.Video, dkf.FrameConfig.FrameID, dkf.LayerID - 2);

				if (upstreamCrosspoints != null)
				{
					response.AddRange(upstreamCrosspoints.Values);
				}
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Depth-first search from a router to the terminal for the target type. On success, each
		/// level appends its own ID after its downstream's ID, so response ends up terminal first.
		/// The first branch that succeeds wins, in GetDownstreamRouterIDs order, and failed
		/// branches add nothing.
		/// </summary>
		private static bool findRecursiveRouterPath(RouterPatchCalculationData systemData, 
			List<int> response, RouterPatchTargetType targetType, int upstreamMostRouterID, 
			int layerFrameID, int layerIndexOnFrame)
		{
			// We are at the X20 with no input from before, so begin at the hardware layer
			if ((targetType == RouterPatchTargetType.Video && upstreamMostRouterID == -1) ||
				(targetType == RouterPatchTargetType.LinearKey && upstreamMostRouterID == -2))
			{
				response.Add(upstreamMostRouterID);
				return true;
			}


			List<DrawingDataRouter> routers = systemData.DrawingData.Routers;
			DrawingDataRouter upstreamMostRouter = routers
				.FirstOrDefault(r => r.ID == upstreamMostRouterID);

			// An unknown router ID, or an X20 router serving another frame, cannot reach this
			// layer.
			if (upstreamMostRouter == null) return false;
			if (upstreamMostRouter.IsX20InternalCrosspoint() && 
				upstreamMostRouter.ControlLevel != layerFrameID)
				return false;

			// Build a list of downstream routers
			List<int> downStreamRouterIDs = upstreamMostRouter.GetDownstreamRouterIDs();

			int layerPortOfRouter;
			DrawingFrame targetFrame = systemData.DrawingData.Frames[layerFrameID];
			// On an X20 frame, the port is the frame's first hardware input plus the index.
			// Otherwise the index is used unchanged.
			if (targetFrame != null && targetFrame.Model.IsX20Frame())
			{
				layerPortOfRouter = systemData.DrawingData.GetFirstLayerOnFrame(layerFrameID).LayerID -
					2 + layerIndexOnFrame;
			}
			else
				layerPortOfRouter = layerIndexOnFrame;

			foreach (int routerID in downStreamRouterIDs)
			{
				DrawingDataRouter downStreamRouter = routers.FirstOrDefault(r => r.ID == routerID);
				if (downStreamRouter != null)
				{
					if (downStreamRouter.IsX20InternalCrosspoint() && 
						downStreamRouter.ControlLevel != layerFrameID)
						continue;
				}
				else
				{
					// IDs that are not routers are terminals. They are followed only if the router
					// is patched to them at the layer's port.
					if (targetType == RouterPatchTargetType.Video)
					{
						if (routerID == -1 && !upstreamMostRouter.IsPatchedTo(-1, layerPortOfRouter)) 
							continue;
					}
					else if (targetType == RouterPatchTargetType.LinearKey)
					{
						if (routerID == -2)
						{
							int output = layerPortOfRouter;
							// On an X20 router, key ports wrap within half its outputs. With 16
							// outputs, port 9 becomes 9 % 8 = 1.
							if (upstreamMostRouter.IsX20InternalCrosspoint())
								output %= upstreamMostRouter.Outputs / 2;

							if (!upstreamMostRouter.IsPatchedTo(-2, output)) 
								continue;
						}
					}
				}

				bool pathFound = findRecursiveRouterPath(systemData, response, targetType, routerID, 
					layerFrameID, layerIndexOnFrame);
				if (pathFound)
				{
					response.Add(upstreamMostRouter.ID);
					return true;
				}
			}

			return false;
	}

#region Get Output for device by type

		/// <summary>
		/// SystemMgr version. It takes the count from the frame model's layer count and finds the
		/// first layer by scanning layer IDs from 2. It returns -1 if the layer, its frame config
		/// or its model is missing, or if the offset is negative.
		/// </summary>
		public static int GetX20CrosspointOutput(MixerBus hardwareBus, RouterPatchTargetType targetType,
			int layerID, SystemMgr sys)
		{
			if (sys == null) return -1;

			LayerBase layer = sys.GetLayer(hardwareBus, layerID);
			int layerCountOnFrame;
			if (layer != null && layer.FrameConfig != null && layer.FrameConfig.ModelInfo != null)
			{
				layerCountOnFrame = layer.FrameConfig.ModelInfo.Layers;

				int firstLayer = -1;
				int frameID = layer.FrameID;

				int layerCount = sys.GetLayerCount();
				for (int i = 2; i < layerCount; i++)
				{
					LayerBase candidate = sys.GetLayer(hardwareBus, i);
					if (candidate != null && candidate.FrameID == frameID)
					{
						firstLayer = candidate.LayerID;
						break;
					}
				}

				int layerIndexOnFrame = layerID - firstLayer;
				if (layerIndexOnFrame >= 0)
				{
					return GetX20CrosspointOutput(hardwareBus, targetType, layerIndexOnFrame,
						layerCountOnFrame);
				}
			}
			return -1;
		}

		/// <summary>
		/// For Cricket, returns the offset from the first key frame in DrawingKeyFrames.Values that
		/// is on the same frame, in that collection's order. For other hardware, returns layer ID -
		/// 2. The Cricket branch assumes both layers and their FrameConfigs exist.
		/// </summary>
		public static int GetLayerIndexOnFrame(HardwareType hardwareType, RouterPatchTargetType patchType, DrawingData data,
											   MixerBus bus, int targetLayerID)
		{
			if (hardwareType == HardwareType.Cricket)
			{
				DrawingKeyFrame targetLayer = data.GetDrawingKeyFrame(bus, targetLayerID);
				DrawingKeyFrame foundLayer =
					data.DrawingKeyFrames.Values.FirstOrDefault(l => l.FrameConfig.FrameID == targetLayer.FrameConfig.FrameID);
				return ((targetLayer.LayerID) - foundLayer.LayerID);
		}
		else
		{
			return targetLayerID - 2;
		}
		}

		/// <summary>
		/// DrawingData version. It returns -1 when the layer, its FrameConfig or the frame's first
		/// layer is missing.
		/// </summary>
		public static int GetX20CrosspointOutput(MixerBus hardwareBus, RouterPatchTargetType targetType,
			int layerID, DrawingData data)
		{
			if (data == null) return -1;
			DrawingKeyFrame layer = data.GetDrawingKeyFrame(hardwareBus, layerID);

			if (layer == null || layer.FrameConfig == null)
				return -1;

			int frameID = layer.FrameConfig.FrameID;

			DrawingKeyFrame firstLayerOnFrame = data.GetFirstLayerOnFrame(frameID);
			if (firstLayerOnFrame == null)
				return -1;

			int layerIndexOnFrame = layer.LayerID - firstLayerOnFrame.LayerID;
			return GetX20CrosspointOutput(hardwareBus, targetType, layerIndexOnFrame, data.GetLayerCountOnFrame(frameID));
		}

		/// <summary>
		/// Outputs form four blocks of layerCountOnFrame: program video, preview video, program
		/// key, preview key. With 4 layers, index 1 on Preview for LinearKey gives 1 + 4 + 8 = 13.
		/// </summary>
		public static int GetX20CrosspointOutput(MixerBus hardwareBus, RouterPatchTargetType targetType,
			int layerIndexOnFrame, int layerCountOnFrame)
		{
			int crosspointID = layerIndexOnFrame;
			if (hardwareBus == MixerBus.Preview)
			{
				crosspointID = crosspointID + layerCountOnFrame;
			}

			if (targetType == RouterPatchTargetType.LinearKey)
			{
				crosspointID = crosspointID + layerCountOnFrame * 2;
			}

			return crosspointID;
		}
#endregion
		#endregion
}
}
