/*
 * A serializable settings holder for smooth go transitions. Each field has a default and a plain
 * get/set property, with no validation or rules across fields, so any value set is stored as
 * given. Defaults are AlwaysOffOn mode, 60 for the mix off, mix on and morph durations, and 0.25
 * for both near thresholds. By default mix on is held until mix off completes, matches are
 * ignored, and preview is not smoothed.
 */
using System;

namespace Vista.SystemManager
{
	[Serializable]
	public class SmoothGoOptions
	{
		SmoothGoMode smoothGoMode = SmoothGoMode.AlwaysOffOn;
		int mixOffDuration = 60;
		int mixOnDuration = 60;
		bool holdMixOnUntilMixOffComplete = true;
		int morphDuration = 60;
		float nearThresholdH = 0.25f;
		float nearThresholdV = 0.25f;
		/// <summary>
		/// It has no initializer, so it starts false like any bool field.
		/// </summary>
		bool ignoreLayersNotInCue;
		bool smoothOnPreview = false;
		bool ignoreIfMatched = true;

		public SmoothGoMode SmoothGoMode
		{
			get { return smoothGoMode; }
			set { smoothGoMode = value; }
		}

		public int MixOffDuration
		{
			get { return mixOffDuration; }
			set { mixOffDuration = value; }
		}

		public int MixOnDuration
		{
			get { return mixOnDuration; }
			set { mixOnDuration = value; }
		}

		public bool HoldMixOnUntilMixOffComplete
		{
			get { return holdMixOnUntilMixOffComplete; }
			set { holdMixOnUntilMixOffComplete = value; }
		}

		public int MorphDuration
		{
			get { return morphDuration; }
			set { morphDuration = value; }
		}

		public float NearThresholdH
		{
			get { return nearThresholdH; }
			set { nearThresholdH = value; }
		}

		public float NearThresholdV
		{
			get { return nearThresholdV; }
			set { nearThresholdV = value; }
		}

		public bool IgnoreLayersNotInCue
		{
			get { return ignoreLayersNotInCue; }
			set { ignoreLayersNotInCue = value; }
		}

		public bool SmoothOnPreview
		{
			get { return smoothOnPreview; }
			set { smoothOnPreview = value; }
		}

		public bool IgnoreIfMatched
		{
			get { return ignoreIfMatched; }
			set { ignoreIfMatched = value; }
		}
	}
}
