/*
 * Computes the state of a layer at one position inside an animation segment and pushes it to the
 * layer. Transform picks the keys around the current one and turns the position into a fraction of
 * the segment. It reshapes that fraction by the effect's speed curve, then fills a new KeyFrame
 * field by field using the effect's motion curve or straight blends. Three private helpers then
 * settle clone offset, crop anchor and outside softness on that same KeyFrame before it is handed
 * to the layer through ApplyKeyFrame.
 */
using System;
using TransformsD = Vista.Drawing.Drawing2D.Transforms;

namespace FenvoRix
{
	/// <summary>
	/// Various 2D transforms, Linear, Bezier, Hermite, Velocity.
	/// </summary>
	public class Transforms
	{
		/// <summary>
		/// Blends from endKey (the key at curKey) toward nextKey; startKey and nextNextKey are read
		/// only by the Hermite motion branch, which needs the keys on both sides of the segment.
		/// curPos counts steps into the segment and endKey.Duration is the segment length.
		/// </summary>
		public static void Transform(Effect e, LayerBase layer, int curKey, int curPos)
		{
			// Returns without touching the layer when curKey lies past the key count.
			if (curKey>e.KeyFrames.Count)
				return;

			KeyFrame startKey = (KeyFrame)e.KeyFrames[e.PrevFrame(curKey)];
			KeyFrame endKey = (KeyFrame)e.KeyFrames[curKey];
			KeyFrame nextKey = (KeyFrame)e.KeyFrames[e.NextFrame(curKey)];
			KeyFrame nextNextKey = (KeyFrame)e.KeyFrames[e.NextNextFrame(curKey)];
			// Fraction of the segment done: with Duration 50 and curPos 25 this is 1/50*25 = 0.5.
			float time = 1.0f/ endKey.Duration * curPos;
			// Tension, continuity and bias are blended with the raw fraction, before the speed
			// curve below reshapes time; only the Hermite branch uses them.
			float tension = TransformsD.Linear(time, endKey.Tension, nextKey.Tension);
			float cont = TransformsD.Linear(time, endKey.Cont, nextKey.Cont);
			float bias = TransformsD.Linear(time, endKey.Bias, nextKey.Bias);
			// Bezier and Hermite speed both take the Bezier path, with endKey.EaseOut and
			// nextKey.EaseIn as the inner control values between 0 and 1. A SpeedType matching
			// none of these leaves time as the raw fraction. Every blend from here on uses this
			// reshaped time.
			if (e.SpeedType == CalcType.Bezier || e.SpeedType == CalcType.Hermite)
				time = TransformsD.Bezier(time, 0.0f, endKey.EaseOut, nextKey.EaseIn, 1.0f);
			else if (e.SpeedType == CalcType.Linear)
				time = TransformsD.Linear(time, 0.0f, 1.0f);
			else if (e.SpeedType == CalcType.Velocity)
				time = TransformsD.Velocity(time, endKey.EaseOut, nextKey.EaseIn, 0.0f, 1.0f, endKey.Duration);

			// Starts from a KeyFrame built from endKey; any field not assigned below keeps the
			// value that constructor gives it.
			KeyFrame TransformedKey = new KeyFrame(endKey);
			// Hermite motion runs each value through all four keys, so the curve between endKey
			// and nextKey is shaped by the keys before and after it.
			if (e.MotionType == CalcType.Hermite)
			{
				TransformedKey.HPos = TransformsD.Hermite(time, tension, cont, bias, startKey.HPos, endKey.HPos, nextKey.HPos, nextNextKey.HPos);
				TransformedKey.VPos = TransformsD.Hermite(time, tension, cont, bias, startKey.VPos, endKey.VPos, nextKey.VPos, nextNextKey.VPos);
				// HSize goes through Math.Round while the shadow fields are truncated by the int
				// cast: 12.6 gives 13 for HSize but 12 for a shadow value, and -2.7 truncates to
				// -2.
				TransformedKey.HSize = (int)Math.Round((float)TransformsD.Hermite(time, tension, cont, bias, startKey.HSize, endKey.HSize, nextKey.HSize, nextNextKey.HSize));
				TransformedKey.ShadowHOffset = (int)TransformsD.Hermite(time, tension, cont, bias, startKey.ShadowHOffset, endKey.ShadowHOffset, nextKey.ShadowHOffset, nextNextKey.ShadowHOffset);
				TransformedKey.ShadowSoftness = (int)TransformsD.Hermite(time, tension, cont, bias, startKey.ShadowSoftness, endKey.ShadowSoftness, nextKey.ShadowSoftness, nextNextKey.ShadowSoftness);
				TransformedKey.ShadowTransparency = (int)TransformsD.Hermite(time, tension, cont, bias, startKey.ShadowTransparency, endKey.ShadowTransparency, nextKey.ShadowTransparency, nextNextKey.ShadowTransparency);
				TransformedKey.ShadowVOffset = (int)TransformsD.Hermite(time, tension, cont, bias, startKey.ShadowVOffset, endKey.ShadowVOffset, nextKey.ShadowVOffset, nextNextKey.ShadowVOffset);
				TransformedKey.ShadowHSize = (int)TransformsD.Hermite(time, tension, cont, bias, startKey.ShadowHSize, endKey.ShadowHSize, nextKey.ShadowHSize, nextNextKey.ShadowHSize);
				TransformedKey.ShadowVSize = (int)TransformsD.Hermite(time, tension, cont, bias, startKey.ShadowVSize, endKey.ShadowVSize, nextKey.ShadowVSize, nextNextKey.ShadowVSize);
				TransformedKey.TopCrop = TransformsD.Hermite(time, tension, cont, bias, startKey.TopCrop, endKey.TopCrop, nextKey.TopCrop, nextNextKey.TopCrop);
				TransformedKey.LeftCrop = TransformsD.Hermite(time, tension, cont, bias, startKey.LeftCrop, endKey.LeftCrop, nextKey.LeftCrop, nextNextKey.LeftCrop);
				TransformedKey.BottomCrop = TransformsD.Hermite(time, tension, cont, bias, startKey.BottomCrop, endKey.BottomCrop, nextKey.BottomCrop, nextNextKey.BottomCrop);
				TransformedKey.RightCrop = TransformsD.Hermite(time, tension, cont, bias, startKey.RightCrop, endKey.RightCrop, nextKey.RightCrop, nextNextKey.RightCrop);
				TransformedKey.AspectRatioOffset = TransformsD.Hermite(time, tension, cont, bias, startKey.AspectRatioOffset, endKey.AspectRatioOffset, nextKey.AspectRatioOffset, nextNextKey.AspectRatioOffset);
			}
			else if (e.MotionType == CalcType.Velocity)
			{
				// Velocity motion only changes position and HSize this way; the shadow, crop and
				// aspect fields below still use straight blends between endKey and nextKey.
				TransformedKey.HPos = TransformsD.Velocity(time, endKey.EaseOut, nextKey.EaseIn, endKey.HPos, nextKey.HPos, endKey.Duration);
				TransformedKey.VPos = TransformsD.Velocity(time, endKey.EaseOut, nextKey.EaseIn, endKey.VPos, nextKey.VPos, endKey.Duration);
				TransformedKey.HSize = (int)Math.Round((float)TransformsD.Velocity(time, endKey.EaseOut, nextKey.EaseIn, endKey.HSize, nextKey.HSize, endKey.Duration));
				TransformedKey.ShadowHOffset = (int)TransformsD.Linear(time, endKey.ShadowHOffset, nextKey.ShadowHOffset);
				TransformedKey.ShadowSoftness = (int)TransformsD.Linear(time, endKey.ShadowSoftness, nextKey.ShadowSoftness);
				TransformedKey.ShadowTransparency = (int)TransformsD.Linear(time, endKey.ShadowTransparency, nextKey.ShadowTransparency);
				TransformedKey.ShadowVOffset = (int)TransformsD.Linear(time, endKey.ShadowVOffset, nextKey.ShadowVOffset);
				TransformedKey.ShadowHSize = (int)TransformsD.Linear(time, endKey.ShadowHSize, nextKey.ShadowHSize);
				TransformedKey.ShadowVSize = (int)TransformsD.Linear(time, endKey.ShadowVSize, nextKey.ShadowVSize);
				TransformedKey.TopCrop = TransformsD.Linear(time, endKey.TopCrop, nextKey.TopCrop);
				TransformedKey.LeftCrop = TransformsD.Linear(time, endKey.LeftCrop, nextKey.LeftCrop);
				TransformedKey.BottomCrop = TransformsD.Linear(time, endKey.BottomCrop, nextKey.BottomCrop);
				TransformedKey.RightCrop = TransformsD.Linear(time, endKey.RightCrop, nextKey.RightCrop);
				TransformedKey.AspectRatioOffset = TransformsD.Linear(time, endKey.AspectRatioOffset, nextKey.AspectRatioOffset);
			}
			else
			{
				// Any other MotionType, including Linear and Bezier, blends each value straight
				// between endKey and nextKey and makes no use of tension, continuity or bias.
				TransformedKey.HPos = TransformsD.Linear(time, endKey.HPos, nextKey.HPos);
				TransformedKey.VPos = TransformsD.Linear(time, endKey.VPos, nextKey.VPos);
				TransformedKey.HSize = (int)Math.Round(TransformsD.Linear(time, endKey.HSize, nextKey.HSize));
				TransformedKey.ShadowHOffset = (int)TransformsD.Linear(time, endKey.ShadowHOffset, nextKey.ShadowHOffset);
				TransformedKey.ShadowSoftness = (int)TransformsD.Linear(time, endKey.ShadowSoftness, nextKey.ShadowSoftness);
				TransformedKey.ShadowTransparency = (int)TransformsD.Linear(time, endKey.ShadowTransparency, nextKey.ShadowTransparency);
				TransformedKey.ShadowVOffset = (int)TransformsD.Linear(time, endKey.ShadowVOffset, nextKey.ShadowVOffset);
				TransformedKey.ShadowHSize = (int)TransformsD.Linear(time, endKey.ShadowHSize, nextKey.ShadowHSize);
				TransformedKey.ShadowVSize = (int)TransformsD.Linear(time, endKey.ShadowVSize, nextKey.ShadowVSize);
				TransformedKey.TopCrop = TransformsD.Linear(time, endKey.TopCrop, nextKey.TopCrop);
				TransformedKey.LeftCrop = TransformsD.Linear(time, endKey.LeftCrop, nextKey.LeftCrop);
				TransformedKey.BottomCrop = TransformsD.Linear(time, endKey.BottomCrop, nextKey.BottomCrop);
				TransformedKey.RightCrop = TransformsD.Linear(time, endKey.RightCrop, nextKey.RightCrop);
				TransformedKey.AspectRatioOffset = TransformsD.Linear(time, endKey.AspectRatioOffset, nextKey.AspectRatioOffset);
			}
			// The helpers receive endKey and nextKey as their start and end keys.
			// TransformCloneOffset must run after the motion branch because it reads the HSize and
			// HPos already written to TransformedKey.
			TransformCloneOffset(time, layer, ref TransformedKey, endKey, nextKey, curPos);
			TransformCropAnchor(time, layer, ref TransformedKey, endKey, nextKey, curPos);
			TransformOutSideSoftness(time, layer, ref TransformedKey, endKey, nextKey, curPos);
			// Border colour, border and pan values blend straight whatever the MotionType; the
			// byte and int casts drop the fraction.
			TransformedKey.BorderRed = (byte)TransformsD.Linear(time, endKey.BorderRed, nextKey.BorderRed);
			TransformedKey.BorderGreen = (byte)TransformsD.Linear(time, endKey.BorderGreen, nextKey.BorderGreen);
			TransformedKey.BorderBlue = (byte)TransformsD.Linear(time, endKey.BorderBlue, nextKey.BorderBlue);
			TransformedKey.BorderInsideSoftness = (int)TransformsD.Linear(time, endKey.BorderInsideSoftness, nextKey.BorderInsideSoftness);
			TransformedKey.BorderLumaOSBot = (int)TransformsD.Linear(time, endKey.BorderLumaOSBot, nextKey.BorderLumaOSBot);
			TransformedKey.BorderLumaOSLeft = (int)TransformsD.Linear(time, endKey.BorderLumaOSLeft, nextKey.BorderLumaOSLeft);
			TransformedKey.BorderLumaOSRight = (int)TransformsD.Linear(time, endKey.BorderLumaOSRight, nextKey.BorderLumaOSRight);
			TransformedKey.BorderLumaOSTop = (int)TransformsD.Linear(time, endKey.BorderLumaOSTop, nextKey.BorderLumaOSTop);
			TransformedKey.BorderThickness = (int)TransformsD.Linear(time, endKey.BorderThickness, nextKey.BorderThickness);
			TransformedKey.PanH = (int)TransformsD.Linear(time, endKey.PanH, nextKey.PanH);
			TransformedKey.PanV = (int)TransformsD.Linear(time, endKey.PanV, nextKey.PanV);
			TransformedKey.Zoom = TransformsD.Linear(time, endKey.Zoom, nextKey.Zoom);
			// Hands the finished frame to the layer; nothing is returned to the caller.
			layer.ApplyKeyFrame(TransformedKey);
		}

