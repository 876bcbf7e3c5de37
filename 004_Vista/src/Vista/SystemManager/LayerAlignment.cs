using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting.Messaging;
using FenvoRix;
using Vista.Drawing;
using Vista.SystemManager;

namespace Vista.SystemManager
{
	public class LayerAlignment
	{
		/// <summary>
		/// Method called to process a layer alignment or resize operation
		/// </summary>
		/// <param name="layerIDs">info regarding the layers on which to apply this operation</param>
		/// <returns>sorted list of layer IDs and new key frames</returns>

		protected delegate SortedList<int, KeyFrame> LayerAlignmentHandler(List<int> layerIDs, LayerAlignmentOptions options);

		protected SystemMgr sys;

		private readonly SortedList<AlignmentEffect, LayerAlignmentHandler> alignmentHandlers;

		public LayerAlignment(SystemMgr Manager)
		{
			sys = Manager;

			alignmentHandlers = new SortedList<AlignmentEffect, LayerAlignmentHandler>();
			alignmentHandlers.Add(AlignmentEffect.SwapWindows, new LayerAlignmentHandler(swapWindows));

			alignmentHandlers.Add(AlignmentEffect.StackHorizontal, new LayerAlignmentHandler(stackHorizontal));

			alignmentHandlers.Add(AlignmentEffect.AlignLeft, new LayerAlignmentHandler(alignLeft));
			alignmentHandlers.Add(AlignmentEffect.AlignCenter, new LayerAlignmentHandler(alignCenter));
			alignmentHandlers.Add(AlignmentEffect.AlignRight, new LayerAlignmentHandler(alignRight));

			alignmentHandlers.Add(AlignmentEffect.AlignTop, new LayerAlignmentHandler(alignTop));
			alignmentHandlers.Add(AlignmentEffect.AlignMiddle, new LayerAlignmentHandler(alignMiddle));
			alignmentHandlers.Add(AlignmentEffect.AlignBottom, new LayerAlignmentHandler(alignBottom));

			alignmentHandlers.Add(AlignmentEffect.SnapRight, new LayerAlignmentHandler(snapRight));
			alignmentHandlers.Add(AlignmentEffect.SnapLeft, new LayerAlignmentHandler(snapLeft));

			alignmentHandlers.Add(AlignmentEffect.SnapTop, new LayerAlignmentHandler(snapTop));
			alignmentHandlers.Add(AlignmentEffect.SnapBottom, new LayerAlignmentHandler(snapBottom));

			//special arrangement operations
			alignmentHandlers.Add(AlignmentEffect.SizeToDisplayWidth, new LayerAlignmentHandler(sizeToDisplayWidth));
			alignmentHandlers.Add(AlignmentEffect.SizeToDisplayHeight, new LayerAlignmentHandler(sizeToDisplayHeight));
			alignmentHandlers.Add(AlignmentEffect.MakeSameWidth, new LayerAlignmentHandler(makeSameWidth));
			alignmentHandlers.Add(AlignmentEffect.MakeSameHeight, new LayerAlignmentHandler(makeSameHeight));
			alignmentHandlers.Add(AlignmentEffect.MakeHorizontalEqual, new LayerAlignmentHandler(makeHorizontalEqual));
			alignmentHandlers.Add(AlignmentEffect.HorizontalIncrement, new LayerAlignmentHandler(horizontalIncrement));
			alignmentHandlers.Add(AlignmentEffect.HorizontalDecrement, new LayerAlignmentHandler(horizontalDecrement));
			alignmentHandlers.Add(AlignmentEffect.RemoveHorizontalSpacing, new LayerAlignmentHandler(removeHorizontalSpacing));
			alignmentHandlers.Add(AlignmentEffect.MakeVerticallyEqual, new LayerAlignmentHandler(makeVerticallyEqual));
			alignmentHandlers.Add(AlignmentEffect.VerticalIncrement, new LayerAlignmentHandler(verticalIncrement));
			alignmentHandlers.Add(AlignmentEffect.VerticalDecrement, new LayerAlignmentHandler(verticalDecrement));
			alignmentHandlers.Add(AlignmentEffect.RemoveVerticalSpacing, new LayerAlignmentHandler(removeVerticalSpacing));
			alignmentHandlers.Add(AlignmentEffect.StackVertical, new LayerAlignmentHandler(stackVertical));
			alignmentHandlers.Add(AlignmentEffect.CenterHorizontal, new LayerAlignmentHandler(centerHorizontal));
			alignmentHandlers.Add(AlignmentEffect.CenterVertical, new LayerAlignmentHandler(centerVertical));
			alignmentHandlers.Add(AlignmentEffect.StackGrid, new LayerAlignmentHandler(stackGrid));
		}

		#region Public Methods

