/*
 * A typed collection of PresetItem built on CollectionBase. Adds, lookups and the indexer all go
 * through the base List with casts. A nested Enumerator wraps the base enumerator so that foreach
 * yields PresetItem. A collection can be seeded from PresetItem arrays, from BasicPreset arrays,
 * whose items are each wrapped in a new PresetItem, or from another PresetCollection.
 */
using System;
using System.Collections.Generic;

namespace Vista.SystemManager
{
	public class PresetCollection : System.Collections.CollectionBase
	{
		public PresetCollection()
		{
		}

		public PresetCollection(PresetItem[] items)
		{
			// The constructor calls the virtual AddRange, so a subclass override runs before that
			// subclass's own constructor body.
			this.AddRange(items);
		}

		public PresetCollection(BasicPreset[] items)
		{
			this.AddRange(items);
		}

		public PresetCollection(PresetCollection items)
		{
			this.AddRange(items);
		}

		public virtual void AddRange(PresetItem[] items)
		{
			// A null array throws on foreach, and CollectionBase validation rejects null items
			// with ArgumentNullException.
			foreach (PresetItem item in items)
			{
				this.List.Add(item);
			}
		}

		public virtual void AddRange(PresetCollection items)
		{
			foreach (PresetItem item in items)
			{
				this.List.Add(item);
			}
		}

		/// <summary>
		/// Each BasicPreset is wrapped in a new PresetItem, so the list never holds a preset directly.
		/// </summary>
		public virtual void AddRange(BasicPreset[] items)
		{
			foreach (BasicPreset item in items)
			{
				this.List.Add(new PresetItem(item));
			}
		}

		public virtual void Add(PresetItem value)
		{
			this.List.Add(value);
		}

		public virtual bool Contains(PresetItem value)
		{
			return this.List.Contains(value);
		}

		public virtual int IndexOf(PresetItem value)
		{
			return this.List.IndexOf(value);
		}

		public virtual void Insert(int index, PresetItem value)
		{
			this.List.Insert(index, value);
		}

		public virtual PresetItem this[int index]
		{
			// Unlike BasicPresetElementArrayList, an index outside the range throws
			// ArgumentOutOfRangeException instead of returning null.
			get { return (PresetItem)this.List[index]; }
			set { this.List[index] = value; }
		}

		public virtual void Remove(PresetItem value)
		{
			this.List.Remove(value);
		}

		/// <summary>
		/// foreach binds to this typed method, so loops over a PresetCollection get PresetItem
		/// without casting.
		/// </summary>
		public virtual PresetCollection.Enumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		public class Enumerator : System.Collections.IEnumerator
		{
			System.Collections.IEnumerator wrapped;

			public Enumerator(PresetCollection collection)
			{
				// The cast reaches the base enumerator; calling this class's own GetEnumerator
				// would build another Enumerator, which would call it again, without end.
				this.wrapped = ((System.Collections.CollectionBase)collection).GetEnumerator();
			}

			public PresetItem Current
			{
				get { return (PresetItem)(wrapped.Current); }
			}

			object System.Collections.IEnumerator.Current
			{
				get { return (PresetItem)(wrapped.Current); }
			}

			public bool MoveNext()
			{
				// Follows the base enumerator, so changing the collection during enumeration makes
				// MoveNext throw InvalidOperationException.
				return wrapped.MoveNext();
			}

			public void Reset()
			{
				wrapped.Reset();
			}
		}
	}
}
