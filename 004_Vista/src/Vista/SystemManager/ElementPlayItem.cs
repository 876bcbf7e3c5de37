using System;
using System.Collections;

using Vista.Peripherals.MachineControl;
using Vista.Diagnostics;
using FenvoRix;
using Vista.Runtime.Serialization;

namespace Vista.SystemManager
{
	[Serializable]
	public class ElementPlayItem : ElementSource
	{
		#region Members

		/// <summary>
		/// Keys are cue offsets within the element and values are TimeCode trigger points;
		/// SortedList keeps them ordered by offset.
		/// </summary>
		[RegularXmlArray(typeof(TimeCode), KeyType=typeof(int))]
		public SortedList TimeTriggers = new SortedList();

		public int PlayItemID = - 1;
		public bool PlayItemEnabled = true;

		#endregion

		#region Constructors

		public ElementPlayItem() { }
		public ElementPlayItem(ElementBase copyFrom) { CopyFrom(copyFrom); }

		#endregion

		#region Overrides

		public override object Clone()
		{
			return new ElementPlayItem(this);
		}

		public override void CopyFrom(ElementBase e)
		{
			base.CopyFrom(e);
			ElementPlayItem ep = e as ElementPlayItem;

			if(ep != null)
			{
                PlayItemID = ep.PlayItemID;
                PlayItemEnabled = ep.PlayItemEnabled;

				// Triggers are deep-copied with new TimeCode objects so edits to the copy do not
				// change the source; null values are dropped.
				TimeTriggers.Clear();
                for (int i = 0; i < ep.TimeTriggers.Count; i++)
                {
                    int key = (int)ep.TimeTriggers.GetKey(i);
					TimeCode val = ep.TimeTriggers[key] as TimeCode;
					if(val != null)
						TimeTriggers.Add(key,new TimeCode(val));
				}
			}
		}

		public override bool Equals(object obj)
		{
			ElementPlayItem ep = obj as ElementPlayItem;
			if(ep == null) return false;

			if(ep.PlayItemEnabled != this.PlayItemEnabled)return false;
			if(ep.PlayItemID != this.PlayItemID)return false;
			if(ep.TimeTriggers.Count!=this.TimeTriggers.Count)return false;

			// Both lists are sorted by key, so a position-by-position compare matches keys and
			// trigger times pairwise.
			for (int i = 0; i < this.TimeTriggers.Count; i++)
			{
                object key1 = this.TimeTriggers.GetKey(i);
                object key2 = ep.TimeTriggers.GetKey(i);
				if((int)key1 != (int)key2) return false;

				TimeCode v1 = (TimeCode)this.TimeTriggers[key1];
				TimeCode v2 = (TimeCode)ep.TimeTriggers[key2];
				if(!v1.Equals(v2))return false;
			}

			return base.Equals(obj);
		}

		/// <summary>
		/// Hash comes from the base only, which keeps equal objects hashing alike even though
		/// Equals also compares triggers.
		/// </summary>
		public override int GetHashCode() 
		{
			return base.GetHashCode();
		}

		public override void InsertCue(int cueOffset, int count)
		{
			base.InsertCue(cueOffset,count);
			// Trigger keys are cue offsets, so they are shifted to stay tied to the same cues
			// after an insert or remove.
			insertAndMove(TimeTriggers,cueOffset,count);
		}

		public override void RemoveCue(int cueOffset, int count)
		{
			base.RemoveCue(cueOffset,count);
			removeAndMove(TimeTriggers,cueOffset,count);
		}

		/// <summary>
		/// Associate a cue number with a time-based control trigger.
		/// </summary>
		/// <param name="cue">Cue to associate trigger with.  This is the cue immediately following the trigger.</param>
		/// <param name="time">Tracker point to associate with cue.</param>
		public void AddTimeTrigger(int cue, TimeCode time)
		{
			if(this.TimeTriggers != null)
			{
				// Removing first means a repeated cue replaces its trigger instead of making
				// SortedList.Add throw on a duplicate key.
				RemoveTimeTrigger(cue);
                this.TimeTriggers.Add(cue, time);
			}
		}
		
