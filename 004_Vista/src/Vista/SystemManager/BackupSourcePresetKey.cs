using System;

namespace Vista.SystemManager
{
    /// <summary>
    /// Controls the backup of one source. The key keeps the source's register lookup id and a
    /// copy of its name; the function key grid renews the name when the source is renamed.
    /// </summary>
    [Serializable]
    public class BackupSourcePresetKey : FunctionKey
    {
        /// <summary>LookupID of the source's register, or -1 when no source is set.</summary>
        public int SourceLookupId = -1;

        /// <summary>Name of the source, as last read from its register.</summary>
        public string SourceName;

        /// <summary>The source's backup (Source.BackupSource) when the key was set up.</summary>
        public string BackupSourceName;

        /// <summary>The source's Source.BackupType when the key was set up.</summary>
        public FenvoRix.SourceBackup BackupType;

        public BackupSourcePresetAction Action;

        /// <summary>Whether the switch is made at once rather than at the next take.</summary>
        public bool ImmediateSwitch;

        public BackupSourcePresetKey()
            : base("Backup Source", false)
        {
        }

        /// <summary>
        /// Key fields are copied only from another BackupSourcePresetKey; the base fields are
        /// always copied.
        /// </summary>
        public override void CopyFrom(FunctionKey copyFrom)
        {
            if (copyFrom is BackupSourcePresetKey k)
            {
                SourceLookupId = k.SourceLookupId;
                SourceName = k.SourceName;
                BackupSourceName = k.BackupSourceName;
                BackupType = k.BackupType;
                Action = k.Action;
                ImmediateSwitch = k.ImmediateSwitch;
            }
            base.CopyFrom(copyFrom);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BackupSourcePresetKey k))
                return false;
            if (k.SourceLookupId != SourceLookupId || k.SourceName != SourceName
                || k.BackupSourceName != BackupSourceName || k.BackupType != BackupType
                || k.Action != Action || k.ImmediateSwitch != ImmediateSwitch)
                return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