		/// <summary>
		/// Link hidden layers as slaves of the given layers wherever the master layer touches
		/// another renewal frame, and unlink slaves that no longer touch
		/// </summary>
		/// <param name="bus">mixer bus of the layers</param>
		/// <param name="layerIDs">master layer IDs</param>
		protected void createSlaveLayers(MixerBus bus, List<int> layerIDs)
		{
			// Linking only matters when there is more than one output frame to span.
			DrawingData drawingData = sys.GetDrawingData();
			if (drawingData == null) return;
			if (drawingData.Frames.Count < 2) return;

			layerIDs.Sort();

			DrawingKeyFrame dKeyFrame;
			LayerBase layer;
			Rectangle rect;
			List<int> RenewMasterFrames;
			List<int> LinkedRenewFrames;
			Rectangle spaceRect;
			PixelSpace pixelSpace;

			foreach (int layerID in layerIDs)
			{
				dKeyFrame = drawingData.GetDrawingKeyFrame(bus, layerID);
				if (dKeyFrame == null) continue;
				if (dKeyFrame.IsSlave) continue;

				layer = sys.GetLayer(bus, layerID);
				if (layer == null) continue;
				if (layer.IsBackground) continue;
				if (layer.FrameConfig == null) continue;
				if (layer.Slaves == null) continue;

				rect = layer.GetAbsoluteRectangle();

				RenewMasterFrames = new List<int>();
				LinkedRenewFrames = new List<int>();

				// Each renewal frame other than the master's own is tested against the master's
				// absolute rectangle, using the program area at scale 1 and the preview area
				// otherwise.
				foreach (int frameID in drawingData.GetMasterRenewalFrameIDs())
				{
					//ignore ourself
					if (frameID == dKeyFrame.RenewMasterFrameID) continue;

					// update
					pixelSpace = drawingData.GetPixelSpace(dKeyFrame.PixelSpaceID);

					if (pixelSpace.Scale == 1)
					{
						spaceRect = drawingData.Frames[frameID].ProgramAOR;
					}
					else
					{
						spaceRect = drawingData.Frames[frameID].PreviewAOR;
					}	

					if (RectUtils.RectanglesTouch(spaceRect, rect))
					{
						RenewMasterFrames.Add(frameID);
						LinkedRenewFrames.Add(frameID);
					}


					foreach (DrawingKeyFrame keyFrame in drawingData.DrawingKeyFrames.Values)
					{
						// A frame already served by an existing slave is dropped from the list of
						// frames still needing a new slave.
						if (LinkedRenewFrames.Contains(keyFrame.RenewMasterFrameID) && layer.Slaves.ContainsKey(keyFrame.LayerID))
						{
							LinkedRenewFrames.Remove(frameID);
							break;
						}
					}
				}

				foreach (DrawingKeyFrame keyFrame in drawingData.DrawingKeyFrames.Values)
				{
					// Layer IDs below 2 are never linked as slaves.
					if (keyFrame.LayerID >= 2)
					{
						// A hidden key frame on a frame that still needs a slave becomes that
						// slave. It copies the master's pixel space, key frame and source, and the
						// frame is then marked as served so it gets only one slave.
						if (!keyFrame.Visible && LinkedRenewFrames.Contains(keyFrame.RenewMasterFrameID))
						{
							layer.Slaves.Add(keyFrame.LayerID, new SlaveLayerConfig() {LayerID = keyFrame.LayerID});
							sys.AssignLayerToPixelSpace(keyFrame.LayerID, layer.PixelSpace.ID);
							sys.ApplyKeyFrame(bus, keyFrame.LayerID, layer.KeyFrame);
							sys.SelectSource(layer.CurSource, bus, keyFrame.LayerID);
							sys.LiveOn(bus, 1, new List<int> { keyFrame.LayerID });
							LinkedRenewFrames.Remove(keyFrame.RenewMasterFrameID);
						}

						// Slaves on frames the master no longer touches are unlinked and taken off
						// air.
						if (!RenewMasterFrames.Contains(keyFrame.RenewMasterFrameID))
						{
							if (layer.Slaves.ContainsKey(keyFrame.LayerID))
							{
								layer.Slaves.Remove(keyFrame.LayerID);
								sys.LiveOff(bus, 1, new int[] { keyFrame.LayerID });
							}
						}
					}
				}
			}
		}

		public void BumpWindows(List<int> layerIDs, LayerResizeOptions options)
		{
			if (layerIDs == null || layerIDs.Count == 0 || options == null)
				return;

			LayerBase layer;

			KeyFrame kf;

			float programScale, xDiff, yDiff;
			float hSizeDiv, aspectRatio;
			Rectangle abs;

			int newHSize, hSizeDiff, vSizeDiff;

			foreach (int id in layerIDs)
			{
				//get stuff
				layer = sys.GetLayer(options.Bus, id);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;

				kf = new KeyFrame(layer.KeyFrame);

				programScale = layer.PixelSpace.Scale;

				Rectangle pixelSpaceRect = layer.PixelSpace.Rect;

				hSizeDiv = kf.LeftCrop + kf.RightCrop;

				//this value is in program pixels
				abs = layer.GetAbsoluteRectangle();
				// A zero-height rectangle gives NaN or infinity here, so the layer's nominal ratio
				// plus its offset is used instead.
				aspectRatio = ((float) abs.Width) / abs.Height;

				if (float.IsNaN(aspectRatio) || float.IsInfinity(aspectRatio))
				{
					//this is mostly for views..
					aspectRatio = layer.AspectRatio + kf.AspectRatioOffset;
				}

				// The resize step is divided by the visible fraction (1 - left crop - right crop).
				// This lets a cropped window grow by options.HResize visible pixels. For example a
				// step of 10 with 0.5 total crop adds 20 to HSize.
				newHSize = (int)Math.Round(kf.HSize + options.HResize / (1 - hSizeDiv));
				if (newHSize < 0) newHSize = 0;
				hSizeDiff = newHSize - kf.HSize;
				// The vertical change follows the aspect ratio so the window keeps its shape.
				vSizeDiff = (int)Math.Round(hSizeDiff / aspectRatio);

				//in terms of pixelspace
				xDiff = hSizeDiff / ( pixelSpaceRect.Width / programScale);
				yDiff = vSizeDiff / ( pixelSpaceRect.Height / programScale);

				if (options.ResizeOrigin == ResizeOrigin.BottomLeft)
				{
					kf.HPos += xDiff;
					kf.VPos -= yDiff;
				}
				else if (options.ResizeOrigin == ResizeOrigin.BottomRight)
				{
					kf.HPos -= xDiff;
					kf.VPos -= yDiff;
				}
				else if (options.ResizeOrigin == ResizeOrigin.TopLeft)
				{
					kf.HPos += xDiff;
					kf.VPos += yDiff;
				}
				else if (options.ResizeOrigin == ResizeOrigin.TopRight)
				{
					kf.HPos -= xDiff;
					kf.VPos += yDiff;
				}
				kf.HSize = newHSize;

				layer.ApplyKeyFrame(kf, options.UpdateElements);
			}

			if (options.AutoLinkSlaveLayers)
			{
				createSlaveLayers(options.Bus, layerIDs);
			}
		}

		public void BumpWindows(List<int> layerIDs, LayerRepositionOptions options)
		{
			if (layerIDs == null || options == null)
				return;

			LayerBase layer;
			Rectangle rect;

			foreach (int layerID in layerIDs)
			{
				layer = sys.GetLayer(options.Bus, layerID);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;

                // Relative offsets are added as they are. Pixel offsets are first converted to
                // relative units against half the pixel-space size.
                if (options.OffsetType == LayerOffsetType.RelativeCoordiates)
                {
                    layer.KeyFrame.HPos += options.HOffset;
                    layer.KeyFrame.VPos += options.VOffset;
                }
                else if (options.OffsetType == LayerOffsetType.Pixels)
                {
                    rect = layer.PixelSpace.Rect;
                    float hOffset = getRelativeOffset(rect.Width, (int)options.HOffset);
                    layer.KeyFrame.HPos += hOffset;
                    float vOffset = getRelativeOffset(rect.Height, (int)options.VOffset);
                    layer.KeyFrame.VPos += vOffset;
                }

				layer.ApplyKeyFrame(layer.KeyFrame, options.UpdateElements);
			}

			if (options.AutoLinkSlaveLayers)
			{
				createSlaveLayers(options.Bus, layerIDs);
			}
		}

