using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Vista.HAL;
using Vista.Diagnostics;
using System.IO;
using System.Collections;
using System.Threading;

namespace Vista.Controls.Diagnostics.LLDiag
{
    public partial class MainForm : Form
    {
        void listScript_DoubleClick(object sender, EventArgs e)
        {
            ListView list = (ListView)sender;
            if (list.SelectedItems.Count == 0)
            {
                return;
            }

            ListViewItem item = list.SelectedItems[0];
            ScriptElement se = (ScriptElement)item.Tag;
            if (se.ElementType == ScriptElementType.Inline)
            {
                curScript = se.FileName;
                tree.SelectedNode = null;
                updateNodeSelected();
                updateScriptList();
            }
            else if (se.ElementType == ScriptElementType.InputPort ||
                     se.ElementType == ScriptElementType.OutputPort)
            {
                NumericEntry num = new NumericEntry();
                num.UserNumber = se.Value;
                num.Text = "Port Assignment";
                if (num.ShowDialog() == DialogResult.OK)
                {
                    // NumericEntry returns a wider number, and the cast to ushort keeps only the
                    // low 16 bits. For example, 70000 is stored as 4464.
                    se.Value = (ushort)num.UserNumber;
                    updateScriptList();
                }
            }
            else if (se.ElementType == ScriptElementType.InputFrame ||
                     se.ElementType == ScriptElementType.OutputFrame)
            {
                NumericEntry num = new NumericEntry();
                num.UserNumber = se.Value;
                num.Text = "Frame Assignment";
                if (num.ShowDialog() == DialogResult.OK)
                {
                    se.Value = (ushort)num.UserNumber;
                    updateScriptList();
                }
            }
            else if (se.ElementType == ScriptElementType.Poke)
            {
                NumericEntry num = new NumericEntry();
                num.Text = "Poke Value";
                num.UserNumber = se.Value;
                num.Hex = config.DisplayValuesInHex;
                if (num.ShowDialog() == DialogResult.OK)
                {
                    // updateScriptList runs even on Cancel, so the list is always redrawn from the
                    // script.
                    se.Value = (ushort)num.UserNumber;
                }
                updateScriptList();
            }
            else if (se.ElementType == ScriptElementType.Wait)
            {
                NumericEntry num = new NumericEntry();
                num.Text = "Wait Time";
                num.UserNumber = se.Value;
                if (num.ShowDialog() == DialogResult.OK)
                {
                    se.Value = (ushort)num.UserNumber;
                }
                updateScriptList();
            }
            SelectScriptItem(se);            
        }

        void saveScriptAs(object sender, EventArgs e)
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.AutoUpgradeEnabled = true;
            sd.InitialDirectory = scriptPath;
            sd.Filter = scriptFileFilter;
            if (!String.IsNullOrEmpty(curScript))
            {
                sd.FileName = curScript + scriptExtension;
            }
            if (sd.ShowDialog() == DialogResult.OK)
            {
                // When saving from Scratch under a new name, the saved script becomes the tree
                // root, because Scratch was the top.
                string prevName = curScript;
                curScript = System.IO.Path.GetFileNameWithoutExtension(sd.FileName);
                // The list order is copied back into the script before saving, so reorders made by
                // drag and drop are kept.
                updateScriptFromScriptList();
                saveScript(curScript);
                updateScriptList();
                if (prevName == "Scratch")
                {
                    topScript = curScript;
                    updateScriptTree();
                }
            }
        }

