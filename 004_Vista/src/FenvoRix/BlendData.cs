using System;
using System.Collections.Generic;

using Vista.Runtime.Serialization;


namespace FenvoRix
{
    /// <summary>
    /// Contains all of the per-channel and image blending data.
    /// </summary>
    [Serializable]
    public class BlendData
    {
        /// <summary>
        /// The amount of light, out of 255, that the
        /// projector emits when driven by all zeros.
        /// </summary>
        public int BlackLevel;

        /// <summary>
        /// The edge offsets and calculations necessary to blend a projector's top edge.
        /// </summary>
        public BlendEdge Top;

        /// <summary>
        /// The edge offsets and calculations necessary to blend a projector's left edge.
        /// </summary>
        public BlendEdge Left;

        /// <summary>
        /// The edge offsets and calculations necessary to blend a projector's bottom edge.
        /// </summary>
        public BlendEdge Bottom;

        /// <summary>
        /// The edge offsets and calculations necessary to blend a projector's right edge.
        /// </summary>
        public BlendEdge Right;

        /// <summary>
        /// Which parameter calculation methodology is to be used for blending.
        /// </summary>
        public BlendCalculations BlendCalcType = BlendCalculations.Velocity;

        /// <summary>
        /// The edges that make up one of the parent output's edges.
        /// </summary>
        [RegularXmlSerializable(false)]
        public Dictionary<OutputEdge, BlendEdge> Edges = new Dictionary<OutputEdge, BlendEdge>();


        /// <summary>
        /// Constructs a blend data object.
        /// </summary>
        public BlendData()
        {
            // Each edge is handed this object so it can refer back to its parent blend data.
            Top = new BlendEdge(this);
            Left = new BlendEdge(this);
            Bottom = new BlendEdge(this);
            Right = new BlendEdge(this);

            // The dictionary holds the same instances as the four fields, so loops over Edges
            // change Top, Left, Bottom and Right directly.
            Edges.Add(OutputEdge.Top, Top);
            Edges.Add(OutputEdge.Left, Left);
            Edges.Add(OutputEdge.Bottom, Bottom);
            Edges.Add(OutputEdge.Right, Right);

            // Black level compensation starts off on the top and bottom edges only; left and right
            // keep whatever BlendEdge gives them by default.
            Top.BlacklevelEnabled = false;
            Bottom.BlacklevelEnabled = false;
        }


        /// <summary>
        /// Forces the data to look like a valid warp. This is
        /// useful for when a warp is completed, but the user
        /// decides to modify a blend parameter.
        /// </summary>
        public void ForceValid()
        {
            // Walks Edges rather than the fields, so any edge added to the dictionary is covered
            // too.
            foreach (BlendEdge be in Edges.Values)
            {
                be.ForceValid();
            }
        }


        /// <summary>
        /// Disables blending of all kinds.
        /// </summary>
        public void DisableBlends()
        {
            foreach (BlendEdge be in Edges.Values)
            {
                be.BlendEnabled = false;
            }
        }


        /// <summary>
        /// Disables black level compensation of all kinds.
        /// </summary>
        public void DisableBlc()
        {
            // Zeroing BlackLevel alone is not enough; each edge keeps its own enable flag, which
            // is cleared below.
            BlackLevel = 0;
            foreach (BlendEdge be in Edges.Values)
            {
                be.BlacklevelEnabled = false;
            }
        }


        /// <summary>
        /// Copies the data from the given source.
        /// </summary>
        /// <param name="src">The data to copy from.</param>
        public void CopyFrom(BlendData src)
        {
            // Edges are copied field by field into the existing instances, so the Edges dictionary
            // stays in step with the fields.
            BlackLevel = src.BlackLevel;
            BlendCalcType = src.BlendCalcType;
            Top.CopyFrom(src.Top);
            Left.CopyFrom(src.Left);
            Bottom.CopyFrom(src.Bottom);
            Right.CopyFrom(src.Right);
        }


        /// <summary>
        /// Checks the given object to see if it's equal to this one.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        public override bool Equals(object obj)
        {
            if (obj is BlendData)
            {
                BlendData bd = obj as BlendData;
                // Edges is not compared directly, because it only holds the same four edges
                // already checked here.
                if (BlackLevel != bd.BlackLevel ||
                    BlendCalcType != bd.BlendCalcType ||
                    !Top.Equals(bd.Top) ||
                    !Left.Equals(bd.Left) ||
                    !Bottom.Equals(bd.Bottom) ||
                    !Right.Equals(bd.Right))
                {
                    return false;
                }

                return true;
            }
            return false;
        }


