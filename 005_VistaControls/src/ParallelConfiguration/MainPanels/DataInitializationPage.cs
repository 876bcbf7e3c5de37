/*
 * Presents the data-clearing and router choices of a configuration and keeps them in step with a
 * SpyderConfiguration in both directions. PanelLoad calls pushToControls, which reaches
 * performPushToControls; checkbox events and any change to the routers BindingList call
 * setFromControls, which reaches performSetFromControls. The routers list is the single store
 * behind the grid: rows are added, removed or reloaded by changing the list, and its ListChanged
 * event writes the whole list back to the configuration. The clear-data checkboxes map one-to-one
 * onto flags of config.DataTypesToClear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenvoRix;
using FenvoRix.Bindable;
using Vista.Peripherals.Routers;
using System.ComponentModel;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
	public partial class DataInitializationPage : PageBase
	{
		/// <summary>
		/// Makes the first push load routers from the live query instead of from the configuration.
		/// </summary>
		private bool firstLoad = true;
		private BindingList<BindableRouterData> routers;

		public DataInitializationPage()
		{
			InitializeComponent();

			// Editing stays true while the grid is wired, and the finally block resets it even if
			// setup throws.
			Editing = true;
			try
			{
				// Columns are bound by index, so these five lines rely on the designer order Name,
				// Router Type, Connector, Inputs, Outputs.
				routersGrid.AutoGenerateColumns = false;
				routersGrid.Columns[0].DataPropertyName = "Name";
				routersGrid.Columns[1].DataPropertyName = "RouterType";
				routersGrid.Columns[2].DataPropertyName = "ConnectorType";
				routersGrid.Columns[3].DataPropertyName = "Inputs";
				routersGrid.Columns[4].DataPropertyName = "Outputs";

				DataGridViewComboBoxColumn col1 = (DataGridViewComboBoxColumn)routersGrid.Columns[1];
				// Each combo item's Key is the stored value and its Value is the text shown in the
				// cell.
				col1.DataSource = getComboBoxItems(RouterBase.GetRouterList());
				col1.ValueMember = "Key";
				col1.DisplayMember = "Value";

				DataGridViewComboBoxColumn col2 = (DataGridViewComboBoxColumn)routersGrid.Columns[2];
				col2.DataSource = getComboBoxItems(typeof(FenvoRix.InputConnector));
				col2.ValueMember = "Key";
				col2.DisplayMember = "Value";

				routers = new BindingList<BindableRouterData>();
				// Any add, remove or clear on the list writes the full router list back to the
				// configuration.
				routers.ListChanged += new ListChangedEventHandler(routers_ListChanged);
				routersGrid.DataSource = routers;
			}
			finally
			{
				Editing = false;
			}
		}

		private void routers_ListChanged(object sender, ListChangedEventArgs e)
		{
			setFromControls();
		}

		private KeyValuePair<object, string>[] getComboBoxItems(Type enumType)
		{
			// Keys stay as the boxed enum values, so the connector cell binds to InputConnector
			// directly; only the shown text is altered.
			Array values = Enum.GetValues(enumType);
			KeyValuePair<object, string>[] items = new KeyValuePair<object, string>[values.Length];
			int index = 0;
			foreach (object value in values)
			{
				string str = value.ToString().Replace('_', ' ');
				if (str == "HD15")
				{
					str = "Analog";
				}
				items[index++] = new KeyValuePair<object, string>(value, str);
			}
			return items;
		}

		private KeyValuePair<object, string>[] getComboBoxItems(string[] values)
		{
			KeyValuePair<object, string>[] items = new KeyValuePair<object, string>[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				string value = values[i];
				string str = value.Replace('_', ' ');
				items[i] = new KeyValuePair<object, string>(value, str);
			}
			return items;
		}

		public override string PanelName
		{
			get { return "Data Initialization"; }
		}

		public override void PanelLoad()
		{
			Configuration.GUIDisplayMode = DisplayMode.Partitions;

			pushToControls();
		}

		#region Event Handlers
		////////////////////////////////////////////////////////////////

		private void btnSelectAll_Click(object sender, EventArgs e)
		{
			setAllCheckboxes(true);
		}

		private void btnSelectNone_Click(object sender, EventArgs e)
		{
			setAllCheckboxes(false);
		}

		private void setAllCheckboxes(bool isChecked)
		{
			foreach (Control ctrl in this.pnlClearData.Controls)
			{
				if (ctrl is CheckBox)
				{
					((CheckBox)ctrl).Checked = isChecked;
				}
			}
		}

		////////////////////////////////////////////////////////////////
		#endregion

		private void updateEnumValue(SpyderConfiguration config, bool enabled, DataTypes dataType)
		{
			// OR sets the flag and AND with the complement clears it, leaving every other flag as
			// it was.
			if (enabled)
			{
				config.DataTypesToClear |= dataType;
			}
			else
			{
				config.DataTypesToClear &= ~dataType;
			}
		}

		protected override void performPushToControls(SpyderConfiguration config)
		{
			// A box is checked when its flag bit is set in DataTypesToClear.
			chkCommandKeys.Checked = (config.DataTypesToClear & DataTypes.CommandKeys) > 0;
			chkFunctionKeys.Checked = (config.DataTypesToClear & DataTypes.FunctionKeys) > 0;
			chkEffects.Checked = (config.DataTypesToClear & DataTypes.Effects) > 0;
			chkPlayItems.Checked = (config.DataTypesToClear & DataTypes.PlayItems) > 0;
			chkSources.Checked = (config.DataTypesToClear & DataTypes.Sources) > 0;
			chkStills.Checked = (config.DataTypesToClear & DataTypes.Stills) > 0;
			chkTreatments.Checked = (config.DataTypesToClear & DataTypes.Treatments) > 0;
			chkInputConfigs.Checked = (config.DataTypesToClear & DataTypes.InputConfigs) > 0;

			// Only the first push queries the current routers; every later push rebuilds the list
			// from config.Routers.
			if (firstLoad)
			{
				firstLoad = false;

				// When simple setup starts, query the router configuration (once)
				btnRoutersCurrent_Click(this, EventArgs.Empty);
			}
			else
			{
				routers.Clear();
				if (config.Routers != null)
				{
					// Populate router list
					foreach (RouterData data in config.Routers)
					{
						routers.Add(new BindableRouterData(data));
					}
				}
			}

			chkSetUserOptions.Checked = config.SetDefaultUserOptions;
		}

		protected override void performSetFromControls(SpyderConfiguration config)
		{
			// Update all enum values from check boxes
			updateEnumValue(config, chkCommandKeys.Checked, DataTypes.CommandKeys);
			updateEnumValue(config, chkFunctionKeys.Checked, DataTypes.FunctionKeys);
			updateEnumValue(config, chkEffects.Checked, DataTypes.Effects);
			updateEnumValue(config, chkPlayItems.Checked, DataTypes.PlayItems);
			updateEnumValue(config, chkSources.Checked, DataTypes.Sources);
			updateEnumValue(config, chkStills.Checked, DataTypes.Stills);
			updateEnumValue(config, chkTreatments.Checked, DataTypes.Treatments);
			updateEnumValue(config, chkInputConfigs.Checked, DataTypes.InputConfigs);
			// Codecs is added to DataTypesToClear on every write, whatever the checkboxes show.
			updateEnumValue(config, true, DataTypes.Codecs);

			#region populate routers
			// IDs are renumbered in grid order on every write, so three rows become 0, 1 and 2
			// even after earlier removals.
			int id = 0;
			config.Routers.Clear();
			foreach (BindableRouterData data in routers)
			{
				data.ID = id++;
				config.Routers.Add(data.SourceObject);
			}
			#endregion

			config.SetDefaultUserOptions = chkSetUserOptions.Checked;
		}

		private void fs_CheckedChanged(object sender, EventArgs e)
		{
			setFromControls();
		}

		private void cbRouterType_SelectedIndexChanged(object sender, EventArgs e)
		{
			setFromControls();
		}

		private void udRouterInputs_ValueChanged(object sender, EventArgs e)
		{
			setFromControls();
		}

		private void routerOption_Changed(object sender, EventArgs e)
		{
			setFromControls();
		}

		private void btnRoutersCurrent_Click(object sender, EventArgs e)
		{
			routers.Clear();
			// Reloads from smc.GetRouters for the current access type, skipping entries whose
			// IsX20InternalCrosspoint returns true.
			foreach (RouterData data in smc.GetRouters(smc.CurrentAccessType))
			{
				if (!data.IsX20InternalCrosspoint())
				{
					// Add current router to the list
					routers.Add(new BindableRouterData(data));
				}
			}
		}

		private void btnRoutersClear_Click(object sender, EventArgs e)
		{
			routers.Clear();
		}

		private void btnRoutersAdd_Click(object sender, EventArgs e)
		{
			BindableRouterData data = new BindableRouterData();
			data.ID = getNextRouterID();
			data.ConnectorType = getNextRouterConnector();

			// HD15 is named "Analog Router" to match the combo text; other connectors give names
			// such as "BNC Router".
			if (data.ConnectorType == InputConnector.HD15)
			{
				data.Name = "Analog Router";
			}
			else
			{
				data.Name = data.ConnectorType + " Router";
			}

			routers.Add(data);
		}

		private void btnRoutersRemove_Click(object sender, EventArgs e)
		{
			// With MultiSelect off and cell selection, at most one cell is selected; its row's
			// bound item is removed.
			if (routersGrid.SelectedCells.Count == 0)
			{
				return;
			}

			DataGridViewCell cell = routersGrid.SelectedCells[0];
			DataGridViewRow row = routersGrid.Rows[cell.RowIndex];
			BindableRouterData data = (BindableRouterData)row.DataBoundItem;

			routers.Remove(data);
		}

		private int getNextRouterID()
		{
			int newID = 0;
			// Returns the smallest non-negative ID not in use: with IDs 0, 1 and 3 present it
			// returns 2.
			while (routers.FirstOrDefault(r => r.ID == newID) != null)
			{
				newID++;
			}
			return newID;
		}

		private InputConnector getNextRouterConnector()
		{
			InputConnector[] inputConnectors = new InputConnector[]{
				InputConnector.HD15,
				InputConnector.BNC,
				InputConnector.DVI,
				InputConnector.SDI,
				InputConnector.SDI};
			// Picks the first connector in this order that no row uses yet; once all are used it
			// falls back to HD15.
			foreach (InputConnector connector in inputConnectors)
			{
				if (routers.FirstOrDefault(r => r.ConnectorType == connector) == null)
				{
					return connector;
				}
			}
			return InputConnector.HD15;
		}

		private void routersGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Cancelling stops the grid from raising the error itself, and CancelEdit puts the
			// cell back to its last committed value.
			e.Cancel = true;
			string msg = "Invalid value specified for " + routersGrid.Columns[e.ColumnIndex].HeaderText;
			MessageBox.Show(
				ParentForm,
				msg,
				"Invalid Selection",
				MessageBoxButtons.OK);
			routersGrid.CancelEdit();
		}
	}
}