		/// <summary>
		/// Holds the segment's end anchor for the whole segment instead of blending it; fTime,
		/// layer, startKey and curPos go unused.
		/// </summary>
		private static void TransformCropAnchor(float fTime, LayerBase layer, ref KeyFrame kf, KeyFrame startKey, KeyFrame endKey, int curPos)
		{
			kf.CropAnchor = endKey.CropAnchor;
		}

		/// <summary>
		/// When the four side switches match between the keys, softness blends straight from one
		/// key to the other.
		/// </summary>
		private static void TransformOutSideSoftness(float fTime, LayerBase layer, ref KeyFrame kf, KeyFrame startKey, KeyFrame endKey, int curPos)
		{
			if (startKey.BorderOutsideSoftLeft == endKey.BorderOutsideSoftLeft &&
				startKey.BorderOutsideSoftRight == endKey.BorderOutsideSoftRight &&
				startKey.BorderOutsideSoftTop == endKey.BorderOutsideSoftTop &&
				startKey.BorderOutsideSoftBottom == endKey.BorderOutsideSoftBottom)
			{
				kf.BorderOutsideSoftness = (int)TransformsD.Linear(fTime, startKey.BorderOutsideSoftness, endKey.BorderOutsideSoftness);
				return;
			}
			else
			{
				// When the side switches differ they cannot be blended, so the segment splits at
				// the midpoint: the first half keeps the start key's sides and the second half the
				// end key's. The pairs (s, -s) and (-e, e) make a straight blend cross zero at
				// fTime 0.5, so with s = 20 the first half runs from 20 toward 0 and the side
				// switch falls where softness is zero.
				if (fTime < 0.5f)
				{
					kf.BorderOutsideSoftness = (int)TransformsD.Linear(fTime, startKey.BorderOutsideSoftness, -startKey.BorderOutsideSoftness);
					kf.BorderOutsideSoftLeft = startKey.BorderOutsideSoftLeft;
					kf.BorderOutsideSoftRight = startKey.BorderOutsideSoftRight;
					kf.BorderOutsideSoftTop = startKey.BorderOutsideSoftTop;
					kf.BorderOutsideSoftBottom = startKey.BorderOutsideSoftBottom;
				}				
				else
				{
					kf.BorderOutsideSoftness = (int)TransformsD.Linear(fTime, -endKey.BorderOutsideSoftness, endKey.BorderOutsideSoftness);
					kf.BorderOutsideSoftLeft = endKey.BorderOutsideSoftLeft;
					kf.BorderOutsideSoftRight = endKey.BorderOutsideSoftRight;
					kf.BorderOutsideSoftTop = endKey.BorderOutsideSoftTop;
					kf.BorderOutsideSoftBottom = endKey.BorderOutsideSoftBottom;
				}
			}
		}

