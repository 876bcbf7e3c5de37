using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using Vista.Runtime.Serialization;

namespace FenvoRix
{
    /// <summary>
    /// An effect keeps track of some sequence of steps to generate some action.
    /// Defined action types are position, size, crop and visibility
    /// </summary>
    [Serializable]
    public class Effect : IDisposable
    {
        #region IDisposable Members

        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// Unique effect identifier
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// Effect name
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// Parameter type for transitions, applies to the SpeedType.
        /// Recommended values include EaseIn, EaseOut, EaseInOut
        /// </summary>
        public CalcType ParamType;
        
        /// <summary>
        /// List containing all keyframes in the transition.  Keyframes are executed in order.
        /// </summary>
        [RegularXmlArray(typeof(KeyFrame))]
        public ArrayList KeyFrames = new ArrayList();

        /// <summary>
        /// Specifies the type of curve used to generate the path of motion from keyframe to keyframe
        /// </summary>
        public CalcType MotionType = CalcType.Hermite;
        
        /// <summary>
        /// Specifies the type of curve used to generate the speed values throughout the effect
        /// </summary>
        public CalcType SpeedType = CalcType.Bezier;
        
        /// <summary>
        /// When set to true, the effect will continue again when it reaches the last keyframe.
        /// </summary>
        public bool IsLoop;
        
        /// <summary>
        /// The delay between loop iterations in frames
        /// </summary>
        public int Holdoff;

