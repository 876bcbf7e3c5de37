/*
 * Treatment is a KeyFrame that carries one on/off flag per group of keyframe values, plus an ID
 * and a Name. Matches compares another keyframe only on the groups whose flags are on.
 * ApplyTreatment copies only those groups onto a target keyframe and leaves the rest of the target
 * as it was. Equals compares the name, ID and flags before deferring to KeyFrame equality, and the
 * Treatment overload of CopyFrom carries the same name, ID and flags across before copying the
 * keyframe data.
 */
using System;
using System.Xml.Serialization;
using System.Data.Linq;

namespace FenvoRix
{
	/// <summary>
	/// A treatment is just a keyframe with some of values turned off.
	/// This is the overriding feature, we can also specify an ID
	/// that applies for an application, and a player name (not really needed
	/// because instances are connected per player, so treatments themselves never need names)
	/// </summary>
	[Serializable]
	public class Treatment : KeyFrame
	{
		public Treatment()
			: base()
		{
		}

		/// <summary>
		/// Passing false gives a treatment that matches every keyframe and changes nothing when
		/// applied, since every check and every copy is guarded by a flag.
		/// </summary>
		public Treatment(bool enableAll)
			: base()
		{
			SetAll(enableAll);
		}

		/// <summary>
		/// Only the keyframe data is taken from kf; every flag keeps its default of true, and ID
		/// and Name keep their defaults.
		/// </summary>
		public Treatment(KeyFrame kf)
		{
			base.CopyFrom(kf);
		}

		/// <summary>
		/// Because t is typed Treatment, this call binds to the Treatment overload of CopyFrom, so
		/// the flags, ID and Name come along as well as the keyframe data.
		/// </summary>
		public Treatment(Treatment t)
		{
			this.CopyFrom(t);
		}

		#region Treatment Fields
		/// <summary>
		/// ID and Index start at -1. ID takes part in Equals and CopyFrom, while Index takes part
		/// in neither.
		/// </summary>
		public int ID = -1;
		public int Index = -1;
		public String Name = System.String.Empty;
		public bool DurationActive = true;
		/// <summary>
		/// Reads true only when both HPosActive and VPosActive are on; setting it writes the same
		/// value to both.
		/// </summary>
		public bool PositionActive
		{
			get
			{
				return (HPosActive && VPosActive);
			}
			set
			{
				this.HPosActive = this.VPosActive = value;
			}
		}
		public bool HPosActive = true;
		public bool VPosActive = true;
		public bool SizeActive = true;
		public bool CloneActive = true;
		public bool CropActive = true;
		public bool BorderActive = true;
		public bool ShadowActive = true;
		public bool AspectRatioActive = true;
		public bool ZoomPanActive = true;
		public bool TransparencyActive = true;
		#endregion

		/// <summary>
		/// sets all the active pieces of the treatment to a given value
		/// </summary>
		/// <param name="enable"></param>
		public void SetAll(bool enable)
		{
			// PositionActive has no field of its own, so setting HPosActive and VPosActive covers
			// it.
			this.DurationActive = enable;
			this.HPosActive = enable;
			this.VPosActive = enable;
			this.SizeActive = enable;
			this.CloneActive = enable;
			this.CropActive = enable;
			this.BorderActive = enable;
			this.ShadowActive = enable;
			this.AspectRatioActive = enable;
			this.ZoomPanActive = enable;
			this.TransparencyActive = enable;
		}

		#region Copy, get, and apply functions

		/// <summary>
		/// The copy carries the flags, ID and Name as well as the keyframe values, through the
		/// Treatment constructor.
		/// </summary>
		public override Object Clone()
		{
			Treatment t = new Treatment(this);
			return t;
		}

		/// <summary>
		/// Reached when the argument is typed KeyFrame, even if it holds a Treatment: only keyframe
		/// values are copied, and this treatment's flags, ID and Name stay as they were.
		/// </summary>
		public override void CopyFrom(KeyFrame kf)
		{
			base.CopyFrom(kf);
		}