		/// <summary>
		/// Apply the alignment effect selected in the options to the given layers, either
		/// directly or as a morph over the requested duration
		/// </summary>
		/// <param name="options">alignment request information</param>

		public void ApplyLayerAlignment(LayerAlignmentOptions options)
		{
			if (options == null || sys == null) return;

			List<int> layerIDs = options.LayerIDs;
			if (layerIDs == null || layerIDs.Count == 0)
				return;

			if (!alignmentHandlers.ContainsKey(options.AlignEffect))
				return;

			LayerAlignmentHandler handler = alignmentHandlers[options.AlignEffect];
			SortedList<int, KeyFrame> newFrames = handler(layerIDs, options);

			if (newFrames != null && newFrames.Count > 0)
			{
				int layerID;
				KeyFrame keyFrame;
				LayerBase layer;
		
				foreach (KeyValuePair<int, KeyFrame> pair in newFrames)
				{
					layerID = pair.Key;
					keyFrame = pair.Value;

					if (keyFrame == null)
						continue;

					layer = sys.GetLayer(options.Bus, layerID);
					if (layer != null)
					{
						// Only windows at scale 1 with a duration over one frame are morphed. All
						// others are set at once and relinked to slaves immediately.
						if (layer.PixelSpace != null && layer.PixelSpace.Scale == 1 && options.Duration > 1)
						    layer.MorphToKeyFrame(keyFrame, options.Duration, options.UpdateElements);
						else
						{
							layer.ApplyKeyFrame(keyFrame, options.UpdateElements);
							if (options.AutoLinkSlaveLayers)
								createSlaveLayers(options.Bus, options.LayerIDs);
						}
					}
				}


			}
		}
		#endregion

		#region Handling Protected Methods

		/// <summary>
		/// Swap the content areas of two windows
		/// </summary>
		/// <param name="layerIDs">list of layer IDs, should contain exactly two entries</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> swapWindows(List<int> layerIDs, LayerAlignmentOptions options)
		{
			// Swapping needs exactly two layers. Only position and HSize are exchanged, and crops
			// and effects stay with each layer.
			if (layerIDs == null || layerIDs.Count != 2)
				return null;

			LayerBase layer1 = sys.GetLayer(options.Bus, layerIDs[0]);
			LayerBase layer2 = sys.GetLayer(options.Bus, layerIDs[1]);

			if (layer1 == null || layer2 == null)
				return null;

			KeyFrame keyFrame1 = new KeyFrame(layer1.KeyFrame);
			KeyFrame keyFrame2 = new KeyFrame(layer2.KeyFrame);
			if (keyFrame1 == null || keyFrame2 == null)
				return null;

			float tempPos = keyFrame1.HPos;
			float tempY = keyFrame1.VPos;
			int tempHSize = keyFrame1.HSize;

			keyFrame1.HPos = keyFrame2.HPos;
			keyFrame1.VPos = keyFrame2.VPos;
			keyFrame1.HSize = keyFrame2.HSize;

			keyFrame2.HPos = tempPos;
			keyFrame2.VPos = tempY;
			keyFrame2.HSize = tempHSize;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(2)
			                                      	{
			                                      		{layer1.LayerID, keyFrame1},
			                                      		{layer2.LayerID, keyFrame2}
			                                      	};

			return newFrames;
		}