		public void RemoveTimeTrigger(int cue)
		{
			if(this.TimeTriggers != null && this.TimeTriggers.ContainsKey(cue))
			{
                this.TimeTriggers.Remove(cue);
			}
		}

		public override bool IsValid(SystemMgr sys)
		{
			if(KeyFrames.Count == 0)
				return false;

			if(sys.PlayItems[PlayItemID] == null)
				return false;

			return base.IsValid(sys);
		}

		protected override bool isContentMatched(SystemMgr sys, LayerBase layer, int cueOffset)
		{
			if(!base.isContentMatched(sys,layer,cueOffset)) return false;
			// A disabled play item needs no machine state, so the base match is enough.
			if(!PlayItemEnabled)return true;

			// playItem is already loaded, make sure it's not stopped
			PlayItem pi = sys.GetPlayItem(PlayItemID);
			if(pi == null || sys.MachineHAL == null)return false;

			PlayItemStatus s = sys.MachineHAL.GetPlayItemStatus(pi);

			// Before the first cue and past the last the machine must be stopped; for cues in
			// between it must be playing.
			if(cueOffset<=0)
			{
				if(s != PlayItemStatus.Stopped)return false;
			}
			else if(cueOffset >= NumCues)
			{
				if(s != PlayItemStatus.Stopped)return false;
			}
			else
			{
				if(s != PlayItemStatus.Playing)return false;
			}
			return true;
		}

		protected override bool loadContent(SystemMgr sys, LayerBase layer, int cueOffset)
		{
			try
			{
				// Base content is reloaded only when it does not already match, so a matched layer
				// is not disturbed.
				if(!base.isContentMatched(sys,layer,cueOffset))
					if(!base.loadContent(sys,layer,cueOffset)) return false;

				if(!PlayItemEnabled) return true;

				bool master = isPlayItemMaster(sys,layer.LastScript,cueOffset);
						
				PlayItem pi = sys.GetPlayItem(PlayItemID);
				if(sys.MachineHAL == null || pi == null) return false;

				if(cueOffset <= 0)	// first
				{
					sys.MachineHAL.Cue(new PlayItem[]{pi});
				}
                else if (cueOffset < NumCues)    // Middle and last
                {
                    PlayItemStatus piStatus = sys.MachineHAL.GetPlayItemStatus(pi);
                    if (piStatus != PlayItemStatus.Playing)
                    {
                        // Only the master element drives the machine; a non-master still waits the
                        // preroll so timing stays in step.
                        if (master && piStatus != PlayItemStatus.Stopped) 
                        {
                            TimeCode tc = GetDrivingTimeCodeAtCueOffset(cueOffset);
                            if (tc == null)
                                tc = pi.InTime;
                            // Cue point backs off by the preroll frames so the machine is up to
                            // speed when it reaches the trigger time.
                            tc = tc.Subtract(pi.PrerollFrames);
                            sys.MachineHAL.Cue(pi.MachineFlags, tc);
                            // A short pause gives the machine time to take the cue before the play
                            // command.
                            System.Threading.Thread.Sleep(33);
                        }

                        if (master) sys.MachineHAL.Play(new PlayItem[] { pi });

                        // Waits preroll frames times 60 for NTSC or 50 otherwise, in milliseconds;
                        // e.g. 5 preroll frames on NTSC sleeps 300 ms.
                        int delay = pi.PrerollFrames;
                        delay *= pi.FPS == FieldRate.NTSC ? 60 : 50;
                        System.Threading.Thread.Sleep(delay);
                    }
                }
				return true;
			}
			catch(Exception ex)
			{
				// Any failure while driving the machine is logged as a warning and reported as a
				// failed load rather than thrown.
				TraceQueue.Trace("Exception loading playItem element content: " + ex.Message, TracingLevel.Warning, this);
				return false;
			}
		}

