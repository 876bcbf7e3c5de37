/*
 * Hosts a ribbon window for USB diagnostics that edits a shared store of profiles, module types,
 * register maps, elements and views, and runs loopback tests. Every command is a static routed
 * command. Its handlers read and write the global DataManager through Data and use the static USB
 * interface, so all open windows act on the same data. The constructor binds the commands to the
 * window. The Loaded handler then mirrors Data.Views into docked tool-window tabs and keeps them
 * in sync until Closed. Port-selector changes re-run RefreshViewPorts, which copies the selected
 * slot and port into view items that follow selection, and loopback runs on a BackgroundWorker fed
 * with a state object built on the UI thread.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Docking;

using WpfControls.Diagnostics.LLDiag.Controls;
using WpfControls.Diagnostics.LLDiag.Dialogs;
using WpfControls.Properties;
using WpfControls.Forms;

using Vista.Collections;
using Vista.HAL;
using Vista.IO.USB;

using Microsoft.Win32;

namespace WpfControls.Diagnostics.LLDiag
{
	public partial class LLDiagForm : RibbonWindow
	{
		/// <summary>
		/// Snapshot of the loopback settings, read on the UI thread in ExecuteLoopbackCommand and
		/// handed to the worker as its argument, so DoWork never touches controls.
		/// </summary>
		public class LoopbackWorkerState
		{
			public int SlotID;
			public int PortID;
			public int Iterations;
			public LoopbackMode Mode;
		}

		#region Commands

		/// <summary>
		/// Each command has a display text, a name and LLDiagForm as owner. The handlers are
		/// attached in AddLLDiagCommands, and the commands are exposed through the read-only static
		/// properties below.
		/// </summary>
		private static RoutedUICommand addNewRegMapCommand = new RoutedUICommand("Add New Packet Definition", "AddNewRegMap", typeof(LLDiagForm));
		private static RoutedUICommand addExistingRegMapCommand = new RoutedUICommand("Add Existing Packet Definition", "AddExistingRegMap", typeof(LLDiagForm));
		private static RoutedUICommand removeRegMapCommand = new RoutedUICommand("Remove Packet Definition", "RemoveRegMap", typeof(LLDiagForm));
		private static RoutedUICommand editRegMapCommand = new RoutedUICommand("Edit RegMap", "EditRegMap", typeof(LLDiagForm));

		private static RoutedUICommand addModuleCommand = new RoutedUICommand("Add Module", "AddModule", typeof(LLDiagForm));
		private static RoutedUICommand removeModuleCommand = new RoutedUICommand("Remove Module", "RemoveModule", typeof(LLDiagForm));
		private static RoutedUICommand editModuleCommand = new RoutedUICommand("Edit Module", "EditModule", typeof(LLDiagForm));

		private static RoutedUICommand addProfileCommand = new RoutedUICommand("Add Profile", "AddProfile", typeof(LLDiagForm));
		private static RoutedUICommand removeProfileCommand = new RoutedUICommand("Remove Profile", "RemoveProfile", typeof(LLDiagForm));
		private static RoutedUICommand editProfileCommand = new RoutedUICommand("Rename Profile", "RenameProfile", typeof(LLDiagForm));
		
		private static RoutedUICommand addElementCommand = new RoutedUICommand("Add Element", "AddElement", typeof(LLDiagForm));
		private static RoutedUICommand removeElementCommand = new RoutedUICommand("Remove Element", "RemoveElement", typeof(LLDiagForm));
		private static RoutedUICommand editElementCommand = new RoutedUICommand("Edit Element", "EditElement", typeof(LLDiagForm));
		
		private static RoutedUICommand addViewCommand = new RoutedUICommand("Create View", "AddView", typeof(LLDiagForm));
		private static RoutedUICommand removeViewCommand = new RoutedUICommand("Remove View", "RemoveView", typeof(LLDiagForm));
		private static RoutedUICommand refreshViewCommand = new RoutedUICommand("Refresh View", "RefreshView", typeof(LLDiagForm));
		private static RoutedUICommand removeViewItemCommand = new RoutedUICommand("Remove Item", "RemoveViewItem", typeof(LLDiagForm));
		private static RoutedUICommand clearViewCommand = new RoutedUICommand("Clear View", "ClearView", typeof(LLDiagForm));
		private static RoutedUICommand refreshViewPortsCommand = new RoutedUICommand("Refresh View Ports", "RefreshViewPorts", typeof(LLDiagForm));
		
		private static RoutedUICommand importProfileCommand = new RoutedUICommand("Import Profile", "ImportProfile", typeof(LLDiagForm));
		
		private static RoutedUICommand inputLoopbackCommand = new RoutedUICommand("Run Input Loopback", "InputLoopback", typeof(LLDiagForm));
		private static RoutedUICommand outputLoopbackCommand = new RoutedUICommand("Run Output Loopback", "OutputLoopback", typeof(LLDiagForm));

		/// <summary>
		/// Binds every command to its Execute and CanExecute handlers in two places: on this window
		/// instance and as a class binding for the window's runtime type. Both loopback commands
		/// share one pair of handlers and are told apart by e.Command. This is called from the
		/// constructor, so each new window registers the class bindings again.
		/// </summary>
		protected static void AddLLDiagCommands(Window window) {
			List<CommandBinding> commandBindings = new List<CommandBinding>()
			{
				new CommandBinding(addProfileCommand, ExecuteAddProfileCommand, AlwaysCanExecuteCommand),
				new CommandBinding(removeProfileCommand, ExecuteRemoveProfileCommand, CanExecuteRemoveProfileCommand),
				new CommandBinding(editProfileCommand, ExecuteEditProfileCommand, CanExecuteEditProfileCommand),

				new CommandBinding(addModuleCommand, ExecuteAddModuleCommand, CanExecuteAddModuleCommand),
				new CommandBinding(removeModuleCommand, ExecuteRemoveModuleCommand, CanExecuteRemoveModuleCommand),
				new CommandBinding(editModuleCommand, ExecuteEditModuleCommand, CanExecuteEditModuleCommand),

				new CommandBinding(addNewRegMapCommand, ExecuteAddNewRegMapCommand, CanExecuteAddNewRegMapCommand),
				new CommandBinding(addExistingRegMapCommand, ExecuteAddExistingRegMapCommand, CanExecuteAddExistingRegMapCommand),
				new CommandBinding(removeRegMapCommand, ExecuteRemoveRegMapCommand, CanExecuteRemoveRegMapCommand),
				new CommandBinding(editRegMapCommand, ExecuteEditRegMapCommand, CanExecuteEditRegMapCommand),

				new CommandBinding(addElementCommand, ExecuteAddElementCommand, CanExecuteAddElementCommand),
				new CommandBinding(removeElementCommand, ExecuteRemoveElementCommand, CanExecuteRemoveElementCommand),
				new CommandBinding(editElementCommand, ExecuteEditElementCommand, CanExecuteEditElementCommand),

				new CommandBinding(importProfileCommand, ExecuteImportProfileCommand, CanExecuteImportProfileCommand),

				new CommandBinding(addViewCommand, ExecuteAddViewCommand, CanExecuteAddViewCommand),
				new CommandBinding(removeViewCommand, ExecuteRemoveViewCommand, CanExecuteRemoveViewCommand),
				new CommandBinding(refreshViewCommand, ExecuteRefreshViewCommand, CanExecuteRefreshViewCommand),
				new CommandBinding(removeViewItemCommand, ExecuteRemoveViewItemCommand, CanExecuteRemoveViewItemCommand),
				new CommandBinding(clearViewCommand, ExecuteClearViewCommand, CanExecuteClearViewCommand),
				new CommandBinding(refreshViewPortsCommand, ExecuteRefreshViewPortsCommand, CanExecuteRefreshViewPortsCommand),

				new CommandBinding(inputLoopbackCommand, ExecuteLoopbackCommand, CanExecuteLoopbackCommand),
				new CommandBinding(outputLoopbackCommand, ExecuteLoopbackCommand, CanExecuteLoopbackCommand)
			};

			Type windowType = window.GetType();
			foreach (CommandBinding binding in commandBindings)
			{
				window.CommandBindings.Add(binding);
				CommandManager.RegisterClassCommandBinding(windowType, binding);
			}
		}

		/// <summary>
		/// Used only by the add-profile binding, since adding a profile needs no selection.
		/// </summary>
		private static void AlwaysCanExecuteCommand(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = true; e.Handled = true; }

		#region RegMap Commands

		public static RoutedUICommand AddNewRegMap { get { return addNewRegMapCommand; } }
		public static RoutedUICommand AddExistingRegMap { get { return addExistingRegMapCommand; } }
		public static RoutedUICommand RemoveRegMap { get { return removeRegMapCommand; } }
		public static RoutedUICommand EditRegMap { get { return editRegMapCommand; } }

		/// <summary>
		/// Like every CanExecute handler here, it marks the event handled so routing stops at the
		/// first binding that answers. Adding a map needs a selected module to link it to.
		/// </summary>
		static void CanExecuteAddNewRegMapCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedModule != null;
			e.Handled = true;
		}

		private static void ExecuteAddNewRegMapCommand(object sender, ExecutedRoutedEventArgs e) {

			if (Data.SelectedModule != null) {
				// The map is built before the dialog so the form can edit it, but it reaches Data
				// only if the dialog returns true; a cancel discards it.
				RegMap regMap = new RegMap()
				{
					ID = Guid.NewGuid(),
					Name = "New RegMap"
				};

				RegMapForm form = new RegMapForm()
				{
					RegMap = regMap,
				};

				if (form.ShowDialog() != true) {
					return;
				}

				// Ties the new map to the selected module by ID through ValidModulesForRegMaps.
				// The map and the link are added together.
				var validModule = new ValidModulesForRegMap()
				{
					ID = Guid.NewGuid(),
					RegMap = regMap.ID,
					ModuleType = Data.SelectedModule.ID
				};

				Data.RegMaps.Add(regMap);
				Data.ValidModulesForRegMaps.Add(validModule);
			}
		}

		static void CanExecuteAddExistingRegMapCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedModule != null;
			e.Handled = true;
		}

		private static void ExecuteAddExistingRegMapCommand(object sender, ExecutedRoutedEventArgs e) {
			System.Windows.MessageBox.Show("Not Implemented");
		}

		static void CanExecuteRemoveRegMapCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedRegMap != null;
			e.Handled = true;
		}

		private static void ExecuteRemoveRegMapCommand(object sender, ExecutedRoutedEventArgs e) {
			if (Data.SelectedRegMap != null) {
				Data.RegMaps.Remove(Data.SelectedRegMap);
			}
		}

		static void CanExecuteEditRegMapCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedRegMap != null;
			e.Handled = true;
		}

		private static void ExecuteEditRegMapCommand(object sender, ExecutedRoutedEventArgs e) {
			if (Data.SelectedRegMap != null) {
				// The selected map object is handed to the form, and the dialog result is not
				// checked.
				RegMapForm form = new RegMapForm()
				{
					RegMap = Data.SelectedRegMap,
				};

				form.ShowDialog();
			}
		}

		#endregion

		#region Module manipulation

		public static RoutedUICommand AddModule { get { return addModuleCommand; } }
		public static RoutedUICommand RemoveModule { get { return removeModuleCommand; } }
		public static RoutedUICommand EditModule { get { return editModuleCommand; } }

		static void CanExecuteAddModuleCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedProfile != null;
			e.Handled = true;
		}

		static void ExecuteAddModuleCommand(object sender, ExecutedRoutedEventArgs e) {
			Profile profile = Data.SelectedProfile;
			if (profile != null) {
				// The new module is tied to the selected profile by ID and added only when the
				// dialog returns true.
				var module = new ModuleType()
				{
					ID = Guid.NewGuid(),
					Profile = profile.ID
				};

				var form = new ModuleTypeForm()
				{
					ModuleType = module
				};

				bool? result = form.ShowDialog();

				if (result == true) {
					Data.ModuleTypes.Add(module);
				}
			}
		}
		static void CanExecuteRemoveModuleCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedModule != null;
			e.Handled = true;
		}

		static void ExecuteRemoveModuleCommand(object sender, ExecutedRoutedEventArgs e) {
			ModuleType module = Data.SelectedModule;

			if (module != null) {
				Data.ModuleTypes.Remove(module);
			}
		}
		static void CanExecuteEditModuleCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedModule != null;
			e.Handled = true;
		}

		static void ExecuteEditModuleCommand(object sender, ExecutedRoutedEventArgs e) {
			ModuleType selectedModule = Data.SelectedModule;

			if (selectedModule != null) {
				var form = new ModuleTypeForm()
				{
					ModuleType = selectedModule
				};

				form.ShowDialog();
			}
		}
		#endregion

		#region Profiles

		public static RoutedUICommand AddProfile { get { return addProfileCommand; } }
		public static RoutedUICommand RemoveProfile { get { return removeProfileCommand; } }
		public static RoutedUICommand EditProfile { get { return editProfileCommand; } }

		static void ExecuteAddProfileCommand(object sender, ExecutedRoutedEventArgs e) {
			// Only a null result skips adding, so any other answer, empty text included, becomes a
			// profile name.
			string name = TextPromptDialog.ShowDialog("Profile Name", "New Profile");

			if (name != null) {
				Data.Profiles.Add(new Profile()
				{
					Name = name,
					ID = Guid.NewGuid()
				});
			}
		}

		static void CanExecuteRemoveProfileCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedProfile != null;
			e.Handled = true;
		}

		static void ExecuteRemoveProfileCommand(object sender, ExecutedRoutedEventArgs e) {
			Profile profile = Data.SelectedProfile;

			if (profile != null) {
				Data.Profiles.Remove(profile);
			}
		}

		static void CanExecuteEditProfileCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedProfile != null;
			e.Handled = true;
		}

		static void ExecuteEditProfileCommand(object sender, ExecutedRoutedEventArgs e) {
			Profile selectedProfile = Data.SelectedProfile;

			if (selectedProfile != null) {
				string name = TextPromptDialog.ShowDialog("New Profile Name", selectedProfile.Name);

				// A null or empty answer keeps the old name.
				if (!string.IsNullOrEmpty(name)) {
					selectedProfile.Name = name;
				}
			}
		}
		#endregion
		
		#region Element manipulation

		public static RoutedUICommand AddElement { get { return addElementCommand; } }
		public static RoutedUICommand RemoveElement { get { return removeElementCommand; } }
		public static RoutedUICommand EditElement { get { return editElementCommand; } }

		static void CanExecuteAddElementCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedRegMap != null;
			e.Handled = true;
		}

		static void ExecuteAddElementCommand(object sender, ExecutedRoutedEventArgs e) {
			RegMap regMap = Data.SelectedRegMap;

			if (regMap != null) {
				var form = new ElementForm();
				// The selected map is captured before the dialog opens. Each time the form raises
				// ElementSaved, its CurrentElement is tagged with that map's ID and added, so a
				// later selection change does not redirect it.
				form.ElementSaved += (object formSender, EventArgs args) =>
                {
                    Element element = form.CurrentElement;
                    element.RegMap = regMap.ID;
                    Data.Elements.Add(element);
                };
				form.ShowDialog();
			}
		}

		static void CanExecuteRemoveElementCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedElement != null;
			e.Handled = true;
		}

		static void ExecuteRemoveElementCommand(object sender, ExecutedRoutedEventArgs e) {
			Element element = Data.SelectedElement;

			if (element != null) {
				Data.Elements.Remove(element);
			}
		}

		static void CanExecuteEditElementCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedElement != null;
			e.Handled = true;
		}

		static void ExecuteEditElementCommand(object sender, ExecutedRoutedEventArgs e) {
			Element element = Data.SelectedElement;

			if (element != null) {
				var form = new ElementForm()
				{
					CurrentElement = element
				};

				form.ShowDialog();
			}
		}

		#endregion

		#region Views

		public static RoutedUICommand AddView { get { return addViewCommand; } }
		public static RoutedUICommand RemoveView { get { return removeViewCommand; } }
		public static RoutedUICommand RefreshView { get { return refreshViewCommand; } }
		public static RoutedUICommand RemoveViewItem { get { return removeViewItemCommand; } }
		public static RoutedUICommand ClearView { get { return clearViewCommand; } }
		public static RoutedUICommand RefreshViewPorts { get { return refreshViewPortsCommand; } }

		static void CanExecuteAddViewCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = true;
			e.Handled = true;
		}

		static void ExecuteAddViewCommand(object sender, ExecutedRoutedEventArgs e) {
			string name = TextPromptDialog.ShowDialog("New View Name", "New View");

			if (!string.IsNullOrEmpty(name)) {
				// Views go into the same global collection that Data returns.
				// Views_CollectionChanged then builds a tab for the new view.
				DataManager.Global.Views.Add(new View()
				{
					ID = Guid.NewGuid(),
					Name = name
				});
			}
		}

		static void CanExecuteRemoveViewCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedView != null;
			e.Handled = true;
		}

		static void ExecuteRemoveViewCommand(object sender, ExecutedRoutedEventArgs e) {
			View selectedView = Data.SelectedView;

			if (selectedView != null) {
				// Removing the view raises CollectionChanged, and syncViewTabs drops its tab.
				Data.Views.Remove(selectedView);
			}
		}

		static void CanExecuteRefreshViewCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedView != null;
			e.Handled = true;
		}

		static void ExecuteRefreshViewCommand(object sender, ExecutedRoutedEventArgs e) {
			//refresh the selected port:	
			View selectedView = Data.SelectedView;

			// Nothing is done without a selected view or before a window has set the static USB
			// interface.
			if (selectedView == null || USB == null) {
				return;
			}

			// Ports are refreshed first, targeted at the window that raised this command, so
			// selection-following items carry the current slot and port before UpdateView reads
			// them.
			RefreshViewPorts.Execute(e.Parameter, sender as LLDiagForm);

			//Do the actual updating
			USBManager.UpdateView(selectedView, USB);
		}

		static void CanExecuteRemoveViewItemCommand(object sender, CanExecuteRoutedEventArgs e) {
			// Enabled only when the command was raised from a ListViewItem whose Content is a
			// ViewItem. The item removed is that row's, not a selection held in Data.
			LLDiagForm window = sender as LLDiagForm;
			ViewItem item = null;

			e.CanExecute = false;

			if (window != null) {
				var listViewItem = e.OriginalSource as ListViewItem;

				if (listViewItem != null) {
					item = listViewItem.Content as ViewItem;
					e.CanExecute = item != null;
				}
			}

			e.Handled = true;
		}

		static void ExecuteRemoveViewItemCommand(object sender, ExecutedRoutedEventArgs e) {
			LLDiagForm window = sender as LLDiagForm;

			if (window != null) {
				var listViewItem = e.OriginalSource as ListViewItem;

				if (listViewItem != null) {
					ViewItem item = listViewItem.Content as ViewItem;

					if (item != null) {
						Data.ViewItems.Remove(item);
					}
				}
			}
		}

		static void CanExecuteClearViewCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = Data.SelectedView != null;
			e.Handled = true;
		}

		static void ExecuteClearViewCommand(object sender, ExecutedRoutedEventArgs e) {
			View view = Data.SelectedView;

			if (view != null) {
				// The matching items are copied to an array first, because removing from
				// Data.ViewItems while the query still enumerates it would invalidate the
				// enumeration.
				ViewItem[] itemArray = (from vi in Data.ViewItems where vi.ParentView == view.ID select vi).ToArray();

				foreach (ViewItem item in itemArray) {
					Data.ViewItems.Remove(item);
				}
			}
		}

		static void CanExecuteRefreshViewPortsCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = true;
			e.Handled = true;
		}
		static void ExecuteRefreshViewPortsCommand(object sender, ExecutedRoutedEventArgs e) {

			// The window supplies the port selector, so the command does nothing unless the sender
			// is an LLDiagForm. This is why portSelector_SlotOrPortChanged and
			// ExecuteRefreshViewCommand both target the window.
			LLDiagForm form = sender as LLDiagForm;

			if (form == null) {
				return;
			}

			// The inner joins keep only view items whose parent view and module type both exist,
			// and the where clause keeps only items of views with FollowsSelection. The query is
			// deferred and runs in the loop below.
			var selectionFollowers = (from viewItem in Data.ViewItems
								join view in Data.Views on viewItem.ParentView equals view.ID
								join module in Data.ModuleTypes on viewItem.ModuleType equals module.ID
								where view.FollowsSelection == true
								select new
								{
									FollowsInput = module.FollowsInputSelection,
									ViewItem = viewItem
								});

			int selectedInputSlot = form.portSelector.SelectedInputSlot;
			int selectedInputPort = form.portSelector.SelectedInputPort;
			int selectedOutputSlot = form.portSelector.SelectedOutputSlot;
			int selectedOutputPort = form.portSelector.SelectedOutputPort;

			foreach (var selectionFollower in selectionFollowers) {
				// Modules that follow the input selection take the input slot and port, and all
				// others take the output pair. Example: with input slot 2, port 5 and output slot
				// 4, port 1, an item of an input-following module gets 2 and 5, and any other item
				// gets 4 and 1.
				int slotID = selectionFollower.FollowsInput ? selectedInputSlot : selectedOutputSlot;
				int portID = selectionFollower.FollowsInput ? selectedInputPort : selectedOutputPort;

				// The int values are narrowed to short with an unchecked cast.
				selectionFollower.ViewItem.SlotID = (short)slotID;
				selectionFollower.ViewItem.PortID = (short)portID;
			}
		}
		#endregion
		
		#region Import Profile

		public static RoutedUICommand ImportProfile { get { return importProfileCommand; } }

		static void CanExecuteImportProfileCommand(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = true;
			e.Handled = true;
		}

		/// <summary>
		/// The profile is added before the file is parsed. A missing element or a bad number throws
		/// partway through; everything imported so far is then taken out of Data again. The
		/// expected layout is a root LLDiagConfig whose children are modules. Each module's
		/// children are register maps, each with a Value element.
		/// </summary>
		static void ExecuteImportProfileCommand(object sender, ExecutedRoutedEventArgs e) {
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
			openFileDialog.FileName = "LLDiagConfig.xml";

			bool? result = openFileDialog.ShowDialog();

			if (result != true) {
				return;
			}

			// Cancel or an empty name ends the import before anything is added.
			string newProfileName = TextPromptDialog.ShowDialog("Profile Name", "New Profile");

			if (string.IsNullOrEmpty(newProfileName)) {
				return;
			}

			Profile importedProfile = new Profile()
			{
				ID = Guid.NewGuid(),
				Name = newProfileName
			};

			Data.Profiles.Add(importedProfile);

			// Holds the packet types created during this import. They are reused by name, and they
			// tell the rollback which ones to remove if the import fails.
			List<PacketType> knownPacketTypes = new List<PacketType>();

			try {
			XDocument doc = XDocument.Load(openFileDialog.FileName);

			// A file whose root is not LLDiagConfig gives null here. The loop then throws, which
			// rolls back the profile already added.
			XElement root = doc.Element(XName.Get("LLDiagConfig"));

			foreach (var module in root.Elements()) {

				IEnumerable<XElement> registerMaps = module.Elements();

				// Modules without child maps are skipped and create no ModuleType.
				if (registerMaps == null || registerMaps.Count() == 0) {
					continue;
				}

				// The module name is the element name with every "RegMaps" removed; for example,
				// InputRegMaps becomes Input.
				string moduleName = module.Name.LocalName.Replace("RegMaps", string.Empty);

				ModuleType moduleType = new ModuleType()
				{
					ID = Guid.NewGuid(),
					Name = moduleName,
					Profile = importedProfile.ID
				};

				Data.ModuleTypes.Add(moduleType);

				foreach (XElement regMap in registerMaps) {
					XElement regMapValue = regMap.Element(XName.Get("Value"));

					// Register maps without a Value child are skipped silently. Any other missing
					// child element below throws and triggers the rollback.
					if (regMapValue != null) {
						string packetTypeName = regMapValue.Element(XName.Get("PktType")).Value;

						// Packet types are shared across maps by name within this import only.
						// They are not matched against types already in Data.PacketTypes.
						PacketType packetType = knownPacketTypes.FirstOrDefault(pkt => pkt.Name == packetTypeName);

						if (packetType == null) {
							// Enum.Parse requires the name to be a Vista.HAL.PacketType member and
							// throws otherwise. The enum value is cast to int and then truncated
							// to short.
							packetType = new PacketType()
							{
								ID = System.Guid.NewGuid(),
								Name = packetTypeName,
								Value = (short)(int)System.Enum.Parse(typeof(Vista.HAL.PacketType), packetTypeName)
							};

							knownPacketTypes.Add(packetType);
							Data.PacketTypes.Add(packetType);
						}

						// Val1, Val2 and Val3 map to Value1, Key0 and Key1. short.Parse throws on
						// text that is not a number in the short range.
						RegMap newRegMap = new RegMap()
						{
							ID = Guid.NewGuid(),
							Description = regMapValue.Element(XName.Get("Comments")).Value,
							Name = regMapValue.Element(XName.Get("Name")).Value,
							Value1 = short.Parse(regMapValue.Element(XName.Get("Val1")).Value),
							Key0 = short.Parse(regMapValue.Element(XName.Get("Val2")).Value),
							Key1 = short.Parse(regMapValue.Element(XName.Get("Val3")).Value),
							PacketType = packetType.ID
						};

						Data.RegMaps.Add(newRegMap);

						Data.ValidModulesForRegMaps.Add(new ValidModulesForRegMap()
						{
							ID = System.Guid.NewGuid(),
							ModuleType = moduleType.ID,
							RegMap = newRegMap.ID
						});

						XElement dataElements = regMapValue.Element(XName.Get("DataElements"));

						// A map's Value must hold DataElements. Each child of it must in turn have
						// a Value with Name, StartBit, Size, Offset and Comments.
						foreach (XElement elem in dataElements.Elements()) {
							XElement elemValue = elem.Element(XName.Get("Value"));

							Element newElement = new Element()
							{
								ID = Guid.NewGuid(),
								Name = elemValue.Element(XName.Get("Name")).Value,
								BitOffset = short.Parse(elemValue.Element(XName.Get("StartBit")).Value),
								BitCount = short.Parse(elemValue.Element(XName.Get("Size")).Value),
								WordOffset = short.Parse(elemValue.Element(XName.Get("Offset")).Value),
								Description = elemValue.Element(XName.Get("Comments")).Value,
								RegMap = newRegMap.ID
							};

							Data.Elements.Add(newElement);
						}
					}
				}
			}
			} catch (Exception ex) {
				// Rollback walks outward from the profile: its modules, their map links, the
				// linked maps, then those maps' elements. Each set is taken with ToArray before
				// any collection changes. Children are removed before parents: elements, links,
				// maps, modules, this import's packet types and finally the profile.
				var modules = Data.ModuleTypes.Where(m => m.Profile == importedProfile.ID).ToArray();
				var links = Data.ValidModulesForRegMaps.Where(v => modules.Any(m => m.ID == v.ModuleType)).ToArray();
				var regMaps = Data.RegMaps.Where(r => links.Any(v => v.RegMap == r.ID)).ToArray();
				foreach (var elem in Data.Elements.Where(el => regMaps.Any(r => r.ID == el.RegMap)).ToArray()) {
					Data.Elements.Remove(elem);
				}
				foreach (var link in links) {
					Data.ValidModulesForRegMaps.Remove(link);
				}
				foreach (var map in regMaps) {
					Data.RegMaps.Remove(map);
				}
				foreach (var moduleType in modules) {
					Data.ModuleTypes.Remove(moduleType);
				}
				foreach (var packetType in knownPacketTypes) {
					Data.PacketTypes.Remove(packetType);
				}
				Data.Profiles.Remove(importedProfile);
				System.Windows.MessageBox.Show("The profile could not be imported: " + ex.Message);
			}
		}
		#endregion

		#region USBDirect diagnostics commands

        public static RoutedUICommand InputLoopback { get { return inputLoopbackCommand; } }
        public static RoutedUICommand OutputLoopback { get { return outputLoopbackCommand; } }


		/// <summary>
		/// Raised on the UI thread after DoWork ends. Requerying makes the loopback commands re-run
		/// CanExecuteLoopbackCommand, which checks IsBusy.
		/// </summary>
		private void loopbackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Runs on a worker thread and uses only the state object and the static USB reference. The
		/// interface is passed through an as-cast to IUSBLoopback, and the mode becomes a flag that
		/// is true only for LoopbackMode.Only_8051.
		/// </summary>
		private void loopbackWorker_DoWork(object sender, DoWorkEventArgs e) {
			LoopbackWorkerState state = e.Argument as LoopbackWorkerState;

			if (state != null) {
				USBManager.Loopback(USB as Vista.HAL.IUSBLoopback, state.SlotID, state.PortID, state.Iterations, state.Mode == LoopbackMode.Only_8051);
			}
		}

		static void CanExecuteLoopbackCommand(object sender, CanExecuteRoutedEventArgs e) {
			LLDiagForm window = sender as LLDiagForm;
			// Disabled while this window's worker is busy, so a second run cannot start on it.
			e.CanExecute = window != null && !window.loopbackWorker.IsBusy;
			e.Handled = true;
		}

		static void ExecuteLoopbackCommand(object sender, ExecutedRoutedEventArgs e) {
			LLDiagForm window = sender as LLDiagForm;

			// IsBusy is checked again because RunWorkerAsync throws if the worker is already
			// running.
			if (window == null || window.loopbackWorker.IsBusy) {
				return;
			}

			int iterations;

			//Determine the number of loopback iterations from the command parameter
			if (e.Parameter == null || !int.TryParse(e.Parameter.ToString(), out iterations)) {
				// The parameter's ToString must parse as an int, or the command does nothing. For
				// example, a parameter of "100" runs 100 iterations.
				return;
			}

			bool isInputLoopback = e.Command == inputLoopbackCommand;

			// The combo box and port selector are read here, on the UI thread. Input loopback uses
			// the input slot and port, and output loopback uses the output pair. SelectedItem must
			// be a LoopbackMode, or the unboxing cast throws.
			window.loopbackWorker.RunWorkerAsync(new LoopbackWorkerState()
			{
				Iterations = iterations,
				Mode = (LoopbackMode)window.cbLoopbackMode.SelectedItem,
				SlotID = isInputLoopback ? window.portSelector.SelectedInputSlot : window.portSelector.SelectedOutputSlot,
				PortID = isInputLoopback ? window.portSelector.SelectedInputPort : window.portSelector.SelectedOutputPort,
			});
		}
		
		#endregion
		#endregion

		/// <summary>
		/// Static, so the last window constructed sets it for every window and every static
		/// handler.
		/// </summary>
		protected static IUSBInterface USB { get; private set; }
		/// <summary>
		/// Every handler reads and writes the single global DataManager through this property.
		/// </summary>
		protected static DataManager Data {
			get { return DataManager.Global; }
		}

		/// <summary>
		/// Runs loopback tests off the UI thread, one run per window at a time.
		/// </summary>
		private BackgroundWorker loopbackWorker;
		/// <summary>
		/// Set on mouse down in a list and cleared on mouse up or after a drag, so PreviewMouseMove
		/// starts a drag only while a press is in progress.
		/// </summary>
		private bool listViewDragStarted;

		public LLDiagForm(IUSBInterface usb) {
			// A null interface is rejected before any state is set, so the static USB keeps its
			// previous value.
			if (usb == null) {
				throw new NullReferenceException("USBInterface cannot be null.");
			}

			loopbackWorker = new BackgroundWorker();
			loopbackWorker.DoWork += loopbackWorker_DoWork;
			loopbackWorker.RunWorkerCompleted += loopbackWorker_RunWorkerCompleted;

			AddLLDiagCommands(this);

			InitializeComponent();

			USB = usb;

			// The version text comes from USBDIVersion only when the interface is a USBInterface.
			// Other implementations show <Unknown> after their runtime type name.
			string usbdVersion = USB is USBInterface ? ((USBInterface)USB).USBDIVersion.ToString() : "<Unknown>";

			ApplicationName = string.Format("USB Diagnostics: {0} Version {1}", usb.GetType().Name, usbdVersion);
		}

		private void RibbonWindow_Loaded(object sender, RoutedEventArgs e) {
			// Subscribes to the global view collection, then runs the sync once with null
			// arguments to build tabs for views that already exist.
			Data.Views.CollectionChanged += Views_CollectionChanged;
			Views_CollectionChanged(this, null);
		}

		private void viewContainer_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			// Moves the current item of the default collection view over Data.Views to the View
			// behind the selected tab, so anything bound to the current view follows the tab.
			if (viewContainer.SelectedWindow != null) {
				//Move the current item in the collection view
				var collectionView = CollectionViewSource.GetDefaultView(Data.Views);

				if (collectionView != null) {
					collectionView.MoveCurrentTo((viewContainer.SelectedWindow as FrameworkElement).DataContext as View);
				}
			}
		}
		
		private void RibbonWindow_Closed(object sender, EventArgs e) {
			// Unsubscribes because the global collection would otherwise keep this closed window
			// reachable through the handler.
			Data.Views.CollectionChanged -= Views_CollectionChanged;
		}

		private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			syncViewTabs();
		}

		/// <summary>
		/// Two passes keep one tab per view, matched by ID. First, each view without a tab gets a
		/// ToolWindow holding a ViewControl, with the View as DataContext for later matching. Then
		/// tabs whose DataContext is not a View, or whose ID is gone from Data.Views, are removed.
		/// The tabs to remove are collected first because Items cannot change while it is being
		/// enumerated.
		/// </summary>
		private void syncViewTabs() {

			//Add new ones
			foreach (View view in Data.Views) {
				bool foundMatch = false;

				foreach (object viewObj in viewContainer.Items) {
					View tabView = (viewObj as FrameworkElement).DataContext as View;

					if (tabView != null && tabView.ID == view.ID) {
						foundMatch = true;
						break;
					}
				}

				if (!foundMatch) {
					var viewControl = new ViewControl()
					{
						View = view
					};

					var viewTab = new ToolWindow(viewContainer.DockSite, null, view.Name, null, viewControl)
					{
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						VerticalContentAlignment = VerticalAlignment.Stretch,
						DataContext = view
					};

					viewContainer.Items.Add(viewTab);
				}
			}

			//Delete old ones
			List<ToolWindow> itemsToRemove = new List<ToolWindow>();

			foreach (ToolWindow viewTab in viewContainer.Items) {
				View tabView = viewTab.DataContext as View;

				if ((tabView == null) || (Data.Views.FirstOrDefault(v => v.ID == tabView.ID) == null)) {
					itemsToRemove.Add(viewTab);
				}
			}

			itemsToRemove.ForEach(item => viewContainer.Items.Remove(item));
		}

		private void ListView_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			
		}

		private void ListView_MouseDown(object sender, MouseButtonEventArgs e) {
			listViewDragStarted = true;
		}

		private void ListView_PreviewMouseMove(object sender, MouseEventArgs e) {
			ListView lv = sender as ListView;

			if (listViewDragStarted && lv != null && lv.SelectedItems.Count > 0) {
				DataObject dragData = new DataObject();

				// Rows dragged from the element list become new ViewItem objects for the module
				// selected in lbModule, each with a fresh ID and the slot and port that module
				// follows. Drags from other lists carry the selected item itself. Nothing is
				// dragged from the element list without a selected module.
				if (lv == lvElements) {
					ModuleType selectedModule = lbModule.SelectedItem as ModuleType;

					if (selectedModule == null) {
						return;
					}

					List<ViewItem> elementsToDrag = new List<ViewItem>();

					foreach (Element elem in lv.SelectedItems) {
						elementsToDrag.Add(new ViewItem()
						{
							ID = Guid.NewGuid(),
							Element = elem.ID,
							ModuleType = selectedModule.ID,
							SlotID = (short)(selectedModule.FollowsInputSelection ? portSelector.SelectedInputSlot : portSelector.SelectedOutputSlot),
							PortID = (short)(selectedModule.FollowsInputSelection ? portSelector.SelectedInputPort : portSelector.SelectedOutputPort)
						});
					}

					dragData.SetData(elementsToDrag);
				}
				else {
					dragData.SetData(lv.SelectedItem);
				}

				// DoDragDrop blocks until the drop ends. Capture is then released and the flag
				// cleared, so the next mouse move does not start another drag.
				DragDrop.DoDragDrop(lv, dragData, DragDropEffects.Copy);
				Mouse.Capture(null);
				listViewDragStarted = false;
			}
		}

		private void ListView_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
			listViewDragStarted = false;
		}

		private void portSelector_SlotOrPortChanged(object sender, EventArgs e) {
			// Targets this window so that ExecuteRefreshViewPortsCommand gets it as sender and can
			// read the new selection.
			RefreshViewPorts.Execute(this, this);
		}
	}
}