		/// <summary>
		/// Align the content areas in the left bound group along the left-most edge
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> alignLeft(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float desiredHPos = 0;

			bool setDesisred = false;

			for (int i=0; i<layerIDs.Count; i++)
			{
				int id = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, id);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;
				if (layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absLeft = (rect.Left - (float) pixelSpace.Rect.Left)/(pixelSpace.Rect.Width/2f) - 1;

				//the first window is where the left edge of the rest of the windows should move to
				if (!setDesisred)
				{
					setDesisred = true;
					desiredHPos = absLeft;
					continue;
				}

				KeyFrame newFrame = new KeyFrame(layer.KeyFrame);

				newFrame.HPos = desiredHPos;
				// HPos is the window center, so adding half the width in relative units puts its
				// left edge on the target.
				newFrame.HPos += rect.Width / 2f / (pixelSpace.Rect.Width / 2f);

				newFrames.Add(id, newFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Align the content areas in the horizontal center bound group along the center of the first entry in the list
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> alignCenter(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count < 2)
				return null;

			// Center alignment copies the first layer's HPos, so all windows share its center even
			// when sizes differ.
			KeyFrame desiredKeyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerIDs[0]);
			if (desiredKeyFrame == null)
				return null;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			// start with the second object
			for (int i = 1; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (keyFrame != null)
				{
					keyFrame.HPos = desiredKeyFrame.HPos;
					newFrames.Add(layerID, keyFrame);
				}
			}

			return newFrames;
		}

		/// <summary>
		/// Align the content areas in the right bound group along the right-most edge
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> alignRight(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float desiredHPos = 0;

			bool setDesisred = false;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;
				if (layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absRight = (rect.Right - (float) pixelSpace.Rect.Left)/(pixelSpace.Rect.Width/2f) - 1;

				//the first window is where the right edge of the rest of the windows should move to
				if (!setDesisred)
				{
					setDesisred = true;
					desiredHPos = absRight;
					continue;
				}

				KeyFrame newFrame = new KeyFrame(layer.KeyFrame);
				newFrame.HPos = desiredHPos;
				newFrame.HPos -= rect.Width / 2f / (pixelSpace.Rect.Width / 2f);

				newFrames.Add(layerID, newFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Align the content areas in the top bound group along the top-most edge
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> alignTop(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float desiredVPos = 0;

			bool setDesisred = false;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;
				if (layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absTop = (rect.Top - (float) pixelSpace.Rect.Top)/(pixelSpace.Rect.Height/2f) - 1;

				//the first window is where the top edge of the rest of the windows should move to
				if (!setDesisred)
				{
					setDesisred = true;
					desiredVPos = absTop;
					continue;
				}

				KeyFrame newFrame = new KeyFrame(layer.KeyFrame);
				newFrame.VPos = desiredVPos;
				newFrame.VPos += (rect.Height/2f)/(pixelSpace.Rect.Height/2f);

				newFrames.Add(layerID, newFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Align the content areas in the vertical center bound group along the center of the first entry in the list
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> alignMiddle(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count < 2)
				return null;

			KeyFrame desiredKeyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerIDs[0]);
			if (desiredKeyFrame == null)
				return null;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			// start with the second object
			for (int i = 1; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (keyFrame != null)
				{
					keyFrame.VPos = desiredKeyFrame.VPos;
					newFrames.Add(layerID, keyFrame);
				}
			}

			return newFrames;
		}

		/// <summary>
		/// Align the content areas in the bottom bound group along the bottom-most edge
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> alignBottom(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float desiredVPos = 0;

			bool setDesisred = false;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;
				if (layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absBottom = (rect.Bottom - (float) pixelSpace.Rect.Top)/(pixelSpace.Rect.Height/2f) - 1;

				//the first window is where the bottom edge of the rest of the windows should move to
				if (!setDesisred)
				{
					setDesisred = true;
					desiredVPos = absBottom;
					continue;
				}

				KeyFrame newFrame = new KeyFrame(layer.KeyFrame);
				newFrame.VPos = desiredVPos;
				newFrame.VPos -= (rect.Height/2f)/(pixelSpace.Rect.Height/2f);

				newFrames.Add(layerID, newFrame);
			}

			return newFrames;
		}


		/// <summary>
		/// Snap all content areas to the right-most edge in individual window of the pixel space.
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> snapRight(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (layer == null || layer.PixelSpace == null || keyFrame == null) continue;

				Rectangle layerRect = layer.GetAbsoluteRectangle();
				Rectangle pixelSpaceRect = layer.PixelSpace.Rect;

				// winRight is really the pixel-space center. Dividing by the half width maps the
				// new center into relative units.
				int winRight = (int) ((float) (pixelSpaceRect.Width/2f) + pixelSpaceRect.Left);
				// The new center is the right edge minus half the window width.
				int newWinRight = (int) ((float) (layerRect.Width/2f) + (pixelSpaceRect.Right - layerRect.Width));
				keyFrame.HPos = (newWinRight - winRight) / (float)(winRight - pixelSpaceRect.Left);

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Snap all content areas to the left-most edge of their individual window in the pixel space.
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> snapLeft(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (layer == null || layer.PixelSpace == null || keyFrame == null) continue;

				Rectangle layerRect = layer.GetAbsoluteRectangle();
				Rectangle pixelSpaceRect = layer.PixelSpace.Rect;

				int winRight = (int) ((float) (pixelSpaceRect.Width/2f) + pixelSpaceRect.Left);
				int newWinLeft = (int) (layerRect.Width/2f) + pixelSpaceRect.Left;
				keyFrame.HPos = (newWinLeft - winRight) / (float)(winRight - pixelSpaceRect.Left);

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Snap all content areas to the top-most edge of their individual window in the pixel space.
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> snapTop(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (layer == null || layer.PixelSpace == null || keyFrame == null) continue;

				Rectangle layerRect = layer.GetAbsoluteRectangle();
				Rectangle pixelSpaceRect = layer.PixelSpace.Rect;

				// With the space's own origin, a center at half the window height from the top
				// maps to h/H - 1.
				float winTop = (pixelSpaceRect.Height/2f);
				float newWinTop = (float) (layerRect.Height/2f);
				keyFrame.VPos = (newWinTop) / winTop - 1;

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Snap all content areas to the bottom-most edge in individual window of the pixel space.
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to align</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> snapBottom(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (layer == null || layer.PixelSpace == null || keyFrame == null) continue;

				Rectangle layerRect = layer.GetAbsoluteRectangle();
				Rectangle pixelSpaceRect = layer.PixelSpace.Rect;

				int winTop = (int) ((float) (pixelSpaceRect.Height/2f) + pixelSpaceRect.Top);
				// The new center sits half a window height above the pixel-space bottom.
				int newWinTop = (int) (float) ((float) (layerRect.Height/2f) + (pixelSpaceRect.Bottom - layerRect.Height));
				keyFrame.VPos = (newWinTop - winTop) / (float)(winTop - pixelSpaceRect.Top);

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}



		/// <summary>
		/// Size the layer to display only the width in the layer
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to size</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> sizeToDisplayWidth(List<int> layerIDs, LayerAlignmentOptions options)
		{
			new LayerBase(-1);
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);
			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (layer == null || layer.PixelSpace == null || keyFrame == null) continue;

				Rectangle pixelSpaceRect = layer.PixelSpace.Rect;

				// center the layer window in the pixel space
				keyFrame.HPos = 0;
				keyFrame.VPos = 0;

				// Remove any borders and shadows
				keyFrame.BorderThickness = 0;
				keyFrame.ShadowVOffset = 0;
				keyFrame.ShadowHOffset = 0;
				keyFrame.ShadowHSize = 0;
				keyFrame.BorderShapeSource = ShapeSource.Rectangle;

				// determine the needed hSize
				float cropCorrection = keyFrame.LeftCrop + keyFrame.RightCrop;
				// convert from pixels to the current pixel space
				float conv = pixelSpaceRect.Width / layer.PixelSpace.Scale;

				if (cropCorrection > 0 && cropCorrection < 1)
					keyFrame.HSize = (int) Math.Ceiling(conv/(1 - cropCorrection));
				else // not cropped or already > 50% or < 0%
					keyFrame.HSize = (int) Math.Ceiling(conv);

				// The extra unit covers rounding so no gap is left at an edge.
				keyFrame.HSize = keyFrame.HSize + 1;

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Size the layer to display only the Height in the layer
		/// </summary>
		/// <param name="layerIDs">list of layer IDs to size</param>
		/// <returns>sorted list of layer IDs and the new settings for each</returns>
		protected SortedList<int, KeyFrame> sizeToDisplayHeight(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);
			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (layer == null || layer.PixelSpace == null || keyFrame == null) continue;

				Rectangle pixelSpaceRect = layer.PixelSpace.Rect;

				keyFrame.VPos = 0;

				// determine the needed to display vSize
				float corVHSize = keyFrame.HSize / (layer.AspectRatio + keyFrame.AspectRatioOffset);
				corVHSize = corVHSize*(1 - (keyFrame.TopCrop + keyFrame.BottomCrop));
				float diff = keyFrame.HSize / corVHSize;
				// convert from pixels to the current pixel space
				keyFrame.HSize = (int) Math.Ceiling(((float) (pixelSpaceRect.Height*diff)/layer.PixelSpace.Scale)) + 1;

				newFrames.Add(layerID, keyFrame);
			}
			return newFrames;
		}

		/// <summary>
		/// Make all selected layers the same HSize as the first layer
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> makeSameWidth(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count <= 1)
				return new SortedList<int, KeyFrame>();

			int desiredHSize = 0;

			bool setDesiredHSize = false;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (keyFrame != null)
				{
					if (!setDesiredHSize)
					{
						setDesiredHSize = true;
						desiredHSize = keyFrame.HSize;
					}
					else
					{
						keyFrame.HSize = desiredHSize;
						newFrames.Add(layerID, keyFrame);
					}
				}
			}

			return newFrames;
		}

		/// <summary>
		/// Make all selected layers the same VSize as the first layer
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> makeSameHeight(List<int> layerIDs, LayerAlignmentOptions options)
		{
			float desiredHSize = 0;

			bool setDesiredHSize = false;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);
				if (keyFrame != null && layer != null)
				{
					if (!setDesiredHSize)
					{
						// The first layer's height is HSize over its nominal aspect ratio,
						// ignoring AspectRatioOffset. The others are widened to match that height
						// by their own ratio.
						desiredHSize = keyFrame.HSize / layer.AspectRatio;
						setDesiredHSize = true;
					}
					else
					{
						keyFrame.HSize = (int) (desiredHSize*layer.AspectRatio);
						newFrames.Add(layerID, keyFrame);
					}
				}
			}

			return newFrames;
		}

		/// <summary>
		/// Do a horizontal adjustment so that the gap between the windows is equal to the first one 
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> makeHorizontalEqual(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count < 3)
				return null;

			LayerBase layer1 = sys.GetLayer(options.Bus, layerIDs[0]);
			LayerBase layer2 = sys.GetLayer(options.Bus, layerIDs[1]);
			if (layer1 == null || layer1.KeyFrame == null || layer2 == null || layer2.KeyFrame == null)
				return null;

			Rectangle rect1 = layer1.GetAbsoluteRectangle();
			Rectangle rect2 = layer2.GetAbsoluteRectangle();

			// The gap between the first two windows, in absolute pixels, sets the spacing for
			// every later window.
			int desiredGap = rect2.Left - rect1.Right;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			int previousRight = rect2.Right;

			for (int i = 2; i < layerIDs.Count; i++)
			{
				LayerBase layer = sys.GetLayer(options.Bus, layerIDs[i]);
				if (layer == null || layer.PixelSpace == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle pixelSpaceRect = pixelSpace.Rect;
				Rectangle layerRect = layer.GetAbsoluteRectangle();

				int desiredLeft = previousRight + desiredGap;
				int hOffset = desiredLeft - layerRect.Left;

				float relativeHOffset = (hOffset / (pixelSpaceRect.Width/2f));

				KeyFrame newFrame = new KeyFrame(layer.KeyFrame);
				newFrame.HPos += relativeHOffset;

				newFrames.Add(layer.LayerID, newFrame);

				// The running right edge uses the shifted rectangle, so each gap builds on the
				// position already set.
				previousRight = layerRect.Right + hOffset;
			}

			return newFrames;
		}

		/// <summary>
		/// Move each following window further right, increasing the step by 0.01 relative units per window
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> horizontalIncrement(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count <= 1)
				return null;

			// The step grows by 0.01 per window. For example, the second through fourth windows
			// move 0.01, 0.02 and 0.03.
			float relativePixelOffset = 0.01f;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 1; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);

				if (keyFrame == null)
					continue;

				keyFrame.HPos += relativePixelOffset;
				relativePixelOffset += 0.01f;

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Move each following window further left, increasing the step by 0.01 relative units per window
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> horizontalDecrement(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count <= 1)
				return null;

			float relativePixelOffset = 0.01f;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 1; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);

