/*
 * Captures one layer's visibility, layer ID, pixel-space ID and key frame as a value that can be
 * cloned and compared. Each constructor stores the result of Clone() on the incoming key frame
 * rather than the reference passed in. The KeyFrame setter copies into the instance already held
 * rather than replacing it. Equals needs all four values to match.
 */
using System;
using FenvoRix;

namespace Vista.SystemManager
{
	[Serializable]
	public class BasicPresetElement : ICloneable
	{
		private KeyFrame keyFrame = null;
		private bool isVisible = false;
		private int layerID = 0;
		private int pixelSpaceID;

		public int LayerID
		{
			get { return layerID; }
			set { layerID = value; }
		}

		public KeyFrame KeyFrame
		{
			get { return keyFrame; }
			// A null value is ignored, so the key frame cannot be cleared. Otherwise the values
			// are copied into the existing keyFrame, so any reference to it obtained earlier stays
			// current.
			set 
			{
				if( value != null )
					keyFrame.CopyFrom( value );
			}
		}

		public bool IsVisible
		{
			get { return isVisible; }
			set { isVisible = value; }
		}

		public int PixelSpaceID
		{
			get { return pixelSpaceID; }
			set { pixelSpaceID = value; }
		}

		public BasicPresetElement()
		{
			keyFrame = new KeyFrame();
		}

		public BasicPresetElement( LayerBase layer )
		{
			keyFrame = ( KeyFrame )layer.KeyFrame.Clone();
			isVisible = layer.IsVisible;
			layerID = layer.LayerID;
            // A layer with no pixel space is recorded with pixel-space ID 0.
            pixelSpaceID = layer.PixelSpace != null ? layer.PixelSpace.ID : 0;
		}

		public BasicPresetElement( int layerID, bool isVisible, KeyFrame keyFrame, int pixelSpaceID )
		{
			this.keyFrame = ( KeyFrame )keyFrame.Clone();
			this.isVisible = isVisible;
			this.layerID = layerID;
			this.pixelSpaceID = pixelSpaceID;
		}

		public BasicPresetElement( BasicPresetElement element )
		{
			keyFrame = ( KeyFrame )element.keyFrame.Clone();
			layerID = element.LayerID;
			isVisible = element.IsVisible;
			pixelSpaceID = element.PixelSpaceID;
		}

		#region ICloneable Members

		public object Clone()
		{
			return new BasicPresetElement( this );
		}

		#endregion

		public override bool Equals( object obj )
		{
			BasicPresetElement elem = obj as BasicPresetElement;
			if( elem == null )
				return false;

			if( isVisible != elem.isVisible )
				return false;
			// Key frame equality is decided by KeyFrame.Equals, not by reference.
			if( !keyFrame.Equals( elem.keyFrame ) )
				return false;
			if( layerID != elem.layerID )
				return false;
			if( pixelSpaceID != elem.pixelSpaceID )
				return false;

			return true;
		}

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
	}
}
