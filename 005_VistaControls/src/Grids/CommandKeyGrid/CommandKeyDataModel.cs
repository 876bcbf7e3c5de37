using System;
using System.Windows.Forms;
using Vista.SystemManager;

namespace Vista.Controls.Grids.CommandKeyGrid
{
    /// <summary>
    /// Edits the text of the command key in a cell. The editor opens on the key's DisplayText;
    /// a changed text is stored on the key and NameChanged is raised with the key as sender.
    /// </summary>
    public class CommandKeyDataModel : SourceGrid2.DataModels.EditorTextBox
    {
        private CommandKey key;

        public event EventHandler NameChanged;

        public CommandKeyDataModel() : base(typeof(string))
        {
            EditableMode = SourceGrid2.EditableMode.Focus;
            EnableEdit = true;
        }

        public override void InternalStartEdit(SourceGrid2.Cells.ICellVirtual p_Cell, SourceGrid2.Position p_Position, object p_StartEditValue)
        {
            try
            {
                key = p_Cell.GetValue(p_Position) as CommandKey;
                if (key != null)
                {
                    base.InternalStartEdit(p_Cell, p_Position, key.DisplayText);
                    ((TextBox)GetEditorTextBox(p_Cell.Grid.ScrollablePanel)).SelectAll();
                }
            }
            catch { }
        }

        public override bool InternalApplyEdit()
        {
            try
            {
                if (key == null)
                    return false;
                string newText = GetEditedValue() as string;
                if (newText != key.DisplayText)
                {
                    key.DisplayText = newText;
                    NameChanged?.Invoke(key, EventArgs.Empty);
                }
                return true;
            }
            catch { return false; }
        }
    }
}
