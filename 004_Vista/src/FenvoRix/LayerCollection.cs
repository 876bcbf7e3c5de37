namespace FenvoRix
{
	/// <summary>
	/// The layers of a hardware layer, in the order they were added; a layer's index is its ID.
	/// </summary>
	public class LayerCollection : System.Collections.CollectionBase
	{
		public virtual void Add(LayerBase value)
		{
			// Null values are silently ignored, as in OutputCollection.
			if (value != null) this.List.Add(value);
		}

		public virtual LayerBase this[int index]
		{
			get
			{
				// Out-of-range reads return null instead of throwing, but the setter still throws.
				if (index < 0 || index >= this.Count) return null;
				return ((LayerBase)this.List[index]);
			}
			set
			{
				this.List[index] = value;
			}
		}
	}
}