        /// <summary>
        /// Constructor
        /// </summary>
        public Effect()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Effect id</param>
        public Effect(int id)
        {
            ID = id;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="effect">Effect to copy settings from</param>
        public Effect(Effect effect)
        {
            CopyFrom(effect);
        }

        /// <summary>
        /// Updates an effect with settings from another effect
        /// </summary>
        /// <param name="effect">Effect to copy settings from</param>
        public void CopyFrom(Effect effect)
        {
            ID = effect.ID;
            Name = effect.Name;
            MotionType = effect.MotionType;
            SpeedType = effect.SpeedType;
            ParamType = effect.ParamType;
            IsLoop = effect.IsLoop;
            Holdoff = effect.Holdoff;

            KeyFrames.Clear();
            foreach (KeyFrame keyFrame in effect.KeyFrames)
                KeyFrames.Add(keyFrame.Clone());
        }

        /// <summary>
        /// Sum of every keyframe duration in frames; Holdoff between loops is not included.
        /// </summary>
        public int TotalDuration
        {
            get
            {
                int totalDuration = 0;
                foreach (KeyFrame kf in KeyFrames)
                {
                    totalDuration += kf.Duration;
                }

                return totalDuration;
            }
        }

        /// <summary>
        /// Retrieves the next frame in the effect
        /// </summary>
        /// <param name="nCur">Current keyframe</param>
        /// <returns>Next keyframe if available, first keyframe if this is the last in a loop, or current keyframe if this is the last in the sequence</returns>
        public int NextFrame(int nCur)
        {

            // With no keyframes, Count - 1 is -1, so any index falls through to the loop or hold
            // branches.
            if (nCur < KeyFrames.Count - 1)
                return nCur + 1;
            else if (IsLoop)
                return 0;
            else
                return nCur;

        }

        /// <summary>
        /// Retrieves the next nextnext frame in the effect
        /// No need to implement the full copmlexity of the Next frame method, because this is for debugging info only
        /// </summary>
        /// <param name="nCur"> Index of the current keyframe</param>
        /// <returns>The index of the Keyframe after the next keyframe </returns>
        public int NextNextFrame(int nCur)
        {

            // Looped with four keyframes: 1 gives 3, 2 gives 0 and 3 gives 1. Without a loop the
            // index stops at the last keyframe.
            if (nCur + 2 <= KeyFrames.Count - 1)
                return nCur + 2;
            if (nCur + 1 == KeyFrames.Count - 1)
                if (IsLoop)
                    return 0;
                else
                    return nCur + 1;
            if (nCur == KeyFrames.Count - 1)
                if (IsLoop)
                    return 1;
                else
                    return nCur;
            // Reached only when nCur is already past the last index; the index is returned
            // unchanged.
            return nCur;

        }



        /// <summary>
        /// Retrieves the previous frame in the effect
        /// </summary>
        /// <param name="nCur">Current keyframe</param>
        /// <returns>Previous keyframe if available, last keyframe if this is the first keyframe and this is a loop, or current keyframe if this is the first in the sequence</returns>
        public int PrevFrame(int nCur)
        {
            // Only index 0 wraps. A looped effect with no keyframes returns -1.
            if (nCur == 0)
            {
                if (IsLoop)
                    return KeyFrames.Count - 1;
                else
                    return nCur;
            }
            else
                return nCur - 1;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Retrieves the interpoloated path of motion for the transition
        /// </summary>
        /// <returns>An array of points represeting the path of motion</returns>
        public PointF[] GetPathPoints()
        {
            // A scratch layer; Transforms.Transform writes the interpolated keyframe into it for
            // each sample.
            LayerBase layer = new LayerBase(0);
            System.Collections.ArrayList pathPoints = new System.Collections.ArrayList();

            int nCount = KeyFrames.Count;
            // Without a loop the last keyframe starts no segment, so its duration adds no samples.
            // In a loop the last segment leads back to the first keyframe.
            if (!IsLoop)
                nCount--;
            //Find the total duration (in frames) of the entire transition
            int nTotalDuration = 0;
            foreach (KeyFrame kf in KeyFrames)
                nTotalDuration += kf.Duration;
            // The step keeps the path near 200 samples or fewer. For a total of 450 frames the
            // step is 3, giving about 150 points. The +1 keeps the step at least 1 when the total
            // is under 200.
            int nInterval = (nTotalDuration / 200) + 1;

            for (int i = 0; i < nCount; i++)
            {
                KeyFrame kf = (KeyFrame)KeyFrames[i];
                // A keyframe with zero or negative duration adds no points.
                for (int j = 0; j < kf.Duration; j += nInterval)
                {
                    Transforms.Transform(this, layer, i, j);
                    pathPoints.Add(new PointF(layer.KeyFrame.HPos, layer.KeyFrame.VPos));
                }
            }

            return (PointF[])pathPoints.ToArray(typeof(PointF));
        }

        /// <summary>
        /// Returns one absolute rectangle per keyframe, in keyframe order, sized by the given pixel
        /// space.
        /// </summary>
        public System.Collections.ArrayList GetKeyFrameRects(PixelSpace ps)
        {
            LayerBase layer = new LayerBase(0);
            // The pixel space has to be applied before the keyframes, because the rectangles come
            // out in its units.
            layer.ApplyPixelSpace(ps);
            System.Collections.ArrayList list = new System.Collections.ArrayList();

            foreach (KeyFrame kf in KeyFrames)
            {
                layer.ApplyKeyFrame(kf);
                // Each keyframe is applied to the same layer in turn, so every rectangle reflects
                // that keyframe alone.
                list.Add(layer.GetAbsoluteRectangle());
            }
            return list;
        }

        /// <summary>
        /// Value equality over all settings and over each keyframe in order, so the same keyframes
        /// in a different order count as unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || (GetType() != obj.GetType()))
                return false;
            
            Effect effectobj = (Effect)obj;

            if (Holdoff != effectobj.Holdoff)
                return false;
            if (ID != effectobj.ID)
                return false;
            if (IsLoop != effectobj.IsLoop)
                return false;
            if (KeyFrames.Count != effectobj.KeyFrames.Count)
                return false;
            for (int i = 0; i < KeyFrames.Count; i++)
            {
                if (!((KeyFrame)KeyFrames[i]).Equals((KeyFrame)effectobj.KeyFrames[i]))
                    return false;
            }
            if (MotionType != effectobj.MotionType)
                return false;
            if (Name != effectobj.Name)
                return false;
            if (ParamType != effectobj.ParamType)
                return false;
            if (SpeedType != effectobj.SpeedType)
                return false;
            // This follows from the keyframe checks above, provided KeyFrame.Equals compares
            // durations.
            if (TotalDuration != effectobj.TotalDuration)
                return false;
           
            return true;



        }

        public override int GetHashCode()
        {
            
            // Uses reference identity, so two effects that are Equals can still hash differently.
            return base.GetHashCode();
        }
    }

}