				if (keyFrame == null)
					continue;

				keyFrame.HPos -= relativePixelOffset;
				relativePixelOffset += 0.01f;

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Remove all horizontal spacing between each layer
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> removeHorizontalSpacing(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float desiredHPos = 0;

			bool setDesisred = false;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int id = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, id);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;
				if (layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absRight = (rect.Right - (float)pixelSpace.Rect.Left) / (pixelSpace.Rect.Width / 2f) - 1;

				//the right edge of the first window is where the left edge of the next window should move to
				if (!setDesisred)
				{
					setDesisred = true;
					desiredHPos = absRight;
					continue;
				}

				KeyFrame newFrame = new KeyFrame(layer.KeyFrame);
				newFrame.HPos = desiredHPos;

				float offset = rect.Width / 2f / (pixelSpace.Rect.Width / 2f);

				newFrame.HPos += offset;

				newFrames.Add(id, newFrame);

				// The next window's left edge starts at this window's new right edge, which is the
				// center plus half the width.
				desiredHPos = newFrame.HPos + offset;
			}

			return newFrames;
		}

		/// <summary>
		/// Do a vertical adjustment so that the gap between the windows is equal to the first one in the group
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> makeVerticallyEqual(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count < 3)
				return null;

			float desiredGap = 0;
			float desiredPosition = 0;

			LayerBase layer1 = sys.GetLayer(options.Bus, layerIDs[0]);
			LayerBase layer2 = sys.GetLayer(options.Bus, layerIDs[1]);

			if (layer1 == null || layer2 == null)
				return null;

