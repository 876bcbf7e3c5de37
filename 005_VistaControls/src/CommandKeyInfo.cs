/*
 * Builds an InfoBase entry for a command key, either from a full command key or from a bare cue ID
 * with an empty name.
 */
using System;
using Vista.SystemManager;


namespace Vista.Controls
{
    [Serializable]
    public class CommandKeyInfo : InfoBase
    {
        public CommandKeyInfo(int cueID) : base(String.Empty, cueID)
        {
        }

        public CommandKeyInfo(CommandKey command) : base(command.DisplayText, command.ID, command.KeyID)
        {
        }
    }
}
