/*
 * Edits the Name of an InfoBase object held in a grid cell, rather than the cell value itself.
 * Starting an edit captures that object from the cell and seeds the text box with its name,
 * word-wrapped and fully selected. Applying the edit writes the typed text back to the same object
 * and raises the change events. The captured object is shared between the two calls, so apply
 * relies on a preceding start on this editor.
 */
using System;
using System.Windows.Forms;

namespace Vista.Controls.Grids
{
    public class InfoDataModel:SourceGrid2.DataModels.EditorTextBox
    {
        /// <summary>
        /// Set at each start of edit; null when the cell value is not an InfoBase.
        /// </summary>
        private InfoBase info = null;
        public InfoDataModel()
            :base(typeof(string))
        {
            this.EditableMode = SourceGrid2.EditableMode.Focus;
            this.EnableEdit = true;
        }

        public event EventHandler NameChanged = null;
        public event  InfoNameChangedFromToHandler NameChangedFromTo = null;

        public override void InternalStartEdit(SourceGrid2.Cells.ICellVirtual p_Cell, SourceGrid2.Position p_Position, object p_StartEditValue)
        {
            try
            {
                info = p_Cell.GetValue(p_Position) as InfoBase;
               
                    if (info != null)
                    {
                        base.InternalStartEdit(p_Cell, p_Position, info.Name);
                        ((TextBox)this.GetEditorTextBox(p_Cell.Grid.ScrollablePanel)).WordWrap = true;
                        ((TextBox)this.GetEditorTextBox(p_Cell.Grid.ScrollablePanel)).SelectAll();
                    }
                
            }
            catch { }
           
        }

        public override bool InternalApplyEdit()
        {
            try
            {
                string newName = this.GetEditedValue() as string;
               
                if (info != null)
                {
                     // Unchanged text raises no events but still counts as applied.
                     // NameChangedFromTo fires before the assignment, so its handlers still see
                     // the old name on the object; NameChanged fires after it.
                     if (newName != info.Name)
                    {
                        if (NameChangedFromTo != null) NameChangedFromTo(info.Name, newName);
                        info.Name = newName;
                        if (NameChanged != null) NameChanged(info, EventArgs.Empty);
                    }
                    return true;
                }
                // Without a captured object the edit is reported as not applied.
                return false;
            }
            catch { return false; }
        }
    }
}
