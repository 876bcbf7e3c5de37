using System;

namespace Vista.SystemManager
{
	/// <summary>
    /// CommandKeyGotoCue
	/// </summary>
	[Serializable]
	public class CommandKeyGotoCue : CommandKey, ICloneable
	{
        /// <summary>
        /// Script and cue are stored as plain numbers, so they must be kept in step if scripts or
        /// cues are renumbered.
        /// </summary>
        private int scriptID;
        /// <summary>
        /// Get/Set the identification number of the Vista script associated with this key.
        /// </summary>
        public int ScriptID
        {
            get { return scriptID; }
            set { scriptID = value; }
        }

        private int cueID;
        /// <summary>
        /// Get/Set the cue that will be advanced to when triggered.
        /// </summary>
        public int CueID
        {
            get { return cueID; }
            set { cueID = value; }
        }

        private SmoothGoOptions smoothOptions;
        /// <summary>
        /// Get/Set options that are associated with smooth cueing.
        /// </summary>
        public SmoothGoOptions SmoothOptions
        {
            get { return smoothOptions; }
            set { smoothOptions = value; }
        }

		/// <summary>
        /// Default constructor.
		/// </summary>
        public CommandKeyGotoCue() : base() { }
		
		/// <summary>
        /// New CommandKeyGotoCue.
		/// </summary>
		/// <param name="id">Numerical identification number.</param>
		/// <param name="keyID">FrontPanelKey offset this binding refers to.</param>
		/// <param name="displayText">Text to be displayed on associated front panel key LCD (if present).</param>
        public CommandKeyGotoCue(int id, int keyID, string displayText)
            : base(id, keyID, displayText)
        {
        }
		
		/// <summary>
        /// Excecute command key. 
		/// </summary>
#pragma warning disable 1591 // missing XML comment
#pragma warning disable 1573 // missing param tag in comment

		public override void ExecuteCommandKey(SystemMgr sys) { }

#pragma warning restore 1591
#pragma warning restore 1573

		/// <summary>
		/// MemberwiseClone copies the fields shallowly; the SmoothOptions reference is shared with
		/// the clone, not duplicated.
		/// </summary>
		public override object Clone()
		{
			return this.MemberwiseClone();
		}

	}
}
