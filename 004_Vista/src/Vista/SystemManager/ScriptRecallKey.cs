using System;
using System.Linq;
using FenvoRix;
using System.Net;
using Vista.SystemManager.Net;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using System.Xml.Serialization;

namespace Vista.SystemManager
{
   /// <summary>
   /// The ScriptRecallKey class
   /// Associates an action with a button key press. This action is to recall a cue on a third party scripting program like pandoras box. 
   /// Script recall keys will have an IP address to indicate which server to send the request to and the script id and cue number
   /// </summary>
    [Serializable]
   public class ScriptRecallKey : FunctionKey
	{
        public int ScriptID;
        public int CueID;
        public string ServerIPString = string.Empty;
        /// <summary>
        /// Only the string form is stored; this property is rebuilt from it when read.
        /// </summary>
        [RegularXmlSerializable(false)]
        public System.Net.IPAddress ServerIP
        {
            get
            {
                System.Net.IPAddress ip;
                // A string that does not parse is cleared here, so reading the property can change
                // ServerIPString and returns null.
                if (!System.Net.IPAddress.TryParse(ServerIPString, out ip))
                {
                    ServerIPString = string.Empty;
                }

                return ip;
            }
            set
            {
                if (value == null)
                {
                    ServerIPString = string.Empty;
                }
                else
                {
                    ServerIPString = value.ToString();
                }
            }
        }

        /// <summary>
        /// Creates a new script recall key.
        /// </summary>
        public ScriptRecallKey() : base("Script Recall", false) { }

        

        /// <summary>
        /// Sets this instance of a script recall key to hold the same data as the function key passed in if the function key is of type ScriptRecallKey
        /// </summary>
        /// <param name="copyFrom"> The function key to copy from</param>
        public override void CopyFrom(FunctionKey copyFrom)
		{
            base.CopyFrom(copyFrom);
            ScriptRecallKey sr = copyFrom as ScriptRecallKey;

            if (sr != null)
            {
                ScriptID = sr.ScriptID;
                CueID = sr.CueID;
                // Copying through the property means an invalid address in the source becomes
                // empty in both keys.
                this.ServerIP = sr.ServerIP;
            }
		}

        /// <summary>
        /// Only the base hash is used, so keys that are equal under Equals share it; script, cue
        /// and address do not affect the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj"> The function key to compare to</param>
        /// <returns>True if object has the same type and values, not if its the same object</returns>
        public override bool Equals(object obj)
        {
            ScriptRecallKey sr = obj as ScriptRecallKey;

            if (sr == null)
            {
                return false;
            }

            if (sr.ScriptID != this.ScriptID)
            {
                return false;
            }

            if (sr.CueID != this.CueID)
            {
                return false;
            }

            // object.Equals treats two missing addresses as equal.
            if (!object.Equals(sr.ServerIP, this.ServerIP))
            {
                return false;
            }

            return base.Equals(obj);
           
        }

        /// <summary>
        /// Executes what this function key is supposed to do. 
        /// For a ScriptRecallKey, it will send a message to the server using the set IP address and 
        /// notifies the server to recall the desired script and cue based on the stored integers.
        /// </summary>
        /// <param name="sys">The current instance of SystemMgr</param>
        /// <param name="args">arguments to be used when specific FunctionKeys are executed, may be null.</param>
        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
            // Execution needs a system manager; args are not used here and may be null.
            if (sys == null)
            {
                return;
            }

            IPAddress ip = this.ServerIP;

            if (ip == null)
            {
                return;
            }

            // Without hardware abstraction configured, nothing is sent.
            if (sys.ConfigFile.HalType == HardwareType.Virtual)
            {
                return;
            }

            ClientUdpInterface client = null;
            try
            {
                //Initialize the custom UDP socket.
                client = new ClientUdpInterface();
                client.Startup(ip);
                //Send a message over the port to the specified server requesting to recall the script and cue.
                client.ScriptRecallCue(this.ScriptID, this.CueID);
            }
            finally
            {
                // The socket is shut down even when sending throws; the exception still reaches
                // the caller.
                if (client !=null)
                    client.Shutdown();
            }
        }

	}
}
