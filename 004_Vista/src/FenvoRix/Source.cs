/*
 * Holds the settings of one video input: its name and thumbnail, the router and input that feed
 * it, an optional backup, a preferred layer and treatment, stereo sync routing and a linear key
 * source. Integer settings default to -1 and strings to empty, and DirectToLayer treats a negative
 * RouterID as having no router. CopyFrom is the single copy path, used by the copy constructor and
 * Clone. Equals compares the same fourteen fields that CopyFrom copies.
 */
using System;
using FenvoRix;

namespace FenvoRix
{
    [Serializable]
    public class Source : ICloneable, IVideoContent
    {
        #region fields

        /// <summary>
        /// Stored and compared independently of BackupType, which depends only on BackupSource.
        /// </summary>
        public bool UseBackup;
        public string Name = string.Empty;
        public int Index = -1;
        public string Thumbnail = string.Empty;
        public int InputConfigID = -1;
        public int RouterID = -1;
        public int RouterInput = -1;
        public string BackupSource = string.Empty;
        public int PreferredLayer = -1;
        public int PreferredTreatment = -1;
        public int StereoSyncRouterID = -1;
        public int StereoSyncRouterInput = -1;
        public int StereoAlternateRouterInput = -1;
        public string LinearKeySource = string.Empty;

        /// <summary>
        /// Whether the source has a backup: Source when BackupSource names one, else None.
        /// </summary>
        public SourceBackup BackupType
        {
            get { return string.IsNullOrEmpty(BackupSource) ? SourceBackup.None : SourceBackup.Source; }
        }
        #endregion

        /// <summary>
        /// These explicit interface members expose the Name and Thumbnail fields to code that holds
        /// only an IVideoContent.
        /// </summary>
        string IVideoContent.Name => Name;

        string IVideoContent.Thumbnail => Thumbnail;

        /// <summary>
        /// A source with no router whose RouterInput names the layer it is wired to.
        /// </summary>
        public bool DirectToLayer
        {
            get { return RouterID < 0 && RouterInput >= 0; }
        }

        #region contructor

        public Source()
        {
        }

        /// <summary>
        /// A null argument leaves every field at its default, since CopyFrom ignores null.
        /// </summary>
        public Source(Source copyFrom)
        {
            CopyFrom(copyFrom);
        }

        /// <summary>
        /// Settings not passed here keep their defaults, so the source starts with no backup,
        /// stereo routing or preferences.
        /// </summary>
        public Source(string name, int inputConfigID, int routerID, int routerInput)
        {
            this.Name = name;
            this.InputConfigID = inputConfigID;
            this.RouterID = routerID;
            this.RouterInput = routerInput;
        }

        #endregion

        #region ownfunctions

        public Source Clone()
        {
            // The copy is always a plain Source, even when this instance is of a derived type.
            Source clonedSource = new Source();
            clonedSource.CopyFrom(this);
            return clonedSource;
        }

        object ICloneable.Clone() => Clone();

        public virtual void CopyFrom(Source OriginalSource)
        {
            // A null argument is ignored, leaving this instance unchanged.
            if (OriginalSource != null)
            {
                InputConfigID = OriginalSource.InputConfigID;
                Name = OriginalSource.Name;
                RouterID = OriginalSource.RouterID;
                RouterInput = OriginalSource.RouterInput;
                Thumbnail = OriginalSource.Thumbnail;
                UseBackup = OriginalSource.UseBackup;
                BackupSource = OriginalSource.BackupSource;
                PreferredLayer = OriginalSource.PreferredLayer;
                PreferredTreatment = OriginalSource.PreferredTreatment;
                Index = OriginalSource.Index;
                StereoSyncRouterID = OriginalSource.StereoSyncRouterID;
                StereoSyncRouterInput = OriginalSource.StereoSyncRouterInput;
                StereoAlternateRouterInput = OriginalSource.StereoAlternateRouterInput;
                LinearKeySource = OriginalSource.LinearKeySource;
            }
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Returns Name, so lists and logs show the source by its name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        public override bool Equals(object obj)
        {
            // Requiring the exact same runtime type means a derived instance never equals a plain
            // Source, even when every field matches.
            if (obj == null || GetType() != obj.GetType()) return false;
            Source src = (Source) obj;

            if(InputConfigID != src.InputConfigID) return false;
            if(Name != src.Name) return false;
            if(RouterID != src.RouterID)return false;
            if(RouterInput != src.RouterInput) return false;
            if(Thumbnail != src.Thumbnail) return false;
            if(UseBackup != src.UseBackup) return false;
            if(BackupSource != src.BackupSource) return false;
            if(PreferredLayer != src.PreferredLayer) return false;
            if(PreferredTreatment != src.PreferredTreatment) return false;
            if(Index != src.Index) return false;
            if(StereoSyncRouterID != src.StereoSyncRouterID) return false;
            if(StereoSyncRouterInput != src.StereoSyncRouterInput) return false;
            if(StereoAlternateRouterInput != src.StereoAlternateRouterInput) return false;
            if (LinearKeySource != src.LinearKeySource) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
