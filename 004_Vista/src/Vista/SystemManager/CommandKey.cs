using System;
using System.Collections.Generic;

namespace Vista.SystemManager
{
	/// <summary>
	/// Provides a bindable command shortcut object in the system.  Command keys
	/// are used in places like the LocalEndpoint DirectMessageMap, where a
	/// message will issue the execute command provided.  
	/// </summary>
	[Serializable()]
	public class CommandKey : ICloneable
	{
		#region Member Variables
		/// <summary>
		/// Unique identifier for the command key.
		/// </summary>
		protected int id;

		/// <summary>
		/// User identifer can be used to have multiples of the same command
		/// and figure out what to do based on the user expectations.  e.g.
		/// a command key "Monitor Left" may have "AUDIO" as the keyID for one
		/// and "VIDEO" as the keyID for another.
		/// </summary>
		protected int keyID;


		/// <summary>
		/// Defaults to an empty string in the parameterless constructor; the three-argument
		/// constructor stores whatever it is given, null included.
		/// </summary>
		protected string displayText;

		/// <summary>
		/// Neither constructor sets this, so it starts at 0, while id and keyID start at -1.
		/// </summary>
		int page;

		private int scriptID;
		private bool absolute;
		private bool isMultiple;
		private bool hasCustomColor;
		private CDS.Drawing.Color customColor = CDS.Drawing.Color.LightBlue;
		private int clockSourceId = -1;
		private List<int> scriptIds = new List<int>();
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a unique identifier for the object.
		/// </summary>
		/// <value>The unique command key identifier</value>
		public int ID
		{
			get { return id; }
			set { id = value; }
		}
		/// <summary>
		/// Gets or sets a user identifier that can be used to tell CommandKeys
		/// apart if their commands are similar.  e.g. if you had several cammand
		/// keys to "route" a camera.  The Command key can be the same.
		/// </summary>
		/// <value>The key ID.</value>
		public int KeyID
		{
			get { return keyID; }
			set { keyID = value; }
		}

		public int Page
		{
			get { return page; }
			set { page = value; }
		}

		public string DisplayText
		{
			get { return displayText; }
			set { displayText = value; }
		}

		/// <summary>
		/// The script the key runs (for a key of several scripts, the one its cell opens).
		/// </summary>
		public int ScriptID
		{
			get { return scriptID; }
			set { scriptID = value; }
		}

		/// <summary>
		/// Whether the key runs absolute (on the script's own layers) or relative. A key of one
		/// script follows its script file's Absolute (see UpdateScriptType).
		/// </summary>
		public bool Absolute
		{
			get { return absolute; }
			set { absolute = value; }
		}

		/// <summary>
		/// True for a key that runs several scripts (made by SystemMgr.AddMultiCommandKey).
		/// </summary>
		public bool IsMultiple
		{
			get { return isMultiple; }
			set { isMultiple = value; }
		}

		/// <summary>Whether the key's cell is drawn in CustomColor.</summary>
		public bool HasCustomColor
		{
			get { return hasCustomColor; }
			set { hasCustomColor = value; }
		}

		public CDS.Drawing.Color CustomColor
		{
			get { return customColor; }
			set { customColor = value; }
		}

		/// <summary>
		/// Port of the machine control whose time code clocks the key's script, or -1 for none.
		/// </summary>
		public int ClockSourceId
		{
			get { return clockSourceId; }
			set { clockSourceId = value; }
		}

		/// <summary>
		/// For a key of several scripts (IsMultiple), the scripts it runs, in order.
		/// </summary>
		public List<int> ScriptIds
		{
			get { return scriptIds; }
			set { scriptIds = value; }
		}

		/// <summary>
		/// Absolute or relative, of one script or of several, from Absolute and IsMultiple.
		/// </summary>
		public ScriptType ScriptType
		{
			get
			{
				if (isMultiple)
					return absolute ? ScriptType.MultiAbsolute : ScriptType.MultiRelative;
				return absolute ? ScriptType.Absolute : ScriptType.Relative;
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandKey"/> class.
		/// </summary>
		public CommandKey()
		{
			// Both identifiers default to -1 rather than 0.
			id = -1;
			keyID = -1;
			displayText = string.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandKey"/> class.
		/// </summary>
		/// <param name="id">The key identifier.</param>
		/// <param name="keyID">The key ID.</param>
		/// <param name="displayText">The display text.</param>
		public CommandKey(int id, int keyID, string displayText)
		{
			this.id = id;
			this.keyID = keyID;
			this.displayText = displayText;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandKey"/> class that runs a script.
		/// </summary>
		/// <param name="id">The key identifier.</param>
		/// <param name="keyID">The key ID.</param>
		/// <param name="displayText">The display text.</param>
		/// <param name="scriptID">The ID of the script the key runs.</param>
		public CommandKey(int id, int keyID, string displayText, int scriptID)
			: this(id, keyID, displayText)
		{
			this.scriptID = scriptID;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Issues the commands for the current command key.  Should be overrided
		/// in the derived classes.
		/// </summary>
		/// <param name="sys">The system manager object to send the commands to.</param>
		public virtual void ExecuteCommandKey(SystemMgr sys)
		{
		}

		/// <summary>
		/// Makes the key absolute or relative; called when the key is switched, or when the
		/// script of a key of one script changed its Absolute.
		/// </summary>
		public void UpdateScriptType(bool isAbsolute)
		{
			absolute = isAbsolute;
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Virtual method to allow derived classes to implement clone appropriately.
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public virtual object Clone()
		{
			// A shallow copy is enough for this class because displayText is an immutable string.
			// Derived classes holding mutable reference fields must override this, or copies will
			// share those objects.
			return MemberwiseClone();
		}
		#endregion
	}
}
