/*
 * A serializable snapshot of a script manager's command keys, scripts and command-key pages,
 * filled in by the constructor. Field initializers run before the constructor body, so a null
 * manager leaves all three collections empty rather than null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Vista.SystemManager
{
    [Serializable]
    public class ScriptManagerData
    {
        public ScriptManagerData(ScriptManager scriptManager) {
            if (scriptManager == null)
                return;
            // The collections come from the manager's getters and its Scripts property, and each
            // is kept as returned without a further copy here.
            CommandKeys = scriptManager.GetCommandKeys();
            Scripts = scriptManager.Scripts;
            CommandKeyPages = scriptManager.GetCommandKeyPages();
        }
        private SortedList commandKeyPages = new SortedList();
        private ScriptSortedList scripts = new ScriptSortedList();
        private CommandKeySortedList commandKeys = new CommandKeySortedList();
        public SortedList CommandKeyPages {
            get { return commandKeyPages; }
            set { commandKeyPages = value; }
        }
        public ScriptSortedList Scripts {
            get { return scripts; }
            set { scripts = value; }
        }
        public CommandKeySortedList CommandKeys {
            get { return commandKeys; }
            set { commandKeys = value; }
        }
    }

}
