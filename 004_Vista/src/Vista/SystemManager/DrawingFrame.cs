using System;
using System.Drawing;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// Plain data holder for one output frame's areas and model; fields are public so copies and
    /// comparisons touch every member.
    /// </summary>
    [Serializable]
    public class DrawingFrame
    {
        /// <summary>
        /// The id
        /// </summary>
        public int FrameID;
        /// <summary>
        /// The area of the frame.
        /// </summary>
        public Rectangle FrameAOR;
        /// <summary>
        /// Program aor
        /// </summary>
        public Rectangle ProgramAOR;
        /// <summary>
        /// Preview aor
        /// </summary>
        public Rectangle PreviewAOR;
        /// <summary>
        /// Renew master frame id
        /// </summary>
        public int RenewMasterFrameID;
        /// <summary>
        /// SpyderModel type
        /// </summary>
        public SpyderModels Model;

        /// <summary>
        /// Whether the frame's model has the feature; false for a model outside the catalog.
        /// </summary>
        public bool HasCapability(ModelCapability capability)
        {
            ModelInfo info = SpyderModel.GetByEnum(Model);
            return info != null && info.HasCapability(capability);
        }
        /// <summary>
        /// default Constructor 
        /// </summary>
        public DrawingFrame()
        {
        }
        /// <summary>
        /// The copy constructor
        /// </summary>
        /// <param name="copyFrom"></param>
        public DrawingFrame(DrawingFrame copyFrom)
        {
            CopyFrom(copyFrom);
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom"></param>
        public DrawingFrame(FrameConfig copyFrom)
        {
            CopyFrom(copyFrom);
        }
        /// <summary>
        /// Copy the values in the sourceObject to this object.
        /// </summary>
        /// <param name="copyFrom"></param>
        public void CopyFrom(DrawingFrame copyFrom)
        {
            // Rectangle is a struct, so these assignments give this object its own copies; later
            // edits to the source do not show here.
            this.FrameID = copyFrom.FrameID; 
            this.FrameAOR = copyFrom.FrameAOR;
            this.PreviewAOR = copyFrom.PreviewAOR;
            this.ProgramAOR = copyFrom.ProgramAOR;
            this.RenewMasterFrameID = copyFrom.RenewMasterFrameID;
            this.Model = copyFrom.Model;
        }
        /// <summary>
        /// Copy the values in the frame config to this object.
        /// </summary>
        /// <param name="copyFrom"></param>
        public void CopyFrom(FrameConfig copyFrom)
        {
            // A null config leaves every field at its current value rather than throwing.
            if(copyFrom==null)
                return;
            this.FrameID = copyFrom.FrameID;
            this.FrameAOR = copyFrom.FrameAOR;
            this.PreviewAOR = copyFrom.PreviewAOR;
            this.ProgramAOR = copyFrom.ProgramAOR;
            this.RenewMasterFrameID = copyFrom.RenewMasterFrameID;
            this.Model = copyFrom.Model;
        }
        /// <summary>
        /// Compares two DrawingFrames for whether they are equal to each other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Any non-DrawingFrame, including null, compares unequal.
            DrawingFrame compareTo = obj as DrawingFrame;
            if (compareTo == null)
                return false;
            if (this.FrameID != compareTo.FrameID)
                return false;
            // Rectangle equality compares position and size, so a moved area with the same size
            // still differs.
            if (this.FrameAOR != compareTo.FrameAOR)
                return false;
            if (this.PreviewAOR != compareTo.PreviewAOR)
                return false;
            if (this.ProgramAOR != compareTo.ProgramAOR)
                return false;
            if (this.RenewMasterFrameID != compareTo.RenewMasterFrameID)
                return false;
            if (this.Model != compareTo.Model)
                return false;
            return true;
        }
        /// <summary>
        /// The default get hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // This hash is by reference while Equals is by value, so two equal frames can hash
            // differently; keep that in mind before using frames as dictionary keys.
            return base.GetHashCode();
        }
    }
}
