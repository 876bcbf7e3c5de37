/*
 * Holds one row of the command-key editor: the chosen key and the pool of keys it is chosen from,
 * both raising change notifications.
 */
using Prism.Mvvm;

namespace Vista.Controls.PropertyPanels.ViewModels
{
    public class CommandKeyListItem : BindableBase
    {
        private Vista.SystemManager.CommandKey _selectedCommandKey;

        public Vista.SystemManager.CommandKey SelectedCommandKey
        {
            get { return _selectedCommandKey; }
            set { SetProperty(ref _selectedCommandKey, value); }
        }

        /// <summary>
        /// The editor hands every row the same shared pool collection, so refilling the pool shows
        /// up in all rows.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Vista.SystemManager.CommandKey> _allCommandKeys;

        public System.Collections.Generic.IEnumerable<Vista.SystemManager.CommandKey> AllCommandKeys
        {
            get { return _allCommandKeys; }
            set { SetProperty(ref _allCommandKeys, value); }
        }
    }
}
