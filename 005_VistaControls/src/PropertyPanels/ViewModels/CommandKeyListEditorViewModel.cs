/*
 * Edits an ordered list of command-key choices, where each row picks from one shared pool of keys,
 * and calls the supplied push action when the list or a choice changes. Update rebuilds the pool
 * and the rows from incoming data on the dispatcher captured at construction. After that, adding a
 * row, removing one or changing a row's property pushes the edited state back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Prism.Commands;
using Prism.Mvvm;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.ViewModels
{
    public class CommandKeyListEditorViewModel : BindableBase
    {
        /// <summary>
        /// Runs after each user edit, and Update never calls it, so reloading from incoming data
        /// does not echo straight back.
        /// </summary>
        private readonly Action _pushToServer;
        private Dispatcher _dispatcher;

        public ObservableCollection<CommandKeyListItem> CommandKeys { get; } = new ObservableCollection<CommandKeyListItem>();

        public ObservableCollection<Vista.SystemManager.CommandKey> AllCommandKeys { get; } = new ObservableCollection<Vista.SystemManager.CommandKey>();

        public CommandKeyListEditorViewModel(Action pushToServer)
        {
            // Captured here so Update can make its collection changes on the thread that built
            // this view model.
            _dispatcher = Dispatcher.CurrentDispatcher;
            _pushToServer = pushToServer;

            AddCommandKeyCommand = new DelegateCommand(ExecuteAddCommandKeyCommand);
            RemoveCommandKeyCommand = new DelegateCommand<CommandKeyListItem>(ExecuteRemoveCommandKeyCommand, CanExecuteRemoveCommandKeyCommand);
        }

        private bool CanExecuteRemoveCommandKeyCommand(CommandKeyListItem item)
        {
            // At least one row must remain, so removal is allowed only while two or more exist;
            // for example, with 2 rows one may go, leaving 1, after which removal is refused.
            return CommandKeys.Count > 1;
        }

        private void ExecuteRemoveCommandKeyCommand(CommandKeyListItem item)
        {
            // The count is checked again because the command's enabled state is not refreshed
            // after each removal.
            if (CanExecuteRemoveCommandKeyCommand(item))
            {
                CommandKeys.Remove(item);
                _pushToServer();
            }
        }

        public ICommand AddCommandKeyCommand { get; }

        public ICommand RemoveCommandKeyCommand { get; }

        private void ExecuteAddCommandKeyCommand()
        {
            // A new row starts on the first key in the pool; with an empty pool nothing is added
            // or pushed.
            var cmdKey = AllCommandKeys.FirstOrDefault();
            if (cmdKey != null)
            {
                AddCommandKey(new CommandKeyListItem { SelectedCommandKey = cmdKey, AllCommandKeys = AllCommandKeys });
                ((DelegateCommand<CommandKeyListItem>)RemoveCommandKeyCommand).RaiseCanExecuteChanged();
                _pushToServer();
            }
        }

        public void Update(CommandKeySortedList cmdKeys, Vista.SystemManager.CommandKey current)
        {
            // The work is queued, so the lists change after Update returns, and the discard drops
            // the returned operation.
            _ = _dispatcher.BeginInvoke(() =>
              {
                  foreach (var item in CommandKeys.ToList())
                  {
                      // Handlers are detached first so that dropped rows can no longer trigger
                      // pushes.
                      item.PropertyChanged -= CommandKeyListItem_PropertyChanged;
                      CommandKeys.Remove(item);
                  }

                  AllCommandKeys.Clear();
                  // If both arguments are null, the pool and the rows stay empty.
                  if (cmdKeys != null || current != null)
                  {
                      if (cmdKeys != null)
                      {
                          // Only keys with IsMultiple false enter the pool, so other keys can't be
                          // selected or matched below.
                          var list = cmdKeys.Where(x => x.IsMultiple == false).ToList();
                          foreach (var cmdKey in list)
                              AllCommandKeys.Add(cmdKey);
                      }

                      if (current != null)
                      {
                          // Rows follow the order of current.ScriptIds; an id with no pool key is
                          // skipped, and a repeated id gives a repeated row.
                          foreach (var scriptId in current.ScriptIds.ToList())
                          {
                              var cmdKey = AllCommandKeys.FirstOrDefault(x => x.ScriptID == scriptId);
                              if (cmdKey != null)
                              {
                                  var item = new CommandKeyListItem { SelectedCommandKey = cmdKey, AllCommandKeys = AllCommandKeys };
                                  AddCommandKey(item);
                              }
                          }
                      }
                  }
                  ((DelegateCommand<CommandKeyListItem>)RemoveCommandKeyCommand).RaiseCanExecuteChanged();
              });
        }

        /// <summary>
        /// The handler is attached after the row's properties are set, so building a row does not
        /// push, but later changes do.
        /// </summary>
        private void AddCommandKey(CommandKeyListItem commandKeyListItem)
        {
            commandKeyListItem.PropertyChanged += CommandKeyListItem_PropertyChanged;
            CommandKeys.Add(commandKeyListItem);
        }

        /// <summary>
        /// A change to any property of any row, not just its selection, pushes the whole state.
        /// </summary>
        private void CommandKeyListItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _pushToServer();
        }
    }
}