        void addViewElementsToScript_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewElements.SelectedItems)
            {
                ViewElement viewEl = (ViewElement)item.Tag;
                ScriptElement se = new ScriptElement(viewEl.Type, viewEl.RegMapID, viewEl.DataID, ScriptElementType.Poke);
                DataElement de = config.GetDataElement(se);
                se.Value = de.LastValue;
                getScript(curScript).ScriptElements.Add(se);
            }
            updateScriptList();
        }

        void addInline(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.AutoUpgradeEnabled = true;
            od.Filter = scriptFileFilter;
            od.InitialDirectory = scriptPath;
            od.CheckFileExists = false;
            // startNode is captured before the dialog opens. The inline element is inserted at the
            // selected row, or appended when no row is selected.
            startNode = tree.SelectedNode;
            if (od.ShowDialog() == DialogResult.OK)
            {
                ListViewItem insertAt = null;
                if (listScript.SelectedItems.Count > 0)
                {
                    insertAt = listScript.SelectedItems[0];
                }

                Script s = getScript(curScript);
                string fileName = Path.GetFileNameWithoutExtension(od.FileName);
                if (insertAt != null)
                {
                    s.ScriptElements.Insert(insertAt.Index, new ScriptElement(fileName));
                }
                else
                {
                    s.ScriptElements.Add(new ScriptElement(fileName));
                }
                // The parent is saved before switching, so the new inline reference is kept. The
                // child script is then opened as curScript under a new tree node.
                saveScript(curScript);
                s = getScript(fileName);
                curScript = fileName;
                TreeNode tn = null;
                if (tree.SelectedNode != null)
                {
                    tn = tree.SelectedNode.Nodes.Add(fileName);
                }
                else
                {
                    tn = tree.Nodes.Add(fileName);
                }
                populateTreeNodeFromScript(tn, fileName);
                tree.SelectedNode = tn;
                startNode = tree.SelectedNode;
                tn.EnsureVisible();
                updateScriptList();
            }
        }

        void addWait(object sender, EventArgs e)
        {
            ListViewItem insertAt = null;
            if (listScript.SelectedItems.Count > 0)
            {
                insertAt = listScript.SelectedItems[0];
            }
            
            NumericEntry ne = new NumericEntry();
            ne.Text = "Edit Milliseconds";
            ne.UserNumber = 100;
            if (ne.ShowDialog() == DialogResult.OK)
            {
                Script s = getScript(curScript);
                if (insertAt == null)
                {
                    s.ScriptElements.Add(new ScriptElement((ushort)ne.UserNumber));
                }
                else
                {
                    s.ScriptElements.Insert(insertAt.Index, new ScriptElement((ushort)ne.UserNumber));
                }
                updateScriptList();
            }
        }

        void deleteScriptElement(object sender, EventArgs e)
        {
            // Indexes are pushed in selection order and popped in reverse, so the later positions
            // are removed first and the earlier indexes stay valid while RemoveAt shifts the list.
            // This holds only while SelectedItems is enumerated in ascending index order.
            Stack indexes = new Stack();
            foreach (ListViewItem item in listScript.SelectedItems)
            {
                indexes.Push(item.Index);
            }
            int count = indexes.Count;
            for (int i = 0; i < count; i++)
            {
                Script s = getScript(curScript);
                s.ScriptElements.RemoveAt((int)indexes.Pop());
            }
            updateScriptList();
            updateScriptTree();
        }

        void addModuleToScript(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null || menuItem.Tag == null)
            {
                return;
            }
            var moduleType = menuItem.Tag as ModuleType?;
            if (!moduleType.HasValue || moduleType.HasValue == false)
            {
                return;
            }
            // The menu text is parsed as the register map id, so a caption that is not numeric
            // throws FormatException.
            ushort regMapId = ushort.Parse(menuItem.Text);
            Script s = getScript(curScript);
            if (listScript.SelectedItems.Count == 0)
            {
                s.ScriptElements.Add(new ScriptElement(moduleType.Value, regMapId));
            }
            else
            {
                s.ScriptElements.Insert(listScript.SelectedItems[0].Index, new ScriptElement(moduleType.Value, regMapId));
            }
            updateScriptList();
        }

        private void listScript_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (listScript.SelectedIndices.Count == 0)
                {
                    return;
                }
                int index = listScript.SelectedIndices[0];
                Script script = getScript(curScript);
                // Removal goes by element reference, not by index, so a selection in any order
                // works. Contains guards against a list item whose element is no longer in the
                // script.
                List<ScriptElement> elementsToRemove = new List<ScriptElement>();
                foreach (ListViewItem i in listScript.SelectedItems)
                {
                    ScriptElement se = i.Tag as ScriptElement;
                    if (se != null && script.ScriptElements.Contains(se))
                    {
                        script.ScriptElements.Remove(se);
                        script.Touched = true;
                    }
                }
                updateScriptList();
                updateScriptTree();
                updateNodeSelected();
                // This keeps the selection near where the deleted rows were. If the list is now
                // empty, index becomes -1 and nothing is selected.
                index = Math.Min(index, listScript.Items.Count - 1);
                listScript.SelectedIndices.Clear();
                if (index >= 0)
                {
                    listScript.Items[index].Selected = true;
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                updateScriptList();
                updateScriptTree();
                updateNodeSelected();
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                foreach (ListViewItem i in listScript.Items)
                {
                    i.Selected = true;
                }
            }
        }

        void addSelectedDataElementsToScript(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listDataElements.SelectedItems)
            {
                DataElement de = (DataElement)item.Tag;
                ScriptElement se = new ScriptElement(moduleType, config.GetRegMapID(moduleType, regMap), config.GetDataElementID(regMap, de), ScriptElementType.Poke);
                getScript(curScript).ScriptElements.Add(se);
            }
            updateScriptList();
        }

        private void menuAddBreakPoint_Click(object sender, EventArgs e)
        {
            ListViewItem insertAt = null;
            if (listScript.SelectedItems.Count > 0)
            {
                insertAt = listScript.SelectedItems[0];
            }
            Script s = getScript(curScript);
            if (insertAt == null)
            {
                s.ScriptElements.Add(new ScriptElement(ScriptElementType.BreakPoint));
            }
            else
            {
                s.ScriptElements.Insert(insertAt.Index, new ScriptElement(ScriptElementType.BreakPoint));
            }
            updateScriptList();
        }

        void populateTreeNodeFromScript(TreeNode node, string name)
        {
            node.Text = name;
            Script s = getScript(name);
            node.Tag = s;
            foreach (ScriptElement se in s.ScriptElements)
            {
                // An inline element that names its own script is skipped, which stops direct
                // self-recursion. A longer cycle, such as A to B and back to A, is not caught here
                // and would recurse without end.
                if (se.ElementType == ScriptElementType.Inline && node.Text != se.FileName)
                {
                    TreeNode tn = node.Nodes.Add(se.FileName);
                    tn.Tag = getScript(se.FileName);
                    populateTreeNodeFromScript(tn, se.FileName);
                }
            }
        }

        void updateNodeSelected()
        {
            if (startNode == null)
            {
                if (tree.Nodes.Count == 0)
                {
                    return;
                }
                startNode = tree.Nodes[0];
            }
            TreeNode selectMe = null;
            // First look at startNode and its direct children. Then, for each child, fall back to
            // a deep search from the root. If startNode is a leaf, fall back to its parent when
            // the parent holds curScript.
            selectMe = curScriptUnderNode(startNode, false);
            if (selectMe == null)
            {
                if (startNode.Nodes.Count > 0)
                {
                    foreach (TreeNode tn in startNode.Nodes)
                    {
                        selectMe = curScriptUnderNode(tn, false);
                        if (selectMe == null)
                        {
                            // The root-level deep search is retried for every child, but its
                            // result does not depend on tn. The first non-null result wins.
                            selectMe = curScriptUnderNode(tree.Nodes[0], true);
                        }
                        if (selectMe != null)
                        {
                            break;
                        }
                    }
                }
                else if (startNode.Parent != null && startNode.Parent.Text == curScript)
                {
                    selectMe = startNode.Parent;
                }
            }

            if (selectMe != null)
            {
                tree.SelectedNode = selectMe;
                // Any exception from EnsureVisible or Expand is swallowed, so selecting the node
                // is not undone.
                try
                {
                    selectMe.EnsureVisible();
                    selectMe.Expand();
                }
                catch { }
            }
        }

        /// <summary>
        /// Matches by node text against curScript. When a name appears in several places, the first
        /// match in child order is returned.
        /// </summary>
        private TreeNode curScriptUnderNode(TreeNode node, bool searchSubs)
        {
            if (node.Text == curScript)
            {
                return node;
            }
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode siblingNode in node.Nodes)
                {
                    if (siblingNode.Text == curScript)
                    {
                        return siblingNode;
                    }
                }
            }
            if (searchSubs)
            {
                if (node.Nodes.Count == 0)
                {
                    return null;
                }
                foreach (TreeNode subNode in node.Nodes)
                {
                    TreeNode n;
                    // Only children that have their own children are recursed into. Leaf children
                    // were already checked in the loop above.
                    if (subNode.Nodes.Count > 0)
                    {
                        n = curScriptUnderNode(subNode, searchSubs);
                        if (n != null)
                        {
                            return n;
                        }
                    }
                }
            }
            return null;
        }

        void updateScriptTree()
        {
            // The whole tree is rebuilt from topScript, so node objects held elsewhere, such as
            // startNode, become detached. updateNodeSelected then reselects by name.
            tree.Nodes.Clear();
            topNode = tree.Nodes.Add(topScript);
            topNode.Tag = getScript(topScript);
            populateTreeNodeFromScript(topNode, topScript);
            topNode.Expand();
            updateNodeSelected();
        }

        private void loadScript(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.AutoUpgradeEnabled = true;
            od.InitialDirectory = scriptPath;
            od.Filter = scriptFileFilter;
            if (od.ShowDialog() == DialogResult.OK)
            {
                string fileName = System.IO.Path.GetFileNameWithoutExtension(od.FileName);
                topScript = fileName;
                curScript = fileName;
                updateScriptList();
                updateScriptTree();
            }
        }


        void clearScript_Click(object sender, EventArgs e)
        {
            Script s = getScript("Scratch");
            s.ScriptElements.Clear();
            curScript = "Scratch";
            topScript = curScript;
            updateScriptList();
            updateScriptTree();
        }

        void saveAllScripts(object sender, EventArgs e)
        {
            try
            {
                foreach (Script s in scripts.Values)
                {
                    saveScript(s.Name);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception saving scripts: " + ex.Message);
            }
        }

        void saveAllScriptsInTree_Click(object sender, EventArgs e)
        {

        }

        void makeSelectedScriptNodeTopLevel(object sender, EventArgs e)
        {
            // All scripts are saved before the cache is cleared, so unsaved edits are not lost
            // when the scripts are reloaded under the new top.
            saveAllScripts(sender, e);
            scripts.Clear();
            if (tree.SelectedNode == null)
            {
                return;
            }
            Script s = (Script)tree.SelectedNode.Tag;
            if (s == null)
            {
                return;
            }
            topScript = s.Name;
            curScript = topScript;
            updateScriptTree();
            updateScriptList();
        }

        void tree_Click(object sender, EventArgs e)
        {
            upScripts.Clear();
            updatePopupButton();
        }

        void flattenScriptToView(object sender, EventArgs e)
        {
            flattenScriptToView(curScript, true, OutputPortId, InputPortId, ControllerPortId);
        }

        void flattenScriptToView(string name, bool subitems, int outPort, int inPort, int contPort)
        {
            Script s = getScript(name);
            foreach (ScriptElement se in s.ScriptElements)
            {
                if (se.ElementType == ScriptElementType.Poke)
                {
                    // Eval is not part of the else-if chain below, so it is added with port 0 and
                    // then also goes through the chain.
                    if (se.Type == ModuleType.Eval)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, 0));
                    }
                    if (se.Type == ModuleType.Stingray)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, inPort));
                    }
                    else if (se.Type == ModuleType.Ray)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, outPort));
                    }
                    else if (se.Type == ModuleType.CricketPHT)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, contPort));
                    }
                    else if (se.Type == ModuleType.Tiger)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, InputSlotId, inPort));
                    }
                    else if (se.Type == ModuleType.CricketMini)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, OutputSlotId, outPort));
                    }
                }
                else if (se.ElementType == ScriptElementType.Inline)
                {
                    // Port settings are passed to a sub-script by value, so changes made inside it
                    // do not leak back to the caller. Changes made here apply to later pokes at
                    // this level.
                    if (subitems)
                    {
                        flattenScriptToView(se.FileName, subitems, outPort, inPort, contPort);
                    }
                }
                else if (se.ElementType == ScriptElementType.InputPort)
                {
                    inPort = se.Value;
                }
                else if (se.ElementType == ScriptElementType.OutputPort)
                {
                    outPort = se.Value;
                }
                else if (se.ElementType == ScriptElementType.ControllerPort)
                {
                    contPort = se.Value;
                }
            }
        }

        /// <summary>
        /// The current script is saved whenever focus moves to a node other than startNode, so
        /// edits are kept across tree navigation.
        /// </summary>
        private void tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != startNode)
            {
                saveScript(curScript);
            }
        }

        void tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                updateScriptTree();
                updateNodeSelected();
            }
        }

        void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tn = tree.SelectedNode;
            if (tn == null)
            {
                return;
            }
            startNode = tn;
			// The script name is taken from the node text. Tree nodes and scripts are keyed by the
			// same name.
			curScript = tn.Text;
            updateScriptList();
        }

        void listScript_ItemDrag(object sender, ItemDragEventArgs e)
        {
            listScript.DoDragDrop("ScriptElements", DragDropEffects.All);
        }

        void listScript_DragDrop(object sender, DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));
            // Is it drag drop of a scripts?
            if (format == "ScriptElements")
            {
                // The Location of the mouse pointer within your ListView control
                System.Drawing.Point cp = listScript.PointToClient(new System.Drawing.Point(e.X, e.Y));
                // Obtain the item that is located at the specified location within the ListView control.
                ListViewItem dragToItem = listScript.GetItemAt(cp.X, cp.Y);
                // List of to be moved items.
                System.Collections.ArrayList myList = new System.Collections.ArrayList();
                // Add all selected items.
                foreach (ListViewItem item in listScript.SelectedItems)
                    myList.Add(item);

                // Are we copying?
                if ((e.KeyState & 8) > 0)
                {
                    foreach (ListViewItem item in myList)
                        addScriptItem(new ScriptElement((ScriptElement)item.Tag));

                }
                else
                {
                    // The dragged items are removed before reinsertion. If the drop target was
                    // itself one of them, it falls back to appending at the end.
                    foreach (ListViewItem item in myList)
                        listScript.Items.Remove(item);

                    // Insert the item(s) at the new location.
                    if (dragToItem != null && !listScript.Items.Contains(dragToItem))
                    {
                        dragToItem = null;
                    }
                    foreach (ListViewItem item in myList)
                    {
                        if (dragToItem != null)
                        {
                            // Each item is inserted at dragToItem's current index, and that index
                            // grows as items go in before it. This keeps the dragged items in
                            // their original order.
                            listScript.Items.Insert(dragToItem.Index, item);
                        }
                        else
                        {
                            listScript.Items.Add(item);
                        }
                    }
                }
                // The reordered ListView becomes the source of truth for the script's element
                // order.
                updateScriptFromScriptList();
                foreach (ListViewItem item in listScript.Items)
                {
                    if (myList.Contains(item))
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                        item.Focused = false;
                    }
                }
            }
            else if (format == "DataElements")
            {
                addSelectedDataElementsToScript(null, null);
            }
            else if (format == "ViewElements")
            {
                addViewElementsToScript_Click(null, null);
            }
        }

        void listScript_DragOver(object sender, DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));
            if (format == "ScriptElements" || format == "DataElements" || format == "ViewElements")
            {
                if (format == "ScriptElements")
                {
                    // If the control key is pressed down, then it indicates a copy operation (+).
                    // Otherwise, it's a move operation (->).
                    if ((e.KeyState & 8) > 0)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        void listDataElements_ItemDrag(object sender, ItemDragEventArgs e)
        {
            listDataElements.DoDragDrop("DataElements", DragDropEffects.Copy);
        }

        #region View List Elements
        void viewElements_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListView list = getSelectedView(sender);
            if (list != null)
                list.DoDragDrop("ViewElements", DragDropEffects.All);
        }

        void viewElements_DragEnter(object sender, DragEventArgs e)
        {
            ListView list = getSelectedView(sender);
            if (list == null)
                return;
            // Is it drag drop of a viewElement?
            if ((string)e.Data.GetData(typeof(string)) == "ViewElements")
            {
                // If the control key is pressed down, then it indicates a copy operation (+).
                // Otherwise, it's a move operation (->).
                if ((e.KeyState & 8) > 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
            else if ((string)e.Data.GetData(typeof(string)) == "DataElements")
            {
                e.Effect = DragDropEffects.Copy;
            }
            // Allow drop if 'ScriptElements' are dragged into Eval List Items
            else if ((string)e.Data.GetData(typeof(string)) == "ScriptElements")
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        void viewElements_DragDrop(object sender, DragEventArgs e)
        {
            ListView list = getSelectedView(sender);
            if (list == null)
                return;
            string format = (string)e.Data.GetData(typeof(string));
            if (format == "DataElements")
            {
                addElementsToView_Click(list, e);
            }
            else if (format == "ViewElements")
            {

                // The Location of the mouse pointer within your ListView control
                System.Drawing.Point cp = listViewElements.PointToClient(new System.Drawing.Point(e.X, e.Y));
                // Obtain the item that is located at the specified location within the ListView control.
                ListViewItem dragToItem = list.GetItemAt(cp.X, cp.Y);
                // Insert the item(s) at the new location.
                ListView sourceList = list;
                // The source list is taken from focus, and falls back to the target list, because
                // the drag data carries only a format string.
                if (listViewElements.Focused)
                {
                    sourceList = listViewElements;
                }
                else if (listViewAutoElements.Focused)
                {
                    sourceList = listViewAutoElements;
                }
                System.Collections.ArrayList myList = new System.Collections.ArrayList();
                if (e.Effect == DragDropEffects.Move)
                {
                    myList = new System.Collections.ArrayList();
                    // Add all selected items.
                    foreach (ListViewItem item in sourceList.SelectedItems)
                        myList.Add(item);

                    foreach (ListViewItem item in myList)
                        sourceList.Items.Remove(item);

                    if (dragToItem != null && !list.Items.Contains(dragToItem))
                    {
                        dragToItem = null;
                    }
                    foreach (ListViewItem item in myList)
                    {
                        if (dragToItem != null)
                        {
                            list.Items.Insert(dragToItem.Index, item);
                        }
                        else
                        {
                            list.Items.Add(item);
                        }
                    }
                }
                else if (e.Effect == DragDropEffects.Copy)
                {
                    // Add all selected items.
                    foreach (ListViewItem item in sourceList.SelectedItems)
                        myList.Add((ListViewItem)item);

                    foreach (ListViewItem item in myList)
                        addViewItem(list, new ViewElement((ViewElement)item.Tag));

                }

                foreach (ListViewItem item in list.Items)
                {
                    if (myList.Contains(item))
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                        item.Focused = false;
                    }
                }
            }
            else if (format == "ScriptElements")
            {
                addScriptElementsToView(list, null);
            }
        }
        #endregion View Elements
        #region Script Tree
        void tree_DragEnter(object sender, DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));
            if (format == "ScriptElements")
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        void tree_DragDrop(object sender, DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));

            // The location of the mouse pointer within the tree
            System.Drawing.Point cp = tree.PointToClient(new System.Drawing.Point(e.X, e.Y));
            // Obtain the node that is located at the specified location within the tree.
            TreeNode dragToItem = tree.GetNodeAt(cp.X, cp.Y);
            if (dragToItem == null)
            {
                return;
            }
            if (format == "ScriptElements" && dragToItem.Tag != null)
            {
                Script script = (Script)dragToItem.Tag;
                Stack removeElements = new Stack();
                foreach (ListViewItem item in listScript.SelectedItems)
                {
                    script.ScriptElements.Add((ScriptElement)item.Tag);
                    // KeyState bit 4 is the Shift key. With Shift held, the elements are moved
                    // into the target script; otherwise they are shared by reference with both
                    // scripts.
                    if ((e.KeyState & 4) > 0)
                    {
                        removeElements.Push(item);
                    }
                }
                while (removeElements.Count > 0)
                {
                    ListViewItem item = (ListViewItem)removeElements.Pop();
                    Script s = getScript(curScript);
                    s.ScriptElements.Remove(item.Tag);
                    item.Remove();
                }
            }
        }

        void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            tree.DoDragDrop("Script", DragDropEffects.All);
        }
        #endregion Script Tree

        void scriptProcessorEntry()
        {
            try
            {
                while (true)
                {
                    // wait for a request to process a script.
                    processScriptEvent.WaitOne();

                    // This runs on a worker thread and touches ListView items directly. It starts
                    // at the selected row and runs to the end, then selects row 0.
                    int index = 0;
                    if (listScript.SelectedItems.Count > 0)
                    {
                        index = listScript.SelectedItems[0].Index;
                    }
                    // count is captured once, so the list must not shrink during the run or
                    // Items[i] will throw.
                    int count = listScript.Items.Count;
                    for (int i = index; i < count; i++)
                    {
                        ListViewItem item = listScript.Items[i];
                        runScriptElement((ScriptElement)item.Tag);
                        item.Selected = false;
                        item.Focused = false;
                        if (i < (count - 1))
                        {
                            listScript.Items[i + 1].Selected = true;
                        }
                        else
                        {
                            listScript.Items[0].Selected = true;
                        }
                        Thread.Sleep(10);
                    }
                }
            }
            catch (ThreadAbortException tae)
            {
                MessageBox.Show("Thread Shutting Down: " + tae.Message);
            }
        }


        private void updateUpDown(NumericUpDown control, int newValue)
        {
            // This method trys to update the value of an updown control.  If the value is outside of the
            // valid range for this control, the value is not set and an error is traced. 
            if (this.InvokeRequired)
            {
                // Out-of-range values are traced only on the cross-thread path. On the UI thread,
                // setting Value out of range throws ArgumentOutOfRangeException.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (newValue < control.Minimum)
                    {
                        string message = String.Format("Unable to set control {0} value to {1}, because this value is less than the valid minimum of {2}", control.Name, newValue, control.Minimum);
                        TraceQueue.Trace(message, TracingLevel.Error, this);
                    }
                    else if (newValue > control.Maximum)
                    {
                        string message = String.Format("Unable to set control {0} value to {1}, because this value is greater than the valid maximum of {2}", control.Name, newValue, control.Maximum);
                        TraceQueue.Trace(message, TracingLevel.Error, this);
                    }
                    else
                    {
                        control.Value = newValue;
                    }
                }
                ));
            }
            else
            {
                control.Value = newValue;
            }
        }

        void runScriptElement(ScriptElement se)
        {
            if (se.ElementType == ScriptElementType.Wait)
            {
                // Batched writes are flushed before a wait or an inline script, so the hardware is
                // up to date before the delay or before the sub-script's own writes.
                flushPendingTransactions();
                Thread.Sleep(se.Value);
            }
            else if (se.ElementType == ScriptElementType.Inline)
            {
                flushPendingTransactions();
                processSubScript(se.FileName);
                flushPendingTransactions();
            }
            else if (se.ElementType == ScriptElementType.InputPort)
            {
                updateUpDown(udCricketInputPort, se.Value);
            }
            else if (se.ElementType == ScriptElementType.OutputPort)
            {
                updateUpDown(udCricketOutputPort, se.Value);
            }
            else if (se.ElementType == ScriptElementType.InputFrame)
            {
                updateUpDown(udCricketInputSlot, se.Value);
            }
            else if (se.ElementType == ScriptElementType.OutputFrame)
            {
                updateUpDown(udCricketOutputSlot, se.Value);
            }
            else if (se.ElementType == ScriptElementType.BreakPoint)
            {
                breakPoint();
            }
            else if (se.ElementType == ScriptElementType.Poke)
            {
                DataElement de = config.GetDataElement(se);
                RegMap regMap = config.GetRegMap(se);
                if (regMap != null && de != null && se != null)
                {
                    int port = getScriptPort(se.Type);
                    int frame = getScriptFrame(se.Type);
                    if (useScriptTransactions)
                    {
                        PendingTransaction pt = null;
                        foreach (PendingTransaction t in pendingTransactions)
                        {
                            // Writes are batched by frame, port and the same RegMap instance,
                            // compared by reference. Several pokes to one map become a single USB
                            // write at flush time.
                            if (t.FrameID == frame && t.PortID == port && (object)t.RegMap == (object)regMap)
                            {
                                pt = t;
                                break;
                            }
                        }
                        if (pt == null)
                        {
                            pt = new PendingTransaction(this, frame, port, regMap);
                            pendingTransactions.Add(pt);
                        }
                        Packet packet = pt.Packet;
                        // The value is set into the pending packet, which is only written out by
                        // flushPendingTransactions.
                        de.SetValue(ref packet, se.Value);
                    }
                    else
                    {
                        // Without batching, each poke reads the whole register map, changes one
                        // field and writes it back.
                        Packet packet = readRegMapFromUSB(regMap, frame, port);
                        de.SetValue(ref packet, se.Value);
                        writeRegMapToUSB(regMap, frame, port);
                    }
                }
            }
        }
        void flushPendingTransactions()
        {
            if (pendingTransactions.Count > 0 && useScriptTransactions)
            {
                foreach (PendingTransaction pt in pendingTransactions)
                {
                    writeRegMapToUSB(pt.RegMap, pt.FrameID, pt.PortID);
                }
            }
            // The list is cleared even when batching is off, so no stale transaction stays behind
            // after batching is turned off.
            pendingTransactions.Clear();
        }

        // Used to single step from GUI.
        private void stepOneScriptElement()
        {
            if (listScript.Items.Count == 0)
            {
                return;
            }

            ListViewItem item = null;
            if (listScript.SelectedItems.Count == 0)
            {
                item = listScript.Items[0];
            }
            else
            {
                item = listScript.SelectedItems[0];
            }

            ScriptElement se = (ScriptElement)item.Tag;
            if (se == null)
            {
                return;
            }

            runScriptElement(se);
            item.Selected = false;
            item.Focused = false;
            // This moves to the next row. At the end of a sub-script it pops back to the caller at
            // the inline's index and tries to advance from there, repeating up the stack. At the
            // top it wraps to row 0.
            while (true)
            {
                if (item.Index < listScript.Items.Count - 1)
                {
                    listScript.Items[item.Index + 1].Selected = true;
                    break;
                }

                if (upScripts.Count > 0)
                {
                    PopUpScript ps = (PopUpScript)upScripts.Pop();
                    curScript = ps.Name;
                    updateScriptList();
                    updateNodeSelected();
                    updatePopupButton();
                    foreach (ListViewItem i in listScript.Items)
                    {
                        i.Selected = false;
                    }
                    if (ps.Index < listScript.Items.Count)
                    {
                        item = listScript.Items[ps.Index];
                    }
                    continue;
                }

                if (listScript.Items.Count > 0)
                {
                    listScript.Items[0].Selected = true;
                }
                break;
            }
        }

        private void stepIntoScriptElement()
        {
            if (listScript.Items.Count == 0)
            {
                return;
            }

            ListViewItem item = null;
            if (listScript.SelectedItems.Count == 0)
            {
                item = listScript.Items[0];
            }
            else
            {
                item = listScript.SelectedItems[0];
            }
            ScriptElement se = (ScriptElement)item.Tag;
            if (se == null)
            {
                return;
            }
            if (se.ElementType == ScriptElementType.Inline)
            {
                // The caller and the inline's index are remembered, so stepping past the end of
                // the sub-script returns to the caller.
                upScripts.Push(new PopUpScript(curScript, item.Index));
                curScript = se.FileName;
                updateNodeSelected();
                updateScriptList();
            }
            else
            {
                stepOneScriptElement();
            }
            updatePopupButton();

            if (listScript.SelectedItems.Count == 0 && listScript.Items.Count > 0)
            {
                listScript.Items[0].Selected = true;
            }
        }

        void processSubScript(string name)
        {
            Script s = getScript(name);
            foreach (ScriptElement se in s.ScriptElements)
            {
                runScriptElement(se);
                Thread.Sleep(10);
            }
        }

        private void updatePopupButton()
        {
            // Toolbar button index 3 is the pop-up button, the same index handled in
            // tbScript_ButtonClick.
            ToolBarButton b = tbScript.Buttons[3];
            b.Visible = upScripts.Count > 0;
            bnPopup.Visible = upScripts.Count > 0;
        }


        private void popupOneScriptLevel()
        {
            if (upScripts.Count == 0)
            {
                updatePopupButton();
                return;
            }

            PopUpScript ps = (PopUpScript)upScripts.Pop();
            curScript = ps.Name;
            updateNodeSelected();
            updatePopupButton();
            updateScriptList();
            foreach (ListViewItem i in listScript.Items)
            {
                i.Selected = false;
            }
            // Selects the row after the inline that was stepped into. If that was the last row,
            // nothing is selected.
            if (ps.Index < listScript.Items.Count - 1)
            {
                listScript.Items[ps.Index + 1].Selected = true;
            }
        }

        private void tbScript_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            int index = tbScript.Buttons.IndexOf(e.Button);
            switch (index)
            {
                case 0:
                    stepIntoScriptElement();
                    break;
                case 1:
                    stepOneScriptElement();
                    break;
                case 2:
                    runScript();
                    break;
                case 3:
                    popupOneScriptLevel();
                    break;
            }
        }
    }
}