		/// <summary>
		/// Returns false at the first difference in any enabled group and true when no enabled
		/// group differs. For example, with only TransparencyActive on, any keyframe with the same
		/// Transparency matches, whatever its position or crop.
		/// </summary>
		public bool Matches(KeyFrame kf)
		{
			//do some brute force equivalent checks
			if (DurationActive)
			{
				if (Duration != kf.Duration)
					return false;
			}

			if (HPosActive)
			{
				if (HPos != kf.HPos)
					return false;
			}

			if (VPosActive)
			{
				if (VPos != kf.VPos)
					return false;
			}

			// The size group compares HSize alone.
			if (SizeActive)
			{
				if (HSize != kf.HSize)
					return false;
			}

			if (CloneActive)
			{
				if (CloneMode != kf.CloneMode)
					return false;
				if (CloneOffset != kf.CloneOffset)
					return false;
			}

			if (CropActive)
			{
				if (TopCrop != kf.TopCrop)
					return false;
				if (LeftCrop != kf.LeftCrop)
					return false;
				if (BottomCrop != kf.BottomCrop)
					return false;
				if (RightCrop != kf.RightCrop)
					return false;
			}

			if (BorderActive)
			{
				if (BorderRed != kf.BorderRed)
					return false;
				if (BorderGreen != kf.BorderGreen)
					return false;
				if (BorderBlue != kf.BorderBlue)
					return false;
				if (BorderInsideSoftness != kf.BorderInsideSoftness)
					return false;
				if (BorderOutsideSoftness != kf.BorderOutsideSoftness)
					return false;
				if (BorderLumaOSTop != kf.BorderLumaOSTop)
					return false;
				if (BorderLumaOSLeft != kf.BorderLumaOSLeft)
					return false;
				if (BorderLumaOSBot != kf.BorderLumaOSBot)
					return false;
				if (BorderLumaOSRight != kf.BorderLumaOSRight)
					return false;
				if (BorderThickness != kf.BorderThickness)
					return false;
				if (BorderFillSource != kf.BorderFillSource)
					return false;
				if (BorderTileMode != kf.BorderTileMode)
					return false;
				if (BorderTextureType != kf.BorderTextureType)
					return false;
				if (BorderTextureFile != kf.BorderTextureFile)
					return false;
				if (BorderShapeSource != kf.BorderShapeSource)
					return false;
				if (BorderShape != kf.BorderShape)
					return false;
				if (BorderShapeFile != kf.BorderShapeFile)
					return false;
			}

			if (ShadowActive)
			{
				if (ShadowHOffset != kf.ShadowHOffset)
					return false;
				if (ShadowVOffset != kf.ShadowVOffset)
					return false;
				if (ShadowTransparency != kf.ShadowTransparency)
					return false;
				if (ShadowSoftness != kf.ShadowSoftness)
					return false;
				if (ShadowHSize != kf.ShadowHSize)
					return false;
				if (ShadowVSize != kf.ShadowVSize)
					return false;
				if (ShadowRed != kf.ShadowRed)
					return false;
				if (ShadowGreen != kf.ShadowGreen)
					return false;
				if (ShadowBlue != kf.ShadowBlue)
					return false;
			}

			if (AspectRatioActive)
			{
				if (AspectRatioOffset != kf.AspectRatioOffset)
					return false;
			}

			if (ZoomPanActive)
			{
				if (Zoom != kf.Zoom)
					return false;
				if (PanH != kf.PanH)
					return false;
				if (PanV != kf.PanV)
					return false;
			}

			if (TransparencyActive && Transparency != kf.Transparency)
				return false;

			//otherwise it passed all tests
			return true;
		}

		/// <summary>
		/// Flags are compared one by one; PositionActive needs no check of its own because it is
		/// derived from HPosActive and VPosActive.
		/// </summary>
		public override bool Equals(object obj)
		{
			Treatment t = obj as Treatment;

			if (t == null)
				return false;

			if (Name != t.Name)
				return false;
			if (ID != t.ID)
				return false;

			if (DurationActive != t.DurationActive)
				return false;
			if (HPosActive != t.HPosActive)
				return false;
			if (VPosActive != t.VPosActive)
				return false;
			if (SizeActive != t.SizeActive)
				return false;
			if (CloneActive != t.CloneActive)
				return false;
			if (CropActive != t.CropActive)
				return false;
			if (BorderActive != t.BorderActive)
				return false;
			if (ShadowActive != t.ShadowActive)
				return false;
			if (AspectRatioActive != t.AspectRatioActive)
				return false;
			if (ZoomPanActive != t.ZoomPanActive)
				return false;
			if (TransparencyActive != t.TransparencyActive)
				return false;


			//check the KeyFrame now
			return base.Equals(obj);
		}

