using System;
using System.Windows.Forms;
using Vista.SystemManager;

namespace Vista.Controls.Grids.FunctionKeyGrid
{
    /// <summary>
    /// Text editor of a function key cell: edits the key's name and raises NameChanged, with the
    /// key as sender, when it changed.
    /// </summary>
    public class FunctionKeyDataModel : SourceGrid2.DataModels.EditorTextBox
    {
        private FunctionKey functionKey;

        public FunctionKeyDataModel()
            : base(typeof(string))
        {
            this.EditableMode = SourceGrid2.EditableMode.Focus;
            this.EnableEdit = true;
        }

        public event EventHandler NameChanged;

        public override void InternalStartEdit(SourceGrid2.Cells.ICellVirtual p_Cell, SourceGrid2.Position p_Position, object p_StartEditValue)
        {
            functionKey = p_Cell.GetValue(p_Position) as FunctionKey;
            if (functionKey == null)
                return;
            base.InternalStartEdit(p_Cell, p_Position, functionKey.Name);
            ((TextBox)this.GetEditorTextBox(p_Cell.Grid.ScrollablePanel)).SelectAll();
        }

        public override bool InternalApplyEdit()
        {
            if (functionKey == null)
                return false;
            string newName = this.GetEditedValue() as string;
            if (newName != functionKey.Name)
            {
                functionKey.Name = newName;
                NameChanged?.Invoke(functionKey, EventArgs.Empty);
            }
            return true;
        }
    }
}
