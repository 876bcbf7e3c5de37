using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using Vista.IO.USB;
using Vista.Runtime.Serialization;
using Vista.Diagnostics;
using Vista.HAL;

namespace Vista.Controls.Diagnostics.LLDiag
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		private void refreshRegMap(RegMap rm)
		{
			// Rows are matched by reference to the Tag, so only the row bound to this exact RegMap
			// object is refreshed.
			foreach (ListViewItem lvi in listRegMap.Items) {
				if (lvi.Tag == rm) {
					lvi.Text = rm.Name;
					lvi.SubItems[1].Text = rm.PktType.ToString();
					break;
				}
			}
		}
		/// <summary>
		/// RegMap interface
		/// </summary>
		private void listRegMap_DoubleClick(object sender, System.EventArgs e)
		{
			RegMap rm = getSelectedRegMap();
			if (rm == null)
				return;
			RegMapForm f = new RegMapForm(rm);
			if (f.ShowDialog() == DialogResult.OK) {
				refreshRegMap(rm);
			}
		}

		private string getConfigFileName()
		{
			return Path.Combine(appPath, "LLDiagConfig.xml");
		}

		/// <summary>
		/// Serialize MainForm configuration
		/// </summary>
		private void fileSaveDataFile(object sender, System.EventArgs e)
		{
			if (config == null)
				config = new LLDiagConfig();

			try
			{
				config.DataElementHeight = listDataElements.Height;
				config.DEOffsetWidth = listDataElements.Columns[0].Width;
				config.DENameWidth = listDataElements.Columns[1].Width;
				config.DEBitsWidth = listDataElements.Columns[2].Width;

				config.ViewTypeWidth = listViewElements.Columns[0].Width;
				config.ViewRegMapWidth = listViewElements.Columns[1].Width;
				config.ViewFrameWidth = listViewElements.Columns[2].Width;
				config.ViewPortWidth = listViewElements.Columns[3].Width;
				config.ViewNameWidth = listViewElements.Columns[4].Width;
				config.ViewValue = listViewElements.Columns[5].Width;

				config.ScriptTreeWidth = tree.Width;
				config.ScriptTypeWidth = listScript.Columns[0].Width;
				config.ScriptRegMapWidth = listScript.Columns[1].Width;
				config.ScriptFrameWidth = listScript.Columns[2].Width;
				config.ScriptPortWidth = listScript.Columns[3].Width;
				config.ScriptNameWidth = listScript.Columns[4].Width;
				config.ScriptValueWidth = listScript.Columns[5].Width;
			}
			catch(Exception ex)
			{
				TraceQueue.Trace("Exception Saving LLDiagConfig.xml " + ex.Message);
			}

			config.Save(getConfigFileName());
		}

		private void fileLoadDataFile(object sender, System.EventArgs e)
		{
			if (config == null)
				config = new LLDiagConfig();

			config.Load(getConfigFileName());

			try
			{
				listDataElements.Height = config.DataElementHeight;
				listDataElements.Columns[0].Width = config.DEOffsetWidth;
				listDataElements.Columns[1].Width = config.DENameWidth;
				listDataElements.Columns[2].Width = config.DEBitsWidth;

				listViewElements.Columns[0].Width = listViewAutoElements.Columns[0].Width = config.ViewTypeWidth;
				listViewElements.Columns[1].Width = listViewAutoElements.Columns[1].Width = config.ViewRegMapWidth;
				listViewElements.Columns[2].Width = listViewAutoElements.Columns[2].Width = config.ViewFrameWidth;
				listViewElements.Columns[3].Width = listViewAutoElements.Columns[3].Width = config.ViewPortWidth;
				listViewElements.Columns[4].Width = listViewAutoElements.Columns[4].Width = config.ViewNameWidth;
				listViewElements.Columns[5].Width = listViewAutoElements.Columns[5].Width = config.ViewValue;

				tree.Width = config.ScriptTreeWidth;
				listScript.Columns[0].Width = config.ScriptTypeWidth;
				listScript.Columns[1].Width = config.ScriptRegMapWidth;
				listScript.Columns[2].Width = config.ScriptFrameWidth;
				listScript.Columns[3].Width = config.ScriptPortWidth;
				listScript.Columns[4].Width = config.ScriptNameWidth;
				listScript.Columns[5].Width = config.ScriptValueWidth;
			}
			catch(Exception ex)
			{
				TraceQueue.Trace("Exception Loading LLDiagConfig.xml " + ex.Message);
			}
		}

		private void updateDataElements()
		{
			listDataElements.Items.Clear();
			if (regMap == null)
				return;

			ListViewItem lvi;
			foreach (DataElement de in regMap.DataElements.Values) {
				lvi = listDataElements.Items.Add(de.OffsetString());
				lvi.Tag = de;
				lvi.SubItems.Add(de.Name);
				lvi.SubItems.Add(de.BitString());
			}
		}

		/// <summary>
		/// DataElement interface
		/// </summary>
		private void addDataElement(object sender, System.EventArgs e)
		{
			if (regMap == null)
				return;

			DataElement de = new DataElement();
			de.Name = "Reg " + this.config.GetNextID(regMap.DataElements);
			DataElementForm.ShowDialog(this, de, CreateEditMode.NewElement);
		}

		private void menuAddDataElementArray_Click(object sender, System.EventArgs e)
		{
			if (regMap == null)
				return;

			DataElementArrayForm deaf = new DataElementArrayForm();
			deaf.ShowDialog(this);
		}



		private void addDataElementItem(DataElement de)
		{
			ListViewItem lvi = listDataElements.Items.Add(de.OffsetString());
			lvi.Tag = de;
			lvi.SubItems.Add(de.Name);
			lvi.SubItems.Add(de.BitString());
		}

		private void deleteDataElement(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(this, "Are You Sure you want to delete the selected Elements", 
				"Confirm Delete", MessageBoxButtons.OKCancel) == DialogResult.Cancel) {
				return;
			}

			// Removal works on the stack's contents rather than inside a loop over SelectedItems,
			// because removing an item from the list view changes that live selection collection
			// while it is being walked.
			Stack lviStack = new Stack();
			foreach (ListViewItem lvi in listDataElements.SelectedItems) {
				lviStack.Push(lvi);
			}
			while (lviStack.Count > 0) {
				ListViewItem lvi = (ListViewItem)lviStack.Pop();
				DataElement de = (DataElement)lvi.Tag;
				// The element is looked up by reference to find its key in the register map's
				// DataElements, and the entry under that key is removed.
				int id = this.config.GetDataElementID(regMap, de);
				regMap.DataElements.Remove(id);
				lvi.Remove();
			}
			// The configuration file is written immediately, so a delete survives even if the
			// layout is never saved.
			config.Save(getConfigFileName());
		}

		private void listDataElements_DoubleClick(object sender, System.EventArgs e)
		{
			DataElement de = getSelectedDataElement();
			DataElementForm.ShowDialog(this, de, CreateEditMode.EditExisting);
		}
		private void refreshDataElement(DataElement de)
		{
			foreach (ListViewItem lvi in listDataElements.Items) {
				if (lvi.Tag == de) {
					lvi.Text = de.OffsetString();
					lvi.SubItems[1].Text = de.Name;
					lvi.SubItems[2].Text = de.BitString();
					break;
				}
			}
		}

		private DataElement getSelectedDataElement()
		{
			if (listDataElements.SelectedItems.Count == 0)
				return null;
			return (DataElement)listDataElements.SelectedItems[0].Tag;
		}

		private void listDataElements_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			listDataElements.ListViewItemSorter = new ListViewItemComparer(e.Column, SortOrder.Ascending);
			listDataElements.Sort();
		}

		private void listDataElements_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.A && e.Control) {
				foreach (ListViewItem lvi in listDataElements.Items) {
					lvi.Selected = true;
				}
			}
		}

		private void listView_MouseDown(object sender, System.EventArgs e)
		{
			ListView lv = sender as ListView;
			if (lv == listViewAutoElements || lv == listViewElements)
				mouseDownView = lv;
		}
		private ListView getSelectedView(System.Object sender)
		{
			ListView lv = sender as ListView;
			if (lv != null)
				return lv;
			else
				return mouseDownView;
		}

		/// <summary>
		/// ViewElement interface
		/// </summary>
		private void updateView()
		{
			foreach (ListViewItem lvi in listViewElements.Items) {
				updateViewItem(lvi);
			}
			foreach (ListViewItem lvi in listViewAutoElements.Items) {
				updateViewItem(lvi);
			}
		}
		private void addViewItem(ListView targetViewList, ViewElement ve)
		{
			if (ve == null)
				return;

			DataElement de = config.GetDataElement(ve);
			RegMap rm = config.GetRegMap(ve);
			if (de == null || rm == null)
				return;

			// With auto-follow enabled, the element's stored frame and port are replaced by the
			// status bar settings for its module type, so values saved in the file are overridden.
			if (viewFrameFollow)
				ve.FrameID = getScriptFrame(ve.Type);
			if (viewPortFollow)
				ve.Port = getScriptPort(ve.Type);

			ListViewItem lvi = targetViewList.Items.Add(ve.Type.ToString());
			lvi.Tag = ve;
			lvi.SubItems.Add(rm.Name);
			lvi.SubItems.Add(ve.FrameID.ToString());
			lvi.SubItems.Add(ve.Port.ToString());
			lvi.SubItems.Add(de.Name);
			lvi.SubItems.Add(de.ValueString(!config.DisplayValuesInHex));
		}
		private void updateViewItem(ListViewItem lvi)
		{
			if (lvi == null || lvi.Tag == null)
				return;

			ViewElement ve = (ViewElement)lvi.Tag;
			DataElement de = config.GetDataElement(ve);
			RegMap rm = config.GetRegMap(ve);

			if (de == null || rm == null)
				return;

			// changed flag modification event.
			ushort lastValue = de.LastValue;

			if (viewFrameFollow)
				ve.FrameID = getScriptFrame(ve.Type);
			if (viewPortFollow)
				ve.Port = getScriptPort(ve.Type);

			// Without a USB connection no read happens; the row is redrawn from the element's
			// cached value and will not be highlighted as changed.
			if (usb != null) {
                Packet pkt = readRegMapFromUSB(rm, ve.FrameID, ve.Port);
				if (pkt == null)
					TraceQueue.Trace("Packet Read Failed", TracingLevel.Warning, this);
			}

			lvi.SubItems[0].Text = ve.Type.ToString();
			lvi.SubItems[1].Text = rm.Name;
			lvi.SubItems[2].Text = ve.FrameID.ToString();
			lvi.SubItems[3].Text = ve.Port.ToString();
			lvi.SubItems[4].Text = de.Name;
			lvi.SubItems[5].Text = de.ValueString(!config.DisplayValuesInHex);

			// Cyan marks a row whose value moved during this refresh; the next refresh without a
			// change turns it back to white.
			if (de.LastValue != lastValue) {
				lvi.BackColor = Color.Cyan;
			}
			else {
				lvi.BackColor = Color.White;
			}

		}
		/// <summary>
		/// Increments or decrements the value in a view element
		/// </summary>
		/// <param name="lvi">List item for element we want to adjust.</param>
		/// <param name="increment">Indicates how we should adjust.</param>
		private void crementViewItem(ListViewItem lvi, bool increment)
		{
			if (lvi == null || lvi.Tag == null)
				return;

			ViewElement ve = (ViewElement)lvi.Tag;
			DataElement de = config.GetDataElement(ve);
			RegMap rm = config.GetRegMap(ve);

			// A view row whose register map or data element no longer resolves in the
			// configuration is dropped from its list instead of being adjusted.
			if (de == null || rm == null) {
				lvi.Remove();
				return;
			}

			// A read-modify-write: the whole register map is read first so that writing it back
			// keeps the other fields in the register intact.
			Packet pkt = readRegMapFromUSB(rm, getViewFrameId(ve), ve.Port);
			if (increment) {
				// Increment stops at the element's MaxValue; pressing '+' at the maximum still
				// re-reads, rewrites and refreshes without changing the value.
				if (de.LastValue + 1 <= de.MaxValue) {
					de.SetValue(ref pkt, (ushort)(de.LastValue + 1));
				}
			}
			else {
				// Decrement stops at zero, so a field already at 0 is rewritten unchanged rather
				// than wrapping around to 65535 through the ushort cast.
				if (de.LastValue - 1 >= 0) {
					de.SetValue(ref pkt, (ushort)(de.LastValue - 1));

				}
			}

			// The write goes to the same frame and port as the read so the new value lands where
			// it came from.
			writeRegMapToUSB(rm, getViewFrameId(ve), ve.Port);
			updateViewItem(lvi);
		}

		private void readView_Click(object sender, System.EventArgs e)
		{
			updateView();
		}

		private void addElementsToView_Click(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in this.listDataElements.SelectedItems) {
				DataElement de = (DataElement)lvi.Tag;
				ModuleType type = this.moduleType;
				RegMap rm = this.regMap;
				if (rm == null)
					return;
				// A view element stores IDs, not object references, so it can be serialized and
				// resolved again through config when a view is loaded.
				ViewElement ve = new ViewElement(type, config.GetRegMapID(type, rm), config.GetDataElementID(rm, de), getScriptFrame(type), getScriptPort(type));

				if (viewFrameFollow)
					ve.FrameID = getScriptFrame(ve.Type);
				if (viewPortFollow)
					ve.Port = getScriptPort(ve.Type);

				ListViewItem lviNew = lvView.Items.Add(ve.Type.ToString());
				lviNew.Tag = ve;
				lviNew.SubItems.Add(rm.Name);
				lviNew.SubItems.Add(ve.FrameID.ToString());
				lviNew.SubItems.Add(ve.Port.ToString());
				lviNew.SubItems.Add(de.Name);
				lviNew.SubItems.Add(de.ValueString(!config.DisplayValuesInHex));
				lviNew.Selected = true;
			}
		}

		private void addScriptElementsToView(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in this.listScript.SelectedItems) {
				ScriptElement se = lvi.Tag as ScriptElement;
				if (se != null && se.ElementType == ScriptElementType.Register) {
					// Only register lines can be watched; inline, delay, port, frame and break
					// lines are skipped.
					addViewItem(lvView, new ViewElement(se.Type, se.RegMapID, se.DataID, getScriptFrame(se.Type), getScriptPort(se.Type)));
				}
			}
		}

		private void viewKeyDown(object sender, KeyEventArgs e)
		{
			ListView lvView = sender as ListView;
			if (lvView == null)
				return;

			if (e.KeyCode == Keys.Delete) {
				deleteElementsFromView(sender, e);
			}
			else if (e.KeyCode == Keys.A && e.Control) {
				foreach (ListViewItem lvi in lvView.Items) {
					lvi.Selected = true;
				}
			}
		}

		private void deleteElementsFromView(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in lvView.SelectedItems) {
				lvi.Remove();
			}
			updateView();
		}

		private void assignPortToSelectedViewElements(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			MenuItem mi = sender as MenuItem;
			if (lvView == null || mi == null)
				return;

			// Any answer other than Yes, including Cancel, leaves every element unchanged, because
			// with auto-follow still on the next refresh would overwrite a manual port anyway.
			if (viewPortFollow) {
				StringBuilder msg = new StringBuilder();
				msg.Append("The element view panels are currently set to follow the port setting defined on the status bar.  ");
				msg.Append("While auto-follow is enabled, port changes for individual elements will not take effect.");
				msg.Append("\r\n\r\nWould you like to disable auto-follow now and apply the selected port change(s)?");
				DialogResult dr = MessageBox.Show(this, msg.ToString(), "Settings Conflict", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (dr == DialogResult.Yes)
					viewPortFollow = false;
				else
					return;
			}

			// The menu item's caption is the port number itself; a caption that is not an integer
			// makes int.Parse throw.
			int port = int.Parse(mi.Text);
			foreach (ListViewItem lvi in lvView.SelectedItems) {
				ViewElement ve = (ViewElement)lvi.Tag;
				ve.Port = port;
			}
			updateView();
		}

		private void assignFrameToSelectedViewElements(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			MenuItem mi = sender as MenuItem;
			if (lvView == null || mi == null)
				return;

			if (viewFrameFollow) {
				StringBuilder msg = new StringBuilder();
				msg.Append("The element view panels are currently set to follow the frame setting defined on the status bar.  ");
				msg.Append("While auto-follow is enabled, frame changes for individual elements will not take effect.");
				msg.Append("\r\n\r\nWould you like to disable auto-follow now and apply the selected frame change(s)?");
				DialogResult dr = MessageBox.Show(this, msg.ToString(), "Settings Conflict", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (dr == DialogResult.Yes)
					viewFrameFollow = false;
				else
					return;
			}

			// The menu item's caption is the frame number itself; a caption that is not an integer
			// makes int.Parse throw.
			int frame = int.Parse(mi.Text);
			foreach (ListViewItem lvi in lvView.SelectedItems) {
				ViewElement ve = (ViewElement)lvi.Tag;
				ve.FrameID = frame;
			}
			updateView();
		}

		private void clearView_Click(object sender, System.EventArgs e)
		{
			// The main Clear command empties both the manual and the auto-update lists; any other
			// sender clears only the list it refers to.
			if (sender == clearView) {
				listViewElements.Items.Clear();
				listViewAutoElements.Items.Clear();
			}
			else {
				ListView lvView = getSelectedView(sender);
				if (lvView != null)
					lvView.Items.Clear();
			}
		}

		private void loadView_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.AutoUpgradeEnabled = true;
			ofd.InitialDirectory = this.viewPath;
			ofd.Filter = viewFileFilter;
			if (ofd.ShowDialog() == DialogResult.OK) {
				// BeginUpdate is paired with EndUpdate in finally, so a deserialization error
				// cannot leave the lists frozen and unpainted.
				try {
					listViewElements.BeginUpdate();
					listViewAutoElements.BeginUpdate();
					listViewElements.Items.Clear();
					listViewAutoElements.Items.Clear();

					View view = new View();
					view.Name = Path.GetFileNameWithoutExtension(ofd.FileName);
					lastView = view.Name;
					RegularXmlSerializer.Deserialize(ofd.FileName, typeof(View), view, false);
					foreach (ViewElement ve in view.ViewElements) {
						addViewItem(listViewElements, ve);
					}
					// Elements in the file whose register map or data element no longer exists are
					// silently skipped by addViewItem.
					foreach (ViewElement ve in view.AutoUpdateViewElements) {
						addViewItem(listViewAutoElements, ve);
					}
				} finally {
					listViewElements.EndUpdate();
					listViewAutoElements.EndUpdate();
				}
			}
		}

		private void saveViewAs_Click(object sender, System.EventArgs e)
		{
			View view = new View();
			view.Name = lastView;

			foreach (ListViewItem lvi in listViewElements.Items) {
				view.ViewElements.Add((ViewElement)lvi.Tag);
			}
			foreach (ListViewItem lvi in listViewAutoElements.Items) {
				view.AutoUpdateViewElements.Add((ViewElement)lvi.Tag);
			}

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.AutoUpgradeEnabled = true;
			sfd.InitialDirectory = this.viewPath;
			// The last loaded view name is offered as the default file name, for example "Default"
			// becomes "Default" plus viewExtension.
			if (!String.IsNullOrEmpty(lastView))
				sfd.FileName = lastView + viewExtension;
			sfd.Filter = viewFileFilter;
			sfd.FilterIndex = 0;

			if (sfd.ShowDialog() == DialogResult.OK) {
				RegularXmlSerializer.Serialize(sfd.FileName, typeof(View), view, false);
			}
		}

		private void loadDefaultView()
		{
			try {
				View view = new View();
				view.Name = "Default";
				lastView = view.Name;
				string fileName = Path.Combine(this.viewPath, "Default.view");
				RegularXmlSerializer.Deserialize(fileName, typeof(View), view, false);
				foreach (ViewElement ve in view.ViewElements) {
					addViewItem(listViewElements, ve);
				}
				foreach (ViewElement ve in view.AutoUpdateViewElements) {
					addViewItem(listViewAutoElements, ve);
				}
			}
			catch (Exception ex) {
				MessageBox.Show("Exception Loading Default View: " + ex.Message);
			}
		}

		private void listViewElements_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			if (e.KeyChar == '+' || e.KeyChar == '=') {
				foreach (ListViewItem lvi in lvView.SelectedItems) {
					crementViewItem(lvi, true);
				}
			}
			else if (e.KeyChar == '-') {
				foreach (ListViewItem lvi in lvView.SelectedItems) {
					crementViewItem(lvi, false);
				}
			}
		}

		private void listViewElements_DoubleClick(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null || lvView.SelectedItems.Count == 0)
				return;

			ListViewItem lvi = lvView.SelectedItems[0];
			// The dialog is seeded from the first selected row only, but the value entered is then
			// poked into every selected row.
			DataElement de = config.GetDataElement((ViewElement)lvi.Tag);

			NumericEntry ne = new NumericEntry();
			ne.Text = "Poke Value";
			ne.UserNumber = de.LastValue;
			ne.Details = de.Comments;
			ne.Hex = config.DisplayValuesInHex;
			if (ne.ShowDialog() == DialogResult.OK) {
				foreach (ListViewItem lviItem in lvView.SelectedItems) {
					ViewElement ve = (ViewElement)lviItem.Tag;
					de = config.GetDataElement(ve);
					RegMap rm = config.GetRegMap(ve);

					Packet pkt;
					pkt = readRegMapFromUSB(rm, getViewFrameId(ve), ve.Port);
					// UserNumber is cast to ushort, so values above 65535 are truncated; no
					// MaxValue check is made here.
					de.SetValue(ref pkt, (ushort)ne.UserNumber);

					writeRegMapToUSB(rm, getViewFrameId(ve), ve.Port);
					updateViewItem(lviItem);
				}
			}
		}

		private void readSelectedViewElements(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in lvView.SelectedItems) {
				ViewElement ve = (ViewElement)lvi.Tag;
				RegMap rm = config.GetRegMap(ve);
				DataElement de = config.GetDataElement(ve);

				// The packet is built from the register map's layout with Write cleared, so the
				// exchange below is a read request.
				Packet pkt = new Packet();
				rm.UpdatePacketFromRegMap(ref pkt);
				pkt.FrameID = (byte)getViewFrameId(ve);
				pkt.PortID = (byte)ve.Port;
				pkt.Write = false;

				// The same length variable is passed by reference to the send and the receive, so
				// after the send it holds whatever the first transfer left in it.
				long length = 512;
				if (usb != null) {
					// The send on endpoint 8 and the receive on endpoint 9 are done under one lock
					// so that another USB user cannot slip a transfer in between a request and its
					// reply.
					lock (usb.Lock) {
						if (!usb.EndPointXferData((byte)USBPipeType.EndPoint8, ref pkt.Raw, ref length)) {
							TraceQueue.Trace("Tx Failed", TracingLevel.Warning, this);
							// A failed transfer ends the whole loop, so the remaining selected
							// rows are not read.
							return;
						}

						if (!usb.EndPointXferData((byte)USBPipeType.EndPoint9, ref pkt.Raw, ref length)) {
							TraceQueue.Trace("Rx Failed", TracingLevel.Warning, this);
							return;
						}
					}
				}
				// Without a USB connection the packet still holds only the register map's own
				// contents, and the element value is taken from that.
				de.UpdateValue(ref pkt);
			}
		}

		private void menuViewDecimal_Click(object sender, System.EventArgs e)
		{
			config.DisplayValuesInHex = false;
			updateView();
			updateScriptList();
		}

		private void menuViewHex_Click(object sender, System.EventArgs e)
		{
			config.DisplayValuesInHex = true;
			updateView();
			updateScriptList();
		}

		private void invertCheckedProperty(object sender, System.EventArgs e)
		{
		}

		private Script loadScript(string name)
		{
			Script script = new Script();
			try {
				string fileName = Path.Combine(this.scriptPath, name + scriptExtension);
				RegularXmlSerializer.Deserialize(fileName, typeof(Script), script, false);
				script.Name = name;
			}
			catch (Exception ex) {
				// A script file that is missing or unreadable is replaced by an empty script of
				// the same name, which is then written back to disk.
				MessageBox.Show("Exception Loading Script (will be created empty): " + ex.Message);
				script.Name = name;
				saveScript(name);
				updateScriptList();
				updateScriptTree();
			}
			return script;
		}
		private void saveScript(string script)
		{
			try {
				Script s = getScript(script);
				string fileName = Path.Combine(this.scriptPath, script + scriptExtension);
				RegularXmlSerializer.Serialize(fileName, typeof(Script), s);
				s.Touched = false;
			}
			catch (Exception ex) {
				MessageBox.Show("Exception Saving Script: " + ex.Message);
			}
		}
		private Script getScript(string name)
		{
			// The cache is filled lazily: a name that is not cached is loaded from disk if its
			// file exists, otherwise a new empty script is created.
			if (!scripts.ContainsKey(name)) {
				string fileName = Path.Combine(this.scriptPath, name + scriptExtension);
				if (File.Exists(fileName))
					scripts.Add(name, loadScript(name));
				else
					addScript(name);
			}
			return (Script)scripts[name];
		}

		private void addScript(string name)
		{
			if (scripts.ContainsKey(name))
				scripts.Remove(name);
			scripts.Add(name, new Script(name));
			// addScript has just inserted the name, so getScript returns the cached instance here
			// without reaching the disk.
			Script script = getScript(name);
			script.Touched = true;
		}

		private int getScriptFrame(ModuleType type)
		{
			switch (type) {
				// Common falls through to the status bar frame, the same as Source, Destination
				// and Admin.
				case ModuleType.Common:

				case ModuleType.Source:
				case ModuleType.Destination:
				case ModuleType.Admin:
					return this.FrameId;

				case ModuleType.Arcnet:
					return 0;

				case ModuleType.Output:
					return this.OutputSlotId;

				case ModuleType.Input:
					return this.InputSlotId;
			}
			return 0;
		}

		private int getScriptPort(ModuleType type)
		{
			switch (type) {
				case ModuleType.Common:
				case ModuleType.Arcnet:
					return 0;

				case ModuleType.Source:
				case ModuleType.Input:
					return this.InputPortId;

				case ModuleType.Destination:
				case ModuleType.Admin:
				case ModuleType.Output:
					return this.OutputPortId;
			}
			return 0;
		}

		private void removeScript(string name)
		{
			if (scripts.ContainsKey(name))
				scripts.Remove(name);
		}

		private void updateScriptList()
		{
			listScript.Items.Clear();
			// getScript always creates a script for an unknown name, so the null check never
			// triggers unless the cache held a null.
			Script script = getScript(curScript);
			if (script == null)
				return;

			foreach (ScriptElement se in script.ScriptElements) {
				addScriptItem(se);
			}
			if (listScript.Items.Count > 0) {
				listScript.Items[0].Selected = true;
			}
		}

		private void addScriptItem(ScriptElement se)
		{
			ScriptLineEntry entry = null;
			if (se.ElementType == ScriptElementType.Register) {
				RegMap rm = config.GetRegMap(se.Type, se.RegMapID);
				DataElement de = config.GetDataElement(se);
				bool success = (rm != null && de != null);
				entry = new ScriptLineEntry() {
					Type = se.Type.ToString(),
					RegMap = rm == null ? "<Unknown>" : rm.Name,
					Name = de == null ? "<Invalid>" : de.Name,
					Value = de == null ? "<Invalid>" : de.ValueString(se.Value, !config.DisplayValuesInHex),
					Background = success ? Color.Wheat : Color.Red
				};
				// A single unresolved register line turns the whole form's text red, and nothing
				// here sets it back.
				if (!success) {
					this.ForeColor = Color.Red;
				}

			}
			else if (se.ElementType == ScriptElementType.Inline) {
                entry = new ScriptLineEntry() {
                    Type="Inline",
                    Name = se.FileName,
                    Background = Color.Yellow
                };
			}
			else if (se.ElementType == ScriptElementType.Wait) {
                entry = new ScriptLineEntry() {
                    Type = "Delay",
                    Name = "Milliseconds ",
                    Value = se.Value,
                    Background = Color.Orange,
                    Foreground = Color.Black
                };
			}
			else if (se.ElementType == ScriptElementType.InputPort || se.ElementType == ScriptElementType.OutputPort) {
                entry = new ScriptLineEntry() {
                    Type = se.Type.ToString(),
                    Name = "PortAssign ",
                    Port = (int)se.Value,
                    Value = se.Value
                };
			}
			else if (se.ElementType == ScriptElementType.InputFrame || se.ElementType == ScriptElementType.OutputFrame) {
                entry = new ScriptLineEntry() {
                    Type = se.ElementType.ToString(),
                    Name = "FrameAssign ",
                    Frame = (int)se.Value,
                    Value = se.Value
                };
			}
			else if (se.ElementType == ScriptElementType.BreakPoint) {
                entry = new ScriptLineEntry() {
                    Type = "Break",
                    Name = "BreakPoint",
                    Background = Color.Red,
                    Foreground = Color.White
                };
			}

			if (entry != null) {
				entry.Tag = se;
				ListViewItem lvi = entry.ToListViewItem();
				listScript.Items.Add(lvi);
			}
		}

		private void SelectScriptItem(ScriptElement se)
		{
			foreach (ListViewItem lvi in listScript.Items) {
				if (lvi.Tag == se) {
					lvi.Selected = true;
					lvi.EnsureVisible();
				}
				else {
					lvi.Selected = false;
				}
			}
		}

		/// <summary>
		/// The script is rebuilt from clones of the list items in their display order, so a
		/// reordered list becomes the new script order and the script does not share element
		/// objects with the list.
		/// </summary>
		private void updateScriptFromScriptList()
		{
			Script script = getScript(curScript);
			script.Touched = true;
			script.ScriptElements.Clear();
			foreach (ListViewItem lvi in listScript.Items) {
				script.ScriptElements.Add(((ScriptElement)lvi.Tag).Clone());
			}
		}

	}
}