		/// <summary>
		/// The hash comes from KeyFrame alone, so treatments that differ only in name, ID or flags
		/// share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public void CopyFrom(Treatment t)
		{
			this.ID = t.ID;
			this.Name = t.Name;

			this.DurationActive = t.DurationActive;
			this.HPosActive = t.HPosActive;
			this.VPosActive = t.VPosActive;
			this.SizeActive = t.SizeActive;
			this.CloneActive = t.CloneActive;
			this.CropActive = t.CropActive;
			this.BorderActive = t.BorderActive;
			this.ShadowActive = t.ShadowActive;
			this.AspectRatioActive = t.AspectRatioActive;
			this.ZoomPanActive = t.ZoomPanActive;
			this.TransparencyActive = t.TransparencyActive;

			base.CopyFrom(t);
		}

		/// <summary>
		/// Used to apply a treatment to one of the treatment fields.  Before applying must create and treatment using
		/// the Player.GetTreatmentForField(fieldID) 
		/// Modifies the desired keyframe copying in the data of the treatment
		/// </summary>
		public void ApplyTreatment(KeyFrame kf)
		{
			// The target is written group by group, with the same grouping as Matches. For
			// example, after SetAll(false) and CropActive = true, only the four crop values reach
			// kf. If every flag is off, kf is never touched.
			if (DurationActive)
				kf.Duration = Duration;
			if (HPosActive)
				kf.HPos = HPos;
			// SizeActive copies HSize only, in line with the check in Matches.
			if (SizeActive)
				kf.HSize = HSize;
			if (VPosActive)
				kf.VPos = VPos;
			if (CloneActive)
			{
				kf.CloneMode = CloneMode;
				kf.CloneOffset = CloneOffset;
			}
			if (CropActive)
			{
				kf.LeftCrop = LeftCrop;
				kf.RightCrop = RightCrop;
				kf.TopCrop = TopCrop;
				kf.BottomCrop = BottomCrop;
			}
			if (BorderActive)
			{
				kf.BorderRed = BorderRed;
				kf.BorderGreen = BorderGreen;
				kf.BorderBlue = BorderBlue;
				kf.BorderInsideSoftness = BorderInsideSoftness;
				kf.BorderOutsideSoftness = BorderOutsideSoftness;
				kf.BorderLumaOSTop = BorderLumaOSTop;
				kf.BorderLumaOSLeft = BorderLumaOSLeft;
				kf.BorderLumaOSBot = BorderLumaOSBot;
				kf.BorderLumaOSRight = BorderLumaOSRight;
				kf.BorderThickness = BorderThickness;
				kf.BorderFillSource = BorderFillSource;
				kf.BorderTileMode = BorderTileMode;
				kf.BorderTextureType = BorderTextureType;
				kf.BorderTextureFile = BorderTextureFile;
				kf.BorderShapeSource = BorderShapeSource;
				kf.BorderShape = BorderShape;
				kf.BorderShapeFile = BorderShapeFile;
			}
			if (ShadowActive)
			{
				kf.ShadowHOffset = ShadowHOffset;
				kf.ShadowVOffset = ShadowVOffset;
				kf.ShadowTransparency = ShadowTransparency;
				kf.ShadowSoftness = ShadowSoftness;
				kf.ShadowHSize = ShadowHSize;
				kf.ShadowVSize = ShadowVSize;
				kf.ShadowRed = ShadowRed;
				kf.ShadowGreen = ShadowGreen;
				kf.ShadowBlue = ShadowBlue;
			}
			if (AspectRatioActive)
				kf.AspectRatioOffset = AspectRatioOffset;
			if (ZoomPanActive)
			{
				kf.Zoom = Zoom;
				kf.PanV = PanV;
				kf.PanH = PanH;
			}
			if (TransparencyActive)
				kf.Transparency = Transparency;
		}
		#endregion

		/// <summary>
		/// Name defaults to an empty string, so an unnamed treatment shows as empty text.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		

	}
}
