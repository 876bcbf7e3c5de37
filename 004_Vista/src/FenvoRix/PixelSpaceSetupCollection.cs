/*
 * Wraps CollectionBase as a list typed to PixelSpaceSetup, with each typed member forwarding to
 * the base's List or InnerList and casting on read.
 */
using System;
using System.Collections;

namespace FenvoRix
{
    [Serializable()]
	public class PixelSpaceSetupCollection : CollectionBase
	{
		public virtual bool IsFixed { get { return false; } }
		public virtual bool IsReadOnly { get { return false; } }
		/// <summary>
		/// The getter casts the stored object, so an item of another type placed in the list by
		/// other means throws InvalidCastException here.
		/// </summary>
		public virtual PixelSpaceSetup this[int index] { get { return (PixelSpaceSetup)List[index]; } set { List[index] = value; } }

		public virtual int IndexOf(PixelSpaceSetup item) { return List.IndexOf(item); }
		public virtual int Add(PixelSpaceSetup item) { return List.Add(item); }
		public virtual void Remove(PixelSpaceSetup item) { List.Remove(item); }
		public virtual void CopyTo(Array array, int index) { List.CopyTo(array, index); }

		/// <summary>
		/// AddRange writes straight to InnerList, so unlike Add and Insert it skips
		/// CollectionBase's OnInsert and OnValidate hooks.
		/// </summary>
		public virtual void AddRange(PixelSpaceSetupCollection collection) { InnerList.AddRange(collection); }
		public virtual void AddRange(PixelSpaceSetup[] collection) { InnerList.AddRange(collection); }

		public virtual bool Contains(PixelSpaceSetup item) { return List.Contains(item); }
		public virtual void Insert(int index, PixelSpaceSetup item) { List.Insert(index, item); }
	}
}
