/*
 * Pairs a cue number with its cue data and passes the number to the base twice; the name comes
 * from the data, or is empty when the data is null.
 */
using System;
using Vista.SystemManager;


namespace Vista.Controls
{
    [Serializable]
    public class CueDataInfo : InfoBase
    {
        public CueData CueData 
        {
            get { return cueData; }
            set { cueData = value; }
        }
        private CueData cueData = null;

        public CueDataInfo(int cue, CueData cueData) : base(cueData != null ? cueData.Name : String.Empty, cue, cue)
        {
            this.cueData = cueData;
        }
    }
}
