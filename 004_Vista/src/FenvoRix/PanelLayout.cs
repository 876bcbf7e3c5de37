/*
 * Saves and restores the settings of each segment on a console, keyed by port ID. LearnLayout
 * snapshots every segment into SegmentConfigs. RecallLayout copies the stored type and the B and C
 * values back to each segment whose port has an entry.
 */
namespace FenvoRix
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

    using Vista.Controller;
	using Vista.Controller.Modules;
	using Vista.Runtime.Serialization;

	[Serializable]
	public class PanelLayout : Register
	{
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList SegmentConfigs = new SortedList();

		public PanelLayout()
			: base(RegTypes.Layout)
		{

		}

		public void LearnLayout(Vista.Controller.Console con)
		{
			SegmentConfig config;

			foreach(Segment segment in con.Segments.Values)
			{
				config = new SegmentConfig(segment);

				// SortedList.Add throws on an existing key, so any earlier entry for this port is
				// removed before the new snapshot is added.
				if(SegmentConfigs.ContainsKey(segment.PortID))
				{
					SegmentConfigs.Remove(segment.PortID);
				}

				SegmentConfigs.Add(config.PortID, config);
			}
		}

		public void RecallLayout(Vista.Controller.Console con)
		{
			SegmentConfig config;

			foreach(Segment segment in con.Segments.Values)
			{
				// Segments with no saved entry keep their current settings.
				if(SegmentConfigs.ContainsKey(segment.PortID))
				{
					config = (SegmentConfig)SegmentConfigs[segment.PortID];
					segment.ConfigA = (int)config.Type;
					segment.ConfigB = config.ConfigB;
					segment.ConfigC = config.ConfigC;
				}
			}
		}
	}
}