		/// <summary>
		/// Picks a starting value val1 and an ending value val2 for the clone offset from the pair
		/// of clone modes, then blends between them. Any transition that involves Off, or that goes
		/// between Mirror and Offset, is animated in Offset mode, with the Off side using the
		/// layer's offscreen offset for an HSize.
		/// </summary>
		private static void TransformCloneOffset(float fTime, LayerBase layer, ref KeyFrame kf, KeyFrame startKey, KeyFrame endKey, int curPos)
		{
			// They stay 0 for Off to Off and for any mode pair not handled below, so before the
			// last step CloneOffset then becomes 0; for an unhandled pair kf.CloneMode also keeps
			// the value it had.
			float val1 = 0.0f;
			float val2 = 0.0f;
			
			if (startKey.CloneMode == CloneMode.Off)
			{
				if (endKey.CloneMode == CloneMode.Off)
				{
					kf.CloneMode = CloneMode.Off;
				}
				else if (endKey.CloneMode == CloneMode.Mirror)
				{
					val1 = layer.GetOffscreenOffset(endKey.HSize);
					val2 = kf.MirrorOffset;
					kf.CloneMode = CloneMode.Offset;
				}
				else if (endKey.CloneMode == CloneMode.Offset)
				{
					// Uses the interpolated kf.HSize and kf.HPos, so this start value moves during
					// the segment, whereas the Off to Mirror case above uses endKey.HSize.
					val1 = layer.GetOffscreenOffset(kf.HSize) - kf.HPos;
					val2 = endKey.CloneOffset;
					kf.CloneMode = CloneMode.Offset;
				}
			}
			else if (startKey.CloneMode == CloneMode.Mirror)
			{
				if (endKey.CloneMode == CloneMode.Off)
				{
					val1 = kf.MirrorOffset;
					val2 = layer.GetOffscreenOffset(kf.HSize);
					kf.CloneMode = CloneMode.Offset;
				}
				else if (endKey.CloneMode == CloneMode.Offset)
				{
					val1 = kf.MirrorOffset;
					val2 = endKey.CloneOffset;
					kf.CloneMode = CloneMode.Offset;
				}
				else if (endKey.CloneMode == CloneMode.Mirror)
				{
					// Mirror to Mirror stays in Mirror mode with nothing to blend, since both ends
					// equal kf.MirrorOffset.
					kf.CloneMode = CloneMode.Mirror;
					val1 = kf.MirrorOffset;
					val2 = kf.MirrorOffset;
				}
			}
			else if(startKey.CloneMode == CloneMode.Offset)
			{
				if (endKey.CloneMode == CloneMode.Mirror)
				{
					val1 = startKey.CloneOffset;
					val2 = kf.MirrorOffset;
					kf.CloneMode = CloneMode.Offset;
				}
				else if (endKey.CloneMode == CloneMode.Off)
				{
					val1 = startKey.CloneOffset;
					val2 = layer.GetOffscreenOffset(endKey.HSize);
					kf.CloneMode = CloneMode.Offset;
				}
				else if (endKey.CloneMode == CloneMode.Offset)
				{
					val1 = startKey.CloneOffset;
					val2 = endKey.CloneOffset;
					kf.CloneMode = CloneMode.Offset;
				}
			}
			// startKey here is the segment's first key, so its Duration equals curPos only at the
			// segment's last step; there mode and offset snap to the end key, with Mirror taking
			// kf.MirrorOffset.
			if (startKey.Duration == curPos)
			{
				kf.CloneMode = endKey.CloneMode;
				if (kf.CloneMode == CloneMode.Mirror)
					kf.CloneOffset = kf.MirrorOffset;
				else
					kf.CloneOffset = endKey.CloneOffset;
			}
			else
			{
				// Blends only when the two ends differ; equal ends are copied directly.
				if (val1 != val2)
					kf.CloneOffset = TransformsD.Linear(fTime, val1, val2);
				else
					kf.CloneOffset = val2;
			}
		}
	}
}