			// The gap here is the absolute difference in VPos centers, not the space between
			// edges. Every window after the first is then placed one gap further down.
			desiredGap = Math.Abs(layer1.KeyFrame.VPos - layer2.KeyFrame.VPos);
			desiredPosition = layer1.KeyFrame.VPos;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 1; i < layerIDs.Count; i++)
			{
				desiredPosition += desiredGap;

				int id = layerIDs[i];

				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, id);
				if (keyFrame != null)
				{
					keyFrame.VPos = desiredPosition;
					newFrames.Add(id, keyFrame);
				}
			}

			return newFrames;
		}

		/// <summary>
		/// Move each following window further down, increasing the step by 0.01 relative units per window
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> verticalIncrement(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count <= 1)
				return null;

			float relativePixelOffset = 0.01f;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 1; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);

				if (keyFrame == null)
					continue;

				keyFrame.VPos += relativePixelOffset;
				relativePixelOffset += 0.01f;

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Move each following window further up, increasing the step by 0.01 relative units per window
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> verticalDecrement(List<int> layerIDs, LayerAlignmentOptions options)
		{
			if (layerIDs == null || layerIDs.Count <= 1)
				return null;

			float relativePixelOffset = 0.01f;

			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			for (int i = 1; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = sys.GetKeyFrameFromLayer(options.Bus, layerID);

				if (keyFrame == null)
					continue;

				keyFrame.VPos -= relativePixelOffset;
				relativePixelOffset += 0.01f;

				newFrames.Add(layerID, keyFrame);
			}

			return newFrames;
		}

		/// <summary>
		/// Remove all vertical spacing between each layer
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> removeVerticalSpacing(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float desiredVPos = 0;

			bool setDesisred = false;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int id = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, id);
				if (layer == null) continue;
				if (layer.PixelSpace == null) continue;
				if (layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absLeft = (rect.Bottom - (float)pixelSpace.Rect.Top) / (pixelSpace.Rect.Height / 2f) - 1;

				//the bottom edge of the first window is where the top edge of the next window should move to
				if (!setDesisred)
				{
					setDesisred = true;
					desiredVPos = absLeft;
					continue;
				}

				KeyFrame newFrame = new KeyFrame(layer.KeyFrame);
				newFrame.VPos = desiredVPos;

				float offset = rect.Height / 2f / (pixelSpace.Rect.Height / 2f);

				newFrame.VPos += offset;

				newFrames.Add(id, newFrame);

				desiredVPos = newFrame.VPos + offset;
			}

			return newFrames;
		}

		/// <summary>
		/// Stack the windows on a single line
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> stackHorizontal(List<int> layerIDs, LayerAlignmentOptions options)
		{
			float desiredLeft = 0;
			float desiredTop = 0;

			bool setDesired = false;

			LayerBase tempLayer = new LayerBase(-1);

			// makeSameHeight leaves out the first layer, so it is added back here. The indexer
			// throws if any selected layer had no key frame.
			SortedList<int, KeyFrame> newFrames = makeSameHeight(layerIDs, options);
			newFrames.Add(layerIDs[0], sys.GetKeyFrameFromLayer(options.Bus, layerIDs[0]));

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = newFrames[layerID];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				if (keyFrame == null || layer == null || layer.PixelSpace == null) continue;

				// A scratch layer applies the new key frame so the resized window's width can be
				// measured before placing it.
				tempLayer.ApplyPixelSpace((PixelSpace) layer.PixelSpace.Clone());
				tempLayer.ApplyKeyFrame(keyFrame);
				tempLayer.AspectRatio = layer.AspectRatio;

				Rectangle rect = tempLayer.GetAbsoluteRectangle();
				float offset = rect.Width/2f/(tempLayer.PixelSpace.Rect.Width/2f);

				if (!setDesired)
				{
					setDesired = true;
					desiredLeft = keyFrame.HPos + offset;
					desiredTop = keyFrame.VPos;
				}
				else
				{
					keyFrame.VPos = desiredTop;
					keyFrame.HPos = desiredLeft;

					keyFrame.HPos += offset;
					// Adds a fixed 0.02 relative gap between windows in the row.
					keyFrame.HPos += .02F;

					desiredLeft = keyFrame.HPos + offset;
				}
			}

			return newFrames;
		}

		/// <summary>
		/// Stack the windows in a single column, giving them the width of the first window
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> stackVertical(List<int> layerIDs, LayerAlignmentOptions options)
		{
			float desiredLeft = 0;
			float desiredTop = 0;

			bool setDesired = false;

			LayerBase tempLayer = new LayerBase(-1);

			if (layerIDs == null || layerIDs.Count <= 1)
				return new SortedList<int, KeyFrame>();

			SortedList<int, KeyFrame> newFrames = makeSameWidth(layerIDs, options);
			newFrames.Add(layerIDs[0], sys.GetKeyFrameFromLayer(options.Bus, layerIDs[0]));

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int layerID = layerIDs[i];
				KeyFrame keyFrame = newFrames[layerID];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				if (keyFrame == null || layer == null || layer.PixelSpace == null) continue;

				tempLayer.ApplyPixelSpace((PixelSpace) layer.PixelSpace.Clone());
				tempLayer.ApplyKeyFrame(keyFrame);
				tempLayer.AspectRatio = layer.AspectRatio;

				Rectangle rect = tempLayer.GetAbsoluteRectangle();
				float offset = rect.Height/2f/(tempLayer.PixelSpace.Rect.Height/2f);

				if (!setDesired)
				{
					setDesired = true;
					// In this method desiredLeft holds the next VPos and desiredTop holds the
					// shared HPos. A fixed 0.05 gap is added below each window.
					desiredLeft = keyFrame.VPos + offset;
					desiredTop = keyFrame.HPos;
				}
				else
				{
					keyFrame.HPos = desiredTop;
					keyFrame.VPos = desiredLeft;

					keyFrame.VPos += offset;
					keyFrame.VPos += .05F;

					desiredLeft = keyFrame.VPos + offset;
				}

			}


			return newFrames;
		}

		protected SortedList<int, KeyFrame> stackGrid(List<int> layerIDs, LayerAlignmentOptions options)
		{
			
			// Uses options.LayerCount rather than layerIDs.Count throughout, so LayerCount must
			// not exceed layerIDs.Count or indexing layerIDs[i] throws. With no array size given,
			// the grid height is the square root rounded down and the width is the count divided
			// by the height, rounded up. For example 5 layers gives sqrt 2.23, so height 2, width 3, and
			// room for 6.
			SortedList<int, KeyFrame> arrangedFrames = new SortedList<int, KeyFrame>(options.LayerCount);

			int width = options.ArraySize.Width;
			int height = options.ArraySize.Height;


			//if no array size is given, find one based on the layer count
			if (width == 0 && height == 0)
			{
				double result = Math.Sqrt(options.LayerCount);
				height = (int)result;
				width = (int)result;

				width = (options.LayerCount + height - 1) / height;
			}

			int hSize = getHSize(options);
			float aspectRatio = 0;

			// aspectRatio stays 0 when no layer is usable, and LetterboxWithinPixelSpace returns
			// -1 with false so the layer's own ratio is used instead.
			bool resizeVertically = getNewAspectRatio(options, hSize, ref aspectRatio);

			float FirstWinHPos = 0, FirstWinVPos = 0, prevWinHPos = 0, prevWinVPos = 0, hSpacing = 0, vSpacing = 0;

			for (int i = 0; i < options.LayerCount; i++)
			{
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);

				if (layer == null || layer.PixelSpace == null || layer.KeyFrame == null)
					continue;

				//the first layer
				if (i == 0)
				{
					LayerBase tempLayer = new LayerBase(-1);
					tempLayer.ApplyPixelSpace(layer.PixelSpace);
					tempLayer.ApplyKeyFrame(layer.KeyFrame);
					// A scratch layer holds the target size so the first window's absolute
					// rectangle can be measured without touching the real layer.
					tempLayer.KeyFrame.HSize = hSize; //ensure square
					tempLayer.KeyFrame.AspectRatioOffset = 0f;
					tempLayer.AspectRatio = resizeVertically ? aspectRatio : layer.AspectRatio + layer.KeyFrame.AspectRatioOffset;


					Rectangle layerAbs = tempLayer.GetAbsoluteRectangle();

					// Half the window size, expressed in relative units, is used both as the
					// offset from the -1 edge and as half of each grid step.
					vSpacing = (layerAbs.Height / 2f) / (layer.PixelSpace.Rect.Height / 2f);
					hSpacing = (layerAbs.Width / 2f) / (layer.PixelSpace.Rect.Width / 2f);

					if (options.HResizeSetting == LayerAlignmentHResizing.FitToPixelSpace)
					{
						FirstWinHPos = -1 + hSpacing;
					}
					else
					{
						FirstWinHPos = layer.KeyFrame.HPos;
					}

					if (options.VResizeSetting == LayerAlignmentVResizing.FitToPixelSpace)
					{
						FirstWinVPos = -1 + vSpacing;
					}
					else
					{
						FirstWinVPos = layer.KeyFrame.VPos;
					}

					prevWinHPos = FirstWinHPos;
					prevWinVPos = FirstWinVPos;

					
				}
				//any layer beyond the grid is moved outside the pixel space
				else if (i >= width * height)
				{
					// Layers past width*height are parked just outside the pixel space, above or
					// below depending on which half they currently sit in. 1.1 plus the half
					// height keeps the whole window past the -1..1 edge.
					prevWinVPos = layer.KeyFrame.VPos > 0
					              	? 1.1f + vSpacing
					              	: (float) (-1.1 - vSpacing);
					prevWinHPos = layer.KeyFrame.HPos;
				}
				//hpos reset and next row of objects
				else if (i % width == 0)
				{
					prevWinHPos = FirstWinHPos;
					// Positions are centers in a -1..1 space, so stepping a full window needs
					// twice the half-size spacing.
					prevWinVPos += vSpacing * 2;
				}
				else
				{
					prevWinHPos += hSpacing * 2;
				}

				KeyFrame changedFrame = new KeyFrame(layer.KeyFrame);
				changedFrame.HPos = prevWinHPos;
				changedFrame.VPos = prevWinVPos;
				changedFrame.HSize = hSize;

				if (resizeVertically)
				{
					changedFrame.AspectRatioOffset = (aspectRatio - layer.AspectRatio);
				}

				arrangedFrames.Add(layerID, changedFrame);

			}

			return arrangedFrames;
		}

		/// <summary>
		/// Picks the aspect ratio all grid windows should share and returns whether windows must be
		/// reshaped vertically. FitToPixelSpace divides the scaled pixel-space height by the row
		/// count and returns at the first usable layer. Largest and smallest scan every usable
		/// layer, and i == 0 seeds the value from the first layer only if that layer is usable.
		/// </summary>
		private bool getNewAspectRatio(LayerAlignmentOptions options, int hSize, ref float aspectRatio)
		{
			int numLayers = options.LayerCount;
			List<int> layerIDs = options.LayerIDs;

			if (options.VResizeSetting == LayerAlignmentVResizing.FitToPixelSpace)
			{
				aspectRatio = -1f;
				return false;
			}

			for (int i = 0; i < numLayers; i++)
			{
				//get layers
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				if (layer == null || layer.KeyFrame == null || layer.PixelSpace == null) continue;

				KeyFrame keyFrame = layer.KeyFrame;
				float layerAspectRatio = layer.AspectRatio + keyFrame.AspectRatioOffset;

				//calculate the new vsize of the layer
				if (options.VResizeSetting == LayerAlignmentVResizing.FitToPixelSpace)
				{
					PixelSpace space = layer.PixelSpace;
					float availHeight = space.Rect.Height / space.Scale;
					float vSize = availHeight / getGridSize(options).Height;
					aspectRatio = hSize / vSize;
					return true;
				}
				//the aspect ratio needs to match the layer which has the largest apsect ratio (ie widest layer)
				else if (options.VResizeSetting == LayerAlignmentVResizing.LargestAR)
				{
					if (layerAspectRatio > aspectRatio || i == 0)
					{
						aspectRatio = layerAspectRatio;
					}
				}
					//the aspect ratio needs to match the layer which has the smallest apsect ratio (ie tallest layer)
				else if (options.VResizeSetting == LayerAlignmentVResizing.SmallestAR)
				{
					if (layerAspectRatio < aspectRatio || i == 0)
					{
						aspectRatio = layerAspectRatio;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Picks the common HSize for the grid. MakeSameWidth and FitToPixelSpace return at the
		/// first usable layer. For example a 1920 wide space at scale 1 across 3 columns gives 640.
		/// Largest and smallest scan every layer. The result is 0 when no layer is usable.
		/// </summary>
		private int getHSize(LayerAlignmentOptions options)
		{
			int numLayers = options.LayerCount;
			List<int> layerIDs = options.LayerIDs;

			int hSize = 0;

			for (int i = 0; i < numLayers; i++)
			{
				//get info
				int layerID = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, layerID);
				if (layer == null || layer.KeyFrame == null || layer.PixelSpace == null) continue;

				KeyFrame keyFrame = layer.KeyFrame;
				//make same
				if (options.HResizeSetting == LayerAlignmentHResizing.FirstLayer)
				{
					return keyFrame.HSize;
				}
				//find hsize to fit
				else if (options.HResizeSetting == LayerAlignmentHResizing.FitToPixelSpace)
				{
					PixelSpace space = layer.PixelSpace;
					int availWidth = (int)(space.Rect.Width / space.Scale);
					return availWidth / getGridSize(options).Width;
				}
				//the hsize needs to match the layer which has the largest hsize (ie widest layer)
				if (options.HResizeSetting == LayerAlignmentHResizing.LargestLayer)
				{
					if (keyFrame.HSize > hSize || i == 0)
					{
						hSize = keyFrame.HSize;
					}
				}
					//the hsize needs to match the layer which has the smallest hsize (ie narrowest layer)
				else if (options.HResizeSetting == LayerAlignmentHResizing.SmallestLayer)
				{
					if (keyFrame.HSize < hSize || i == 0)
					{
						hSize = keyFrame.HSize;
					}
				}
			}

			//return 0 if there isnt a value set. hsize should never be 0
			return hSize;
		}

		/// <summary>
		/// Returns the grid columns and rows, derived from the layer count when no array size is given.
		/// </summary>
		private Size getGridSize(LayerAlignmentOptions options)
		{
			int width = options.ArraySize.Width;
			int height = options.ArraySize.Height;
			if (width == 0 && height == 0)
			{
				height = (int)Math.Sqrt(options.LayerCount);
				width = (options.LayerCount + height - 1) / height;
			}
			return new Size(width, height);
		}

		/// <summary>
		/// Horizontally Center the objects on a single bounding box which covers all movingObject
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> centerHorizontal(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float left = 0f;
			float right = 0f;

			bool setLeftRight = false;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int id = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, id);
				if (layer == null || layer.PixelSpace == null || layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absRight = (rect.Right - (float) pixelSpace.Rect.Left)/(pixelSpace.Rect.Width/2f) - 1;
				float absLeft = (rect.Left - (float) pixelSpace.Rect.Left)/(pixelSpace.Rect.Width/2f) - 1;

				//the first window starts the bounding box
				if (!setLeftRight)
				{
					setLeftRight = true;
					left = absLeft;
					right = absRight;
				}
				else
				{
					if (absLeft < left) left = absLeft;
					if (absRight > right) right = absRight;
				}
			}

			// The midpoint of the combined bounding box is subtracted from every window, which
			// puts the group's center at 0.
			float avg = (right + left)/2;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int id = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, id);
				if (layer != null && layer.PixelSpace != null && layer.KeyFrame != null)
				{
					KeyFrame newKeyFrame = new KeyFrame(layer.KeyFrame);
					newKeyFrame.HPos -= avg;

					newFrames.Add(id, newKeyFrame);
				}
			}

			return newFrames;
		}

		/// <summary>
		/// Vertically Center the objects on a single bounding box which covers all movingObject
		/// </summary>
		/// <param name="layerIDs"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected SortedList<int, KeyFrame> centerVertical(List<int> layerIDs, LayerAlignmentOptions options)
		{
			SortedList<int, KeyFrame> newFrames = new SortedList<int, KeyFrame>(layerIDs.Count);

			float top = 0f;
			float bottom = 0f;

			bool setBottomTop = false;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int id = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, id);
				if (layer == null || layer.PixelSpace == null || layer.KeyFrame == null) continue;

				PixelSpace pixelSpace = layer.PixelSpace;
				Rectangle rect = layer.GetAbsoluteRectangle();

				// convert the absolute position to the current pixel space
				float absBottom = (rect.Bottom - (float) pixelSpace.Rect.Top)/(pixelSpace.Rect.Height/2f) - 1;
				float absTop = (rect.Top - (float) pixelSpace.Rect.Top)/(pixelSpace.Rect.Height/2f) - 1;

				//the first window starts the bounding box
				if (!setBottomTop)
				{
					setBottomTop = true;
					top = absTop;
					bottom = absBottom;
				}
				else
				{
					if (absTop < top) top = absTop;
					if (absBottom > bottom) bottom = absBottom;
				}
			}

			float avg = (bottom + top)/2;

			for (int i = 0; i < layerIDs.Count; i++)
			{
				int id = layerIDs[i];
				LayerBase layer = sys.GetLayer(options.Bus, id);
				if (layer != null && layer.PixelSpace != null && layer.KeyFrame != null)
				{
					KeyFrame newKeyFrame = new KeyFrame(layer.KeyFrame);
					newKeyFrame.VPos -= avg;

					newFrames.Add(id, newKeyFrame);
				}
			}

			return newFrames;
		}

		protected float getRelativeOffset(int total, int pixelOffset)
		{
			// Converts pixels to relative units where the full span is 2. For example 96 pixels in
			// a 1920 span gives 0.1.
			return pixelOffset/(float) (total / 2f);
		}

		/// <summary>
		/// Returns the union bounds of the rectangles, or an empty rectangle for a null or empty
		/// list.
		/// </summary>
		protected Rectangle getOutsideRect(ArrayList rects)
		{
			if (rects == null || rects.Count == 0) return new Rectangle(0, 0, 0, 0);

			Rectangle rect = (Rectangle) rects[0];
			int top = rect.Top;
			int left = rect.Left;
			int bottom = rect.Bottom;
			int right = rect.Right;

			for (int i = 1; i < rects.Count; i++)
			{
				Rectangle r = (Rectangle) rects[i];

				if (r.Top < top) top = r.Top;
				if (r.Left < left) left = r.Left;
				if (r.Bottom > bottom) bottom = r.Bottom;
				if (r.Right > right) right = r.Right;
			}

			return new Rectangle(left, top, right - left, bottom - top);
		}

		#endregion
	}
}
