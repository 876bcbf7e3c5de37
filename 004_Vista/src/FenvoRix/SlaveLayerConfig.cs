using System;

namespace FenvoRix
{
	/// <summary>
	/// A class used to specify the way a slave layer should be rendered in Slave layer mode, overriding
	/// certain characteristics of the layer used to represent this layer.
	/// </summary>
	[Serializable]
	public class SlaveLayerConfig
	{
		public string Content = string.Empty;
		public int PixelSpaceID;
		/// <summary>
		/// Defaults to 3 for the parameterless constructor; the layerID constructors replace it.
		/// </summary>
		public int LayerID = 3;
		public float HOffset = 0.0f;
		public float VOffset = 0.0f;
		public SlaveLayerFlags OverrideFlags = SlaveLayerFlags.None;
		public SlaveLayerConfig(int layerID)
		{
			LayerID = layerID;
		}

		/// <summary>
		/// Content is left as an empty string here.
		/// </summary>
		public SlaveLayerConfig(int layerID, float hOffset, float vOffset, int pixelSpaceID, 
			SlaveLayerFlags overrideFlags)
		{
			this.PixelSpaceID = pixelSpaceID;
			this.LayerID = layerID;
			this.HOffset = hOffset;
			this.VOffset = vOffset;
			this.OverrideFlags = overrideFlags;
		}

		/// <summary>
		/// A null source leaves every field at its default.
		/// </summary>
		public SlaveLayerConfig(SlaveLayerConfig copyFrom)
		{
			CopyFrom(copyFrom);
		}

		public SlaveLayerConfig()
		{
		}

		/// <summary>
		/// Shallow copy: Content is shared by reference, which is harmless since strings are
		/// immutable.
		/// </summary>
		public void CopyFrom(SlaveLayerConfig copyFrom)
		{
			if (copyFrom == null)
				return;
			Content = copyFrom.Content;
			PixelSpaceID = copyFrom.PixelSpaceID;
			LayerID = copyFrom.LayerID;
			HOffset = copyFrom.HOffset;
			VOffset = copyFrom.VOffset;
			OverrideFlags = copyFrom.OverrideFlags;
		}

		public void ClearOverrideFlags()
		{
			OverrideFlags = SlaveLayerFlags.None;
		}

		public void SetOverrideFlag(SlaveLayerFlags flag, bool enable)
		{
			if (enable)
				OverrideFlags |= flag;
			else
				OverrideFlags &= ~flag;
		}

		/// <summary>
		/// True when any bit of flag is set, not all of them; with None it is always false.
		/// </summary>
		public bool IsOverrideFlagSet(SlaveLayerFlags flag)
		{
			return ((flag & OverrideFlags) > 0);
		}
	}
}