        /// <summary>
        /// Computes the hash code for this object.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses reference identity, so two objects that Equals reports as equal can still hash
            // differently and will not match as dictionary or set keys.
            return base.GetHashCode();
        }


        /// <summary>
        /// Gets the given edge without rotation compensation.
        /// </summary>
        /// <param name="edge">The edge requested.</param>
        public BlendEdge GetEdge(OutputEdge edge)
        {
            return GetEdge(edge, RotationMode.Off);
        }


        /// <summary>
        /// Gets the given edge with rotation compensation.
        /// </summary>
        /// <param name="edge">The edge requested.</param>
        /// <param name="rotation">The rotation to compensate for.</param>
        public BlendEdge GetEdge(OutputEdge edge, RotationMode rotation)
        {
            // Maps a screen edge to the stored edge under rotation. For example, with Rotate90 the
            // requested Top edge is served by the stored Left edge, and Right falls to the default
            // branch and gets Top.
            switch (rotation)
            {
                case RotationMode.Rotate90:
                    {
                        switch (edge)
                        {
                            case OutputEdge.Top: return Left;
                            case OutputEdge.Left: return Bottom;
                            case OutputEdge.Bottom: return Right;
                            default: return Top;
                        }
                    }
                case RotationMode.Rotate180:
                    {
                        switch (edge)
                        {
                            case OutputEdge.Top: return Bottom;
                            case OutputEdge.Left: return Right;
                            case OutputEdge.Bottom: return Top;
                            default: return Left;
                        }
                    }
                case RotationMode.Rotate270:
                    {
                        switch (edge)
                        {
                            case OutputEdge.Top: return Right;
                            case OutputEdge.Left: return Top;
                            case OutputEdge.Bottom: return Left;
                            default: return Bottom;
                        }
                    }
            }

            // Off, and any rotation not listed above, returns the edge asked for.
            switch (edge)
            {
                case OutputEdge.Top: return Top;
                case OutputEdge.Left: return Left;
                case OutputEdge.Bottom: return Bottom;
                default: return Right;
            }
        }


        /// <summary>
        /// Stores the blend parameters for a given edge.
        /// </summary>
        /// <param name="edge">The edge to serialize.</param>
        /// <param name="param1">The first parameter.</param>
        /// <param name="param2">The second parameter.</param>
        public void SetBlendParameters(OutputEdge edge, float param1, float param2)
        {
            // Parameters are stored against the unrotated edge.
            BlendEdge be = GetEdge(edge);
            if (be != null)
            {
                // Only the fields for the current calculation type are written; the other types'
                // values stay as they were. Gamma uses one parameter, so param2 is ignored.
                if (BlendCalcType == BlendCalculations.Bezier)
                {
                    be.BezierControl1 = param1;
                    be.BezierControl2 = param2;
                }
                else if (BlendCalcType == BlendCalculations.Gamma)
                {
                    be.GammaControl1 = param1;
                }
                else if (BlendCalcType == BlendCalculations.Velocity)
                {
                    be.VelocityControl1 = param1;
                    be.VelocityControl2 = param2;
                }
            }
        }


        /// <summary>
        /// Retrieves the blend parameters for a given edge.
        /// </summary>
        /// <param name="edge">The edge to deserialize.</param>
        /// <param name="param1">The first parameter.</param>
        /// <param name="param2">The second parameter.</param>
        public bool GetBlendParameters(OutputEdge edge, out float param1, out float param2)
        {
            BlendEdge be = GetEdge(edge);
            if (be != null)
            {
                // Gamma has only one control, so param2 is reported as 0.
                if (BlendCalcType == BlendCalculations.Bezier)
                {
                    param1 = be.BezierControl1;
                    param2 = be.BezierControl2;
                    return true;
                }
                else if (BlendCalcType == BlendCalculations.Gamma)
                {
                    param1 = be.GammaControl1;
                    param2 = 0.0f;
                    return true;
                }
                else if (BlendCalcType == BlendCalculations.Velocity)
                {
                    param1 = be.VelocityControl1;
                    param2 = be.VelocityControl2;
                    return true;
                }
            }

            // Out values are zeroed when the edge is missing or the calculation type has no branch
            // here, and false is returned.
            param1 = 0.0f;
            param2 = 0.0f;

            return false;
        }
    }
}
