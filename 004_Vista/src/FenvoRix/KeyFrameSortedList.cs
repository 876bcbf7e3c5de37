using System;
using System.Collections;

namespace FenvoRix
{
	[Serializable]
	public class KeyFrameSortedList : System.Collections.SortedList
	{
		public KeyFrameSortedList()
		{
		}

		/// <summary>
		/// A null key frame is ignored. A frame already at this offset is replaced, and a clone is
		/// stored, so later changes to the argument do not reach the list.
		/// </summary>
		public void Add(int CueOffset, KeyFrame KeyFrame)
		{
			if(KeyFrame == null)
				return;

			// This assumes that the inbound keyframe is the preferable
			// keyframe to use...
			if(base.ContainsKey(CueOffset))
				base.Remove(CueOffset);

			base.Add(CueOffset, KeyFrame.Clone());
		}

		public void Remove(int CueOffset)
		{
			if(base.ContainsKey(CueOffset))
				base.Remove(CueOffset);
		}

		public KeyFrame this[int CueOffset]
		{
			get
			{
				if(!base.ContainsKey(CueOffset))
					return null;

				return (KeyFrame)base[CueOffset];
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.Values.GetEnumerator();
		}

		/// <summary>
		/// Shifts the frames found at offsets index and above up by count. The stack hands
		/// the highest offsets back first, so each frame moves before a lower one could land on its
		/// key.
		/// </summary>
		public void Insert(int index, int count)
		{
			// Just move stuff down, easiest way would be to push the keyframes
			// on a stack, remove them from the list, down the keys by the count
			// and then add the keyframes back to the list...
			System.Collections.Stack kf = new System.Collections.Stack();

			// Pull out the keys that are affected...
			foreach(int k in this.Keys)
			{
				if(k >= index)
					kf.Push(k);
			}

			while(kf.Count > 0)
			{
				int key = (int)kf.Pop();

				KeyFrame frame = this[key];
				this.Remove(key);
				// Any frame that was at key + count has already been moved up, so nothing is lost.
				this.Add(key + count, frame);
			}
		}
	} // End class
} // End namespace
