/*
 * An ArrayList typed for BasicPresetElement: Add and the indexer take and return that type, and
 * Remove deletes by position rather than by value.
 */
using System;
using System.Collections;

namespace Vista.SystemManager
{
	[Serializable]
	public class BasicPresetElementArrayList : ArrayList
	{
		public BasicPresetElementArrayList()
		{
		}

		public void Add(BasicPresetElement element)
		{
			base.Add(element);
		}

		public void Remove(int index)
		{
			base.RemoveAt(index);
		}

		/// <summary>
		/// Read-only through this type, and forgiving at the top end: on a 3-element list, index 3
		/// yields null, but a negative index still reaches ArrayList and throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public new BasicPresetElement this[int index]
		{
			get
			{
				if (base.Count <= index)
					return null;
				return (BasicPresetElement)base[index];
			}
		}

		public new IEnumerator GetEnumerator()
		{
			return base.GetEnumerator();
		}
	}
}
