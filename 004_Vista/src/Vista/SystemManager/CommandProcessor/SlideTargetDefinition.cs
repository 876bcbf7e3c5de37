/*
 * Describes the target of a slide transition for a named source. It holds the timing, key frame,
 * pixel space and the layer rectangle and aspect ratio worked out for that source. BuildForSource
 * fills these from the system's input config and pixel space, using a throwaway layer to compute
 * the geometry.
 */
using System;
using System.Drawing;
using FenvoRix;
using Vista.Runtime.Serialization;
using Vista.SystemManager.Net;


namespace Vista.SystemManager.CommandProcessor
{
	[Serializable]
	public class SlideTargetDefinition
	{
		public int MixDuration { get; set; }
		public int TransitionDuration { get; set; }
		public KeyFrame TargetKf { get; set; }
		public Rectangle LayerRect { get; set; }
		public int PixelSpaceID { get; set; }
		public string SourceName { get; set; }
		public float SourceAspectRatio { get; set; }
		public SlideTransitionType TransitionType { get; set; }

		public SlideTargetDefinition()
		{
			// Both durations start at 60, and BuildForSource keeps these defaults.
			MixDuration = 60;
			TransitionDuration = 60;
		}

		public static SlideTargetDefinition BuildForSource(SystemMgr sys, string sourceName, int pixelSpaceID, KeyFrame targetKf)
		{
			SlideTargetDefinition std = new SlideTargetDefinition();
			std.SourceName = sourceName;
			std.PixelSpaceID = pixelSpaceID;
			std.TargetKf = targetKf;

			InputConfig inputConfig = sys.GetInputConfig(sourceName);
			if (inputConfig == null)
			{
				// If the system has no input config for the source, a 1280x1024 config is
				// generated so an aspect ratio and rectangle can still be worked out.
				inputConfig = VesaFormats.GenerateInputConfig(1280, 1024, false, 59.94f);
			}
			LayerBase layer = new LayerBase(-1);
			layer.ApplyPixelSpace(sys.GetPixelSpace(pixelSpaceID));
			layer.ApplySource(sourceName);
			layer.ApplyInputConfig(inputConfig);
			layer.AspectRatio = inputConfig.AspectRatio;
			std.SourceAspectRatio = layer.AspectRatio;
			// Read only after pixel space, source and input config have been applied to the layer.
			std.LayerRect = layer.GetAbsoluteRectangle();
			return std;
		}
	}
}