		protected void onTimeTrigger(object state)
		{
			int cue = (int)state;

			if(sys == null || !PlayItemEnabled) return;

			LayerBase layer = sys.GetLayer(StartLayer);
			if(layer == null) return;

			// The trigger only advances the layer if this element is still current, the layer is
			// visible and it still sits at the cue the trigger was set for.
			if(layer.LastElement != this) return;
			if(!layer.IsVisible) return;
			if(layer.LastCueOffset != cue) return;

			// Advance this layer, we are at cue.
			sys.RunScript(layer.LastScript,layer.LastCueOffset + 1);
		}

        /// <summary>
        /// Gets the last TimeCode trigger before cueOffset, or null if there are none
        /// outside of the element.
        /// </summary>
        public TimeCode GetDrivingTimeCodeAtCueOffset(int cueOffset)
        {
            // Searches back from cueOffset down to 0 so the nearest trigger at or before the cue
            // wins.
            for (int i = cueOffset; i >= 0; i--)
            {
                if (TimeTriggers.ContainsKey(i))
                    return TimeTriggers[i] as TimeCode;
            }
            return null;
        }

        /// <summary>
        /// Determines if this element should interact with the machine when a cue is fired.
        /// </summary>
        /// <param name="sys">SystemMgr instance</param>
        /// <param name="scriptID">ScriptID of this element</param>
        /// <param name="cueOffset">Cue offset of this element - 0-indexed from beginning of sequence.</param>
        /// <returns>false if element should not interact with machine (another element in same sequence will this cue), otherwise true.</returns>
        protected bool isPlayItemMaster(SystemMgr sys, int scriptID, int cueOffset)
        {
            int absoluteCue;
            ScriptFile sf;
            ArrayList elementsAtCue;

            // With no system or script file there is nothing to compete with, so this element acts
            // as master.
            if (sys == null)
                return true;

            sf = sys.GetScriptFile(scriptID);
            if (sf == null)
                return true;

            // Get elements at similar cue offsets.
            // Ensure there is not another element with a PlayItem source at this cue.
            // Or if another element is playing the same PlayItem but wants to time trigger,
            // ensure this element is outranked by ElementPlayItem with a trigger.
            absoluteCue = StartCue + cueOffset;
            elementsAtCue = sf.GetElementsIntersectingCue(absoluteCue);
            for (int i = 0; i < elementsAtCue.Count; i++)
            {
                ElementPlayItem ePlayItem;

                if (!(elementsAtCue[i] is ElementPlayItem))
                    continue;

                ePlayItem = elementsAtCue[i] as ElementPlayItem;
                // This element and elements with a different play item are skipped here.
                if (ePlayItem == this || ePlayItem.PlayItemID != PlayItemID)
                    continue;

                // Priority is decided by the trigger set for the next cue, the one this cue leads
                // into.
                int nextCueOffset = cueOffset + 1;
                if (TimeTriggers.ContainsKey(nextCueOffset))
                {
                    // If this element's TimeCode is greater than or equal to the other's,
                    // then this element shouldn't interact with the machine.
                    if (ePlayItem.TimeTriggers.ContainsKey(nextCueOffset))
                    {
                        TimeCode tc1 = TimeTriggers[nextCueOffset] as TimeCode;
                        TimeCode tc2 = ePlayItem.TimeTriggers[nextCueOffset] as TimeCode;
                        // On equal trigger times the element on the higher layer wins, so two
                        // elements cannot both claim master.
                        if (tc1 >= tc2 && (!(tc2 >= tc1) || ePlayItem.StartLayer > StartLayer))
                            return false;
                        // The other element's TimeCode is greater.  This element can interact with the machine.
                    }
                    else
                    {
                        // This element has a TimeCode but other element does not.
                        // This element has a higher priority.
                        return true;
                    }
                }
                else    // This one doesn't have a TimeCode.  Other element can interact.
                {
                    // Only if other element has higher layer.
                    if (ePlayItem.StartLayer > StartLayer)
                        return false;
                }
            }
            return true;
        }
		#endregion
	}
}
