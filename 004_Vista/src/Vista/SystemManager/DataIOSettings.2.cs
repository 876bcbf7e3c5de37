using System.Runtime.Serialization;

namespace Vista.SystemManager
{
    [DataContract]
    public class DataIOSettings
    {
        [DataMember]
        public int ReadImageDelayBeforePollControlLocal = 0;
        [DataMember]
        public int ReadImageDelayBetweenPollsControlLocal = 10;
        /// <summary>
        /// With a 10 ms gap between polls, 500 polls allow about 5 seconds of polling, plus the
        /// time each poll takes.
        /// </summary>
        [DataMember]
        public int ReadImagePollCountControlLocal = 500;

        [DataMember]
        public int WriteImageDelayBeforePollControlLocal = 0;
        [DataMember]
        public int WriteImageDelayBetweenPollsControlLocal = 10;
        [DataMember]
        public int WriteImagePollCountControlLocal = 500;

        [DataMember]
        public int QueryHardwareInfoDelayBeforePollControlLocal = 0;
        [DataMember]
        public int QueryHardwareDelayBetweenPollsControlLocal = 10;
        [DataMember]
        public int QueryHardwarePollCountControlLocal = 500;

        /// <summary>
        /// Fields without an initialiser deserialise as 0 or false when missing from the stored
        /// data.
        /// </summary>
        [DataMember]
        public int DefaultCheckerboardSize = 0;
        // Cricket defaults
        [DataMember]
        public int CricketMaxInputWidth = 2048;
        // Spider0806 defaults
        [DataMember]
        public int SpiderMaxInputWidth = 4096;
        /// <summary>
        /// These fields only hold values; nothing shown in VICalculations reads them.
        /// </summary>
        [DataMember]
        public int CricketMaxInputHeight = 1152;
        [DataMember]
        public bool UsePixelRepeat;
        [DataMember]
        public bool FreezeViOnLoad;
        [DataMember]
        public bool AverageTopAndBottomRows;

        [DataMember]
        public bool AlwaysDefaultFieldRate;
        [DataMember]
        public bool MaintainDefaultAR;
    }
}
