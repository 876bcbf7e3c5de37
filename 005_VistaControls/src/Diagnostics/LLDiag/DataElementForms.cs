/*
 * Dialogs for building a register map's data elements. DataElementForm edits one existing element
 * in place through its static ShowDialog, and DataElementArrayForm makes a numbered run of new
 * elements. Neither dialog hands its result back as a return value. Each raises a static
 * SaveClicked event instead, so every subscriber hears saves from every instance.
 * DataElementEventArgs carries the saved element together with the create or edit mode the caller
 * passed, and LLDiagData is the data set that holds the RegMap table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>Whether a data element dialog makes a new element or edits one.</summary>
    public enum CreateEditMode
    {
        CreateNew,
        EditExisting,
        /// <summary>The same as CreateNew (the main form opens the dialog with this name).</summary>
        NewElement = CreateNew
    }

    /// <summary>The element a data element dialog saved, and whether it is new.</summary>
    public class DataElementEventArgs : EventArgs
    {
        public DataElementEventArgs(DataElement element, CreateEditMode operation)
        {
            Element = element;
            Operation = operation;
        }

        public DataElement Element { get; private set; }
        public CreateEditMode Operation { get; private set; }
    }

    /// <summary>The register map grid's data: the table "RegMap".</summary>
    public class LLDiagData : DataSet
    {
        public LLDiagData()
        {
            DataSetName = "LLDiagData";
            // Adds RegMap with no columns; nothing here defines them.
            Tables.Add("RegMap");
        }
    }

    /// <summary>
    /// Edits one bit field of a register map (name, word offset, start bit, size, comments);
    /// OK writes the values into the element and raises SaveClicked.
    /// </summary>
    public class DataElementForm : Form
    {
        /// <summary>
        /// Static, so a handler added once hears OK from every instance; it is called synchronously
        /// before ShowDialog returns.
        /// </summary>
        public static event DataElementHandler SaveClicked;

        private readonly TextBox name = new TextBox();
        /// <summary>
        /// The ranges fit a 16-bit word: start bit 0 to 15 and size 1 to 16.
        /// </summary>
        private readonly NumericUpDown offset = new NumericUpDown { Maximum = 65535 };
        private readonly NumericUpDown startBit = new NumericUpDown { Maximum = 15 };
        private readonly NumericUpDown size = new NumericUpDown { Minimum = 1, Maximum = 16 };
        private readonly TextBox comments = new TextBox();

        /// <summary>
        /// Private, so the static ShowDialog is the only way to create and show this dialog.
        /// </summary>
        private DataElementForm()
        {
            Text = "Data Element";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(300, 190);
            string[] labels = { "Name", "Offset", "Start bit", "Size", "Comments" };
            Control[] fields = { name, offset, startBit, size, comments };
            for (int i = 0; i < fields.Length; i++)
            {
                // Labels sit 3 pixels below their fields so the text lines up with the box
                // contents.
                Controls.Add(new Label { Text = labels[i], Location = new Point(10, 13 + i * 28), AutoSize = true });
                fields[i].Location = new Point(90, 10 + i * 28);
                fields[i].Width = 200;
                Controls.Add(fields[i]);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 155) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 155) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Shows the element in the dialog; OK saves the changes into it.</summary>
        public static DialogResult ShowDialog(IWin32Window owner, DataElement element, CreateEditMode mode)
        {
            if (element == null)
                return DialogResult.Cancel;
            // The using disposes the form once the element has been updated.
            using (DataElementForm form = new DataElementForm())
            {
                form.name.Text = element.Name;
                // Values are clamped first because NumericUpDown throws on an out-of-range Value.
                // For example, StartBit 20 shows as 15 and Size 0 shows as 1, and OK then saves
                // those clamped values.
                form.offset.Value = Math.Max(0, Math.Min(65535, element.Offset));
                form.startBit.Value = Math.Max(0, Math.Min(15, element.StartBit));
                form.size.Value = Math.Max(1, Math.Min(16, element.Size));
                form.comments.Text = element.Comments;
                DialogResult result = form.ShowDialog(owner);
                // Cancel leaves the element as it was. OK copies every field back and then raises
                // SaveClicked with the mode passed in.
                if (result == DialogResult.OK)
                {
                    element.Name = form.name.Text;
                    element.Offset = (int)form.offset.Value;
                    element.StartBit = (int)form.startBit.Value;
                    element.Size = (int)form.size.Value;
                    element.Comments = form.comments.Text;
                    if (SaveClicked != null)
                        SaveClicked(new DataElementEventArgs(element, mode));
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Makes a run of data elements: a base name numbered from 0, one per word from a first
    /// offset, each of the given start bit and size; OK raises SaveClicked with them.
    /// </summary>
    public class DataElementArrayForm : Form
    {
        public static event DataElementArrayHandler SaveClicked;

        private readonly TextBox baseName = new TextBox { Text = "Reg" };
        private readonly NumericUpDown firstOffset = new NumericUpDown { Maximum = 65535 };
        private readonly NumericUpDown count = new NumericUpDown { Minimum = 1, Maximum = 1024, Value = 1 };
        private readonly NumericUpDown startBit = new NumericUpDown { Maximum = 15 };
        /// <summary>
        /// The default size of 16 covers a whole word.
        /// </summary>
        private readonly NumericUpDown size = new NumericUpDown { Minimum = 1, Maximum = 16, Value = 16 };

        public DataElementArrayForm()
        {
            Text = "Data Element Array";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(300, 190);
            string[] labels = { "Base name", "First offset", "Count", "Start bit", "Size" };
            Control[] fields = { baseName, firstOffset, count, startBit, size };
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(10, 13 + i * 28), AutoSize = true });
                fields[i].Location = new Point(90, 10 + i * 28);
                fields[i].Width = 200;
                Controls.Add(fields[i]);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 155) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 155) };
            // save runs in the OK button's Click handler, so subscribers receive the elements
            // before ShowDialog returns OK. Cancel raises nothing.
            ok.Click += delegate { save(); };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void save()
        {
            // Example: base "Reg", first offset 4 and count 3 give "Reg 0" at offset 4, "Reg 1" at
            // 5 and "Reg 2" at 6, all with the same start bit and size and empty comments.
            DataElement[] elements = new DataElement[(int)count.Value];
            for (int i = 0; i < elements.Length; i++)
                elements[i] = new DataElement(baseName.Text + " " + i, (int)firstOffset.Value + i, (int)startBit.Value, (int)size.Value, string.Empty);
            if (SaveClicked != null)
                SaveClicked(elements);
        }
    }
}
