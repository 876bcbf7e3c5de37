using System;
using System.Collections.Generic;
using System.Collections;
using FenvoRix;


namespace FenvoRix
{
	#region Input Events

	/// <summary>
	/// This holds the caller's Treatment and lists by reference, not as copies.
	/// </summary>
	public class ApplyTreatmentEventArgs : EventArgs
	{
		private Treatment treatment;        
		private ArrayList layerIDs;
		private ArrayList previewLayerIDs;

		public ApplyTreatmentEventArgs(Treatment treatment, ArrayList layerIDs, ArrayList previewLayerIDs)
		{
			this.treatment = treatment;         
			this.layerIDs = layerIDs;
			this.previewLayerIDs = previewLayerIDs;
		}

		public Treatment Treatment
		{
			get { return this.treatment; }
			set { this.treatment = value; }
		}

		public ArrayList LayerIDs
		{
			get { return this.layerIDs; }
			set { this.layerIDs = value; }
		}

		public ArrayList PreviewLayerIDs
		{
			get { return this.previewLayerIDs; }
			set { this.previewLayerIDs = value; }
		}
	}

	#endregion

	#region ArrayList / SortedList Variants

	[Serializable]
	public class PlayItemSortedList : SortedList
	{
		#region Events

		public event EventHandler Changed;

		public virtual void CopyEventsFrom(PlayItemSortedList copyFrom)
		{
			// The delegate list is copied, so both lists call the same handlers, but later
			// subscriptions on either one do not reach the other.
			this.Changed = copyFrom.Changed;
		}

		#endregion

		public PlayItemSortedList()
		{
		}
		
		/// <summary>
		/// Adds the item under its own ID. An ID of -1 takes the first
		/// free key, and the ID of the playitem is set to match the Key
		/// of the SortedList
		/// </summary>
		/// <param name="Item"></param>
		public void Add(PlayItem Item)
		{
			if (Item == null) return;

			// An item whose ID is already a key replaces that entry.
			Add(Item.ID, Item);
		}

		/// <summary>
		/// This is used when we want to be able to add to a spot - such as when loading layers
		/// </summary>
		/// <param name="Item"></param>
		public void Add(int id, PlayItem Item)
		{
			if (Item == null) return;

			//if there is already an entry with the item id, remove it
			if (this.ContainsKey(id))
				base.Remove(id);

			//if the id is automatic, find an open spot (first zero or above)
			if (id == -1)
			{
				// Example: with keys 0, 1 and 3 in use, the free id is 2.
				for (id = 0; this.ContainsKey(id); id++) ;
			}
			
			//otherwise just set the id into the Key
			Item.ID = id;
			base.Add(id, Item);
			// Changed fires once per add, including a replacement; Remove fires it only when the
			// key existed.
			OnChanged(EventArgs.Empty);
		}

		public new void Remove(int id)
		{
			if (this.ContainsKey(id))
			{
				base.Remove(id);
				OnChanged(EventArgs.Empty);
			}
		}

		public new PlayItem this[int id]
		{
			get
			{
				//cant return null if it has an ID of null...
				if (!this.ContainsKey(id))
					return null;

				// An absent id gives null rather than an exception.
				return (PlayItem)base[id];
			}
		}

		/// <summary>
		/// This looks up by key, not by position: with keys 0 and 2, index 1 returns null.
		/// </summary>
		public PlayItem GetByIndex(int Index)
		{
			//SortedList lacks the CollectionBase 'index' method so we try and emulate it here in an odd way
			return this[Index];
		}

		/// <summary>
		/// This yields PlayItem values in key order only when the static type is
		/// PlayItemSortedList; through a SortedList or IEnumerable reference, foreach yields
		/// DictionaryEntry.
		/// </summary>
		public new System.Collections.IEnumerator GetEnumerator()
		{
			return this.Values.GetEnumerator();
		}

		protected virtual void OnChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// This raises Changed for edits made to items in place, which the list cannot detect
		/// itself.
		/// </summary>
		public virtual void PerformChanged()
		{
			OnChanged(EventArgs.Empty);
		}
	}

	#endregion
}
