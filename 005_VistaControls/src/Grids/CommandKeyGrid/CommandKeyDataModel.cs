using System;
using System.Windows.Forms;
using Vista.SystemManager;

namespace Vista.Controls.Grids.CommandKeyGrid
{
    /// <summary>
    /// Text editor of a command key cell: edits the key's display text and raises NameChanged,
    /// with the key as sender, when it changed.
    /// </summary>
    public class CommandKeyDataModel : SourceGrid2.DataModels.EditorTextBox
    {
        private CommandKey commandKey;

        public CommandKeyDataModel()
            : base(typeof(string))
        {
            this.EditableMode = SourceGrid2.EditableMode.Focus;
            this.EnableEdit = true;
        }

        public event EventHandler NameChanged;

        public override void InternalStartEdit(SourceGrid2.Cells.ICellVirtual p_Cell, SourceGrid2.Position p_Position, object p_StartEditValue)
        {
            commandKey = p_Cell.GetValue(p_Position) as CommandKey;
            if (commandKey == null)
                return;
            base.InternalStartEdit(p_Cell, p_Position, commandKey.DisplayText);
            ((TextBox)this.GetEditorTextBox(p_Cell.Grid.ScrollablePanel)).SelectAll();
        }

        public override bool InternalApplyEdit()
        {
            if (commandKey == null)
                return false;
            string newText = this.GetEditedValue() as string;
            if (newText != commandKey.DisplayText)
            {
                commandKey.DisplayText = newText;
                NameChanged?.Invoke(commandKey, EventArgs.Empty);
            }
            return true;
        }
    }
}
