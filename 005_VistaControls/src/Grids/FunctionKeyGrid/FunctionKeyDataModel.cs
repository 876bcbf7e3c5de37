using System;
using System.Windows.Forms;
using Vista.SystemManager;

namespace Vista.Controls.Grids.FunctionKeyGrid
{
    /// <summary>
    /// Edits the name of the function key in a cell. The editor opens on the key's Name; a
    /// changed name is stored on the key and NameChanged is raised with the key as sender.
    /// </summary>
    public class FunctionKeyDataModel : SourceGrid2.DataModels.EditorTextBox
    {
        private FunctionKey key;

        public event EventHandler NameChanged;

        public FunctionKeyDataModel() : base(typeof(string))
        {
            EditableMode = SourceGrid2.EditableMode.Focus;
            EnableEdit = true;
        }

        public override void InternalStartEdit(SourceGrid2.Cells.ICellVirtual p_Cell, SourceGrid2.Position p_Position, object p_StartEditValue)
        {
            try
            {
                key = p_Cell.GetValue(p_Position) as FunctionKey;
                if (key != null)
                {
                    base.InternalStartEdit(p_Cell, p_Position, key.Name);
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
                string newName = GetEditedValue() as string;
                if (newName != key.Name)
                {
                    key.Name = newName;
                    NameChanged?.Invoke(key, EventArgs.Empty);
                }
                return true;
            }
            catch { return false; }
        }
    }
}
