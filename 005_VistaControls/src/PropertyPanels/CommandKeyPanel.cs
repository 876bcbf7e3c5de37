/*
 * Edits one command key in a WinForms property panel. When the inspected object changes,
 * OnInfoBaseChanged fetches the key by index and pushToControls copies its fields into the
 * controls. Each control's change event calls setFromControls, which writes the values back into
 * the key, renames the matching register and stores the key through the client. The Editing flag
 * is held while the controls are being filled, so the change events raised by filling are ignored.
 * The hosted WPF list editor saves through the same path, via the callback given to its view
 * model.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Collections.Generic;

using Vista.Drawing;
using CDS.Drawing;
using Vista.Diagnostics;

using Telerik.WinControls.UI;
using Telerik.WinControls;

using FenvoRix;
using Vista.Net;
using Vista.Peripherals.MachineControl;

using WpfControls;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.PropertyPanels.ViewModels;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
	public class CommandKeyPanel : PropertyPanelBase
	{
		#region Attributes

		/// <summary>
		/// The key being edited; while it is null the panel stays disabled and setFromControls
		/// returns at once.
		/// </summary>
		private CommandKey current = null;

		private ZenrolioRadLabel label4;
		private ZenrolioRadDropDownList cbType;
		private Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor txtName;
		private ZenrolioRadDropDownList cbClockSource;
		private ZenrolioRadLabel label1;
		private ZenrolioRadCheckBox chkCustomColorDefined;
		private RadColorBox btnRegisterColor;
		private ZenrolioRadLabel label2;
		private ElementHost commandKeyListElementHost;
		private CommandKeyListEditor commandKeyListEditor;
		private ZenrolioRadCollapsiblePanel radCollapsiblePanel1;
		private ZenrolioRadCollapsiblePanel radCollapsiblePanel2;
		private readonly CommandKeyListEditorViewModel _commandKeyListEditorViewModel;
		#endregion

		#region designer interface

		private IContainer components = null;

		public CommandKeyPanel()
		{
			// Edits in the WPF list call setFromControls, so they are saved like edits in the
			// WinForms controls.
			_commandKeyListEditorViewModel = new CommandKeyListEditorViewModel(() => setFromControls());
			commandKeyListEditor = new CommandKeyListEditor
			{
				DataContext = _commandKeyListEditorViewModel
			};

			InitializeComponent();
			InitializePanelStartState(this);
			txtName.BackColor = System.Drawing.Color.Transparent;
			// The host exists only after InitializeComponent, and the designer code sets its Child
			// to null, so the editor is attached here.
			commandKeyListElementHost.Child = commandKeyListEditor;

			try
			{
				// Keeps the SelectedIndexChanged handlers from saving while items are added;
				// finally clears the flag even if filling throws.
				Editing = true;
				cbType.Items.Add(new RadListDataItem("Absolute", true));
				cbType.Items.Add(new RadListDataItem("Relative", false));
				cbType.SelectedIndex = 0;

				cbClockSource.Items.Clear();
				// Item values are port IDs from -1 to 7, where -1 is the "<None>" entry;
				// pushToControls later fills in the machine names.
				for (int i = -1; i < 8; ++i)
					cbClockSource.Items.Add(new RadListDataItem(generateClockSourceName(String.Empty, i), i));
			}
			catch (Exception e)
			{
				TraceQueue.Warn(this, "Exception loading combo boxes: " + e.Message);
			}
			finally
			{
				Editing = false;
			}
		}

		/// <summary>
		/// Ports are shown one-based: portID 2 with an empty name gives "Port 3: Undefined".
		/// </summary>
		protected string generateClockSourceName(string portName, int portID)
		{
			if (portID == -1)
				return "<None>";

			if (String.IsNullOrEmpty(portName))
				portName = "Undefined";

			return String.Format("Port {0}: {1}", portID + 1, portName);
		}

		public override void Startup(SystemMgrClient smc)
		{
			base.Startup(smc);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#endregion

		#region State management

		protected void pushToControls()
		{
			//If no attached smc or no command key: Disable all controls. Otherwise push data to controls.
			if (smc is null || current is null || Editing)
			{
				Enabled = false;
				return;
			}

			try
			{
				Editing = true;
				var machines = smc?.MachineManager.GetMachines(smc.CurrentAccessType).ToList() ?? new List<MachineData>();

				// Relabels each clock-source item with the name of the machine on its port,
				// assigning Text only when it differs ignoring case.
				foreach (RadListDataItem item in cbClockSource.Items)
				{
					var portId = (int)item.Value;
					var machine = machines.FirstOrDefault(m => m.Port == portId);

					var portName = machine == null ? String.Empty : machine.Name;
					var itemText = generateClockSourceName(portName, portId);

					if (!itemText.Equals(item.Text, StringComparison.OrdinalIgnoreCase))
						item.Text = itemText;
				}

				radCollapsiblePanel1.HeaderText = current != null ? $"Command Key (ID: {current.ScriptID})" : "<Null>";

				Enabled = true;
				txtName.Text = current?.DisplayText ?? string.Empty;
				// SelectedValue matches item values: true or false for the type list and the port
				// ID for the clock source.
				cbType.SelectedValue = current?.Absolute;
				cbClockSource.SelectedValue = current?.ClockSourceId;
				chkCustomColorDefined.Checked = current?.HasCustomColor ?? false;
				btnRegisterColor.Value = (current?.CustomColor ?? CDS.Drawing.Color.LightBlue).ToDrawingColor();
				var commandKeys = smc?.GetCommandKeys(smc.CurrentAccessType);
				_commandKeyListEditorViewModel.Update(commandKeys, current);
				// The key list editor is shown only for keys with IsMultiple set.
				commandKeyListElementHost.Visible = current?.IsMultiple ?? false;
			}
			catch (Exception e)
			{
				TraceQueue.Warn(this, "Exception pushing command key to controls: " + e.Message);
			}
			finally
			{
				Editing = false;
			}
		}

		protected void setFromControls()
		{
			if (current is null || smc is null || Editing)
				return;

			// Every CmdKey register whose LookupID equals this key's ID is renamed and written
			// back with Overwrite.
			var list = smc.GetRegisterList(smc.CurrentAccessType, RegTypes.CmdKey);

			if (list != null)
			{
				foreach (Register reg in list.Values)
				{
					if (reg.LookupID == current.ID)
					{
						reg.Name = txtName.Text;
						smc.SetRegister(smc.CurrentAccessType, RegTypes.CmdKey, reg.RegisterID, reg, RegisterSetOptions.Overwrite);
					}
				}
			}

			current.DisplayText = txtName.Text;
			// These casts need a selected item in both dropdowns.
			current.UpdateScriptType((bool)cbType.SelectedValue);
			current.ClockSourceId = (int)cbClockSource.SelectedValue;
			// ScriptIds is rebuilt from the editor rows in their displayed order.
			current.ScriptIds = _commandKeyListEditorViewModel
				.CommandKeys
				.Select(x => x.SelectedCommandKey.ScriptID)
				.ToList();

			current.HasCustomColor = chkCustomColorDefined.Checked;
			current.CustomColor = btnRegisterColor.Value.ToCDSColor();

			SetCommandKeyAndBroadcastIfRemote();

		}

		/// <summary>
		/// Stores the key, then for Remote access also reports its script as modified.
		/// </summary>
		private void SetCommandKeyAndBroadcastIfRemote()
		{
			smc.SetCommandKey(smc.CurrentAccessType, current);

			if (smc.CurrentAccessType == AccessType.Remote)
				smc.FireRemoteScriptModified(current.ScriptID);
		}

		protected override void OnInfoBaseChanged()
		{
			base.OnInfoBaseChanged();

			// If smc or infoObject is null, the previous key stays current and is pushed again.
			if (smc != null && infoObject != null)
				current = smc.GetCommandKey(smc.CurrentAccessType, infoObject.Index);

			pushToControls();
		}

		protected override void OnScriptChanged(object sender, ScriptFile script)
		{
			base.OnScriptChanged(sender, script);

			// Reloads only when the changed script belongs to the key shown.
			if (script != null && current != null && script.ID == current.ScriptID)
			{
				OnInfoBaseChanged();
			}
		}
		#endregion

		#region designer fields

		private void InitializeComponent()
		{
			btnRegisterColor = new RadColorBox();
			chkCustomColorDefined = new ZenrolioRadCheckBox();
			txtName = new Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor();
			cbType = new ZenrolioRadDropDownList();
			label2 = new ZenrolioRadLabel();
			label4 = new ZenrolioRadLabel();
			commandKeyListElementHost = new ElementHost();
			cbClockSource = new ZenrolioRadDropDownList();
			label1 = new ZenrolioRadLabel();
			radCollapsiblePanel1 = new ZenrolioRadCollapsiblePanel();
			radCollapsiblePanel2 = new ZenrolioRadCollapsiblePanel();
			((ISupportInitialize)btnRegisterColor).BeginInit();
			((ISupportInitialize)chkCustomColorDefined).BeginInit();
			((ISupportInitialize)cbType).BeginInit();
			((ISupportInitialize)label2).BeginInit();
			((ISupportInitialize)label4).BeginInit();
			((ISupportInitialize)cbClockSource).BeginInit();
			((ISupportInitialize)label1).BeginInit();
			((ISupportInitialize)radCollapsiblePanel1).BeginInit();
			radCollapsiblePanel1.PanelContainer.SuspendLayout();
			((ISupportInitialize)radCollapsiblePanel2).BeginInit();
			radCollapsiblePanel2.PanelContainer.SuspendLayout();
			SuspendLayout();
			// 
			// btnRegisterColor
			// 
			btnRegisterColor.Location = new System.Drawing.Point(51, 95);
			btnRegisterColor.Name = "btnRegisterColor";
			btnRegisterColor.Size = new System.Drawing.Size(163, 21);
			btnRegisterColor.TabIndex = 4;
			btnRegisterColor.ThemeName = "VisualStudio2012Dark";
			btnRegisterColor.ValueChanged += edit_complete;
			btnRegisterColor.Validated += btnRegisterColor_Validated;
			// 
			// chkCustomColorDefined
			// 
			chkCustomColorDefined.BackColor = System.Drawing.Color.Transparent;
			chkCustomColorDefined.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			chkCustomColorDefined.Location = new System.Drawing.Point(51, 68);
			chkCustomColorDefined.Name = "chkCustomColorDefined";
			chkCustomColorDefined.Size = new System.Drawing.Size(120, 19);
			chkCustomColorDefined.TabIndex = 3;
			chkCustomColorDefined.Text = "Custom Button Color";
			chkCustomColorDefined.ThemeName = "CustomDarkTheme";
			chkCustomColorDefined.CheckStateChanged += edit_complete;
			// 
			// txtName
			// 
			txtName.BackColor = System.Drawing.Color.Transparent;
			txtName.Label = "Name:";
			txtName.Location = new System.Drawing.Point(11, 11);
			txtName.Margin = new Padding(0);
			txtName.MaximumSize = new System.Drawing.Size(300, 21);
			txtName.MinimumSize = new System.Drawing.Size(0, 22);
			txtName.Name = "txtName";
			txtName.ShowKarats = false;
			txtName.Size = new System.Drawing.Size(203, 22);
			txtName.TabIndex = 1;
			txtName.TextEditComplete += edit_complete;
			// 
			// cbType
			// 
			cbType.AutoSize = false;
			cbType.DropDownAnimationEnabled = false;
			cbType.DropDownStyle = RadDropDownStyle.DropDownList;
			cbType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			cbType.Location = new System.Drawing.Point(51, 40);
			cbType.MaximumSize = new System.Drawing.Size(1000, 23);
			cbType.MinimumSize = new System.Drawing.Size(0, 23);
			cbType.Name = "cbType";
			cbType.RootElement.UseDefaultDisabledPaint = false;
			cbType.Size = new System.Drawing.Size(163, 23);
			cbType.TabIndex = 2;
			cbType.ThemeName = "CustomDarkTheme";
			cbType.SelectedIndexChanged += edit_complete;
			// 
			// label2
			// 
			label2.AutoSize = false;
			label2.BackColor = System.Drawing.Color.Transparent;
			label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label2.Location = new System.Drawing.Point(14, 96);
			label2.Name = "label2";
			label2.RootElement.UseDefaultDisabledPaint = false;
			label2.Size = new System.Drawing.Size(40, 22);
			label2.TabIndex = 0;
			label2.Text = "Color:";
			label2.ThemeName = "CustomDarkTheme";
			// 
			// label4
			// 
			label4.AutoSize = false;
			label4.BackColor = System.Drawing.Color.Transparent;
			label4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label4.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label4.Location = new System.Drawing.Point(11, 42);
			label4.Name = "label4";
			label4.RootElement.UseDefaultDisabledPaint = false;
			label4.Size = new System.Drawing.Size(38, 22);
			label4.TabIndex = 0;
			label4.Text = "Type:";
			label4.ThemeName = "CustomDarkTheme";
			// 
			// commandKeyListElementHost
			// 
			commandKeyListElementHost.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			commandKeyListElementHost.Dock = DockStyle.Bottom;
			commandKeyListElementHost.Location = new System.Drawing.Point(0, 121);
			commandKeyListElementHost.Name = "commandKeyListElementHost";
			commandKeyListElementHost.Size = new System.Drawing.Size(240, 185);
			commandKeyListElementHost.TabIndex = 0;
			commandKeyListElementHost.Child = null;
			// 
			// cbClockSource
			// 
			cbClockSource.AutoSize = false;
			cbClockSource.DropDownAnimationEnabled = false;
			cbClockSource.DropDownStyle = RadDropDownStyle.DropDownList;
			cbClockSource.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			cbClockSource.Location = new System.Drawing.Point(9, 39);
			cbClockSource.MaximumSize = new System.Drawing.Size(1000, 23);
			cbClockSource.MinimumSize = new System.Drawing.Size(0, 23);
			cbClockSource.Name = "cbClockSource";
			cbClockSource.RootElement.UseDefaultDisabledPaint = false;
			cbClockSource.Size = new System.Drawing.Size(209, 23);
			cbClockSource.TabIndex = 2;
			cbClockSource.ThemeName = "CustomDarkTheme";
			cbClockSource.SelectedIndexChanged += edit_complete;
			// 
			// label1
			// 
			label1.AutoSize = false;
			label1.BackColor = System.Drawing.Color.Transparent;
			label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			label1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			label1.Location = new System.Drawing.Point(14, 18);
			label1.Name = "label1";
			label1.RootElement.UseDefaultDisabledPaint = false;
			label1.Size = new System.Drawing.Size(116, 22);
			label1.TabIndex = 0;
			label1.Text = "SourceMaster Port:";
			label1.ThemeName = "CustomDarkTheme";
			// 
			// radCollapsiblePanel1
			// 
			radCollapsiblePanel1.AnimationFrames = 0;
			radCollapsiblePanel1.AnimationInterval = 0;
			radCollapsiblePanel1.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
			radCollapsiblePanel1.Dock = DockStyle.Top;
			radCollapsiblePanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			radCollapsiblePanel1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			radCollapsiblePanel1.HorizontalHeaderAlignment = RadHorizontalAlignment.Right;
			radCollapsiblePanel1.Location = new System.Drawing.Point(0, 0);
			radCollapsiblePanel1.MinimumSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel1.Name = "radCollapsiblePanel1";
			radCollapsiblePanel1.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 234, 413);
			radCollapsiblePanel1.Padding = new Padding(0, 8, 0, 0);
			// 
			// radCollapsiblePanel1.PanelContainer
			// 
			radCollapsiblePanel1.PanelContainer.Controls.Add(btnRegisterColor);
			radCollapsiblePanel1.PanelContainer.Controls.Add(txtName);
			radCollapsiblePanel1.PanelContainer.Controls.Add(chkCustomColorDefined);
			radCollapsiblePanel1.PanelContainer.Controls.Add(commandKeyListElementHost);
			radCollapsiblePanel1.PanelContainer.Controls.Add(label4);
			radCollapsiblePanel1.PanelContainer.Controls.Add(cbType);
			radCollapsiblePanel1.PanelContainer.Controls.Add(label2);
			radCollapsiblePanel1.PanelContainer.Location = new System.Drawing.Point(0, 0);
			radCollapsiblePanel1.PanelContainer.Size = new System.Drawing.Size(240, 306);
			radCollapsiblePanel1.RootElement.MinSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel1.RootElement.UseDefaultDisabledPaint = false;
			radCollapsiblePanel1.ShowHeaderLine = false;
			radCollapsiblePanel1.Size = new System.Drawing.Size(240, 336);
			radCollapsiblePanel1.TabIndex = 1;
			radCollapsiblePanel1.ThemeName = "CustomDarkTheme";
			// 
			// radCollapsiblePanel2
			// 
			radCollapsiblePanel2.AnimationFrames = 0;
			radCollapsiblePanel2.AnimationInterval = 0;
			radCollapsiblePanel2.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
			radCollapsiblePanel2.Dock = DockStyle.Top;
			radCollapsiblePanel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			radCollapsiblePanel2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			radCollapsiblePanel2.HeaderText = "Clock Source";
			radCollapsiblePanel2.HorizontalHeaderAlignment = RadHorizontalAlignment.Right;
			radCollapsiblePanel2.Location = new System.Drawing.Point(0, 336);
			radCollapsiblePanel2.MinimumSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel2.Name = "radCollapsiblePanel2";
			radCollapsiblePanel2.OwnerBoundsCache = new System.Drawing.Rectangle(0, 30, 234, 112);
			radCollapsiblePanel2.Padding = new Padding(0, 8, 0, 0);
			// 
			// radCollapsiblePanel2.PanelContainer
			// 
			radCollapsiblePanel2.PanelContainer.Controls.Add(cbClockSource);
			radCollapsiblePanel2.PanelContainer.Controls.Add(label1);
			radCollapsiblePanel2.PanelContainer.Location = new System.Drawing.Point(0, 0);
			radCollapsiblePanel2.PanelContainer.Size = new System.Drawing.Size(240, 82);
			radCollapsiblePanel2.RootElement.MinSize = new System.Drawing.Size(0, 30);
			radCollapsiblePanel2.RootElement.UseDefaultDisabledPaint = false;
			radCollapsiblePanel2.ShowHeaderLine = false;
			radCollapsiblePanel2.Size = new System.Drawing.Size(240, 112);
			radCollapsiblePanel2.TabIndex = 2;
			radCollapsiblePanel2.ThemeName = "CustomDarkTheme";
			// 
			// CommandKeyPanel
			// 
			Controls.Add(radCollapsiblePanel2);
			Controls.Add(radCollapsiblePanel1);
			Name = "CommandKeyPanel";
			Size = new System.Drawing.Size(240, 622);
			((ISupportInitialize)btnRegisterColor).EndInit();
			((ISupportInitialize)chkCustomColorDefined).EndInit();
			((ISupportInitialize)cbType).EndInit();
			((ISupportInitialize)label2).EndInit();
			((ISupportInitialize)label4).EndInit();
			((ISupportInitialize)cbClockSource).EndInit();
			((ISupportInitialize)label1).EndInit();
			radCollapsiblePanel1.PanelContainer.ResumeLayout(false);
			radCollapsiblePanel1.PanelContainer.PerformLayout();
			((ISupportInitialize)radCollapsiblePanel1).EndInit();
			radCollapsiblePanel2.PanelContainer.ResumeLayout(false);
			((ISupportInitialize)radCollapsiblePanel2).EndInit();
			ResumeLayout(false);
		}

		#region GUI Events

		/// <summary>
		/// Two overloads let plain EventArgs events and the Telerik SelectedIndexChanged events
		/// both route to setFromControls.
		/// </summary>
		private void edit_complete(object sender, EventArgs e) => setFromControls();
		private void edit_complete(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e) => setFromControls();

		/// <summary>
		/// Parses text typed into the color box; if parsing fails, the value is left as it was.
		/// </summary>
		private void btnRegisterColor_Validated(object sender, EventArgs e)
		{
			if(CDS.Drawing.Color.TryParse(btnRegisterColor.ColorBoxElement.Text, out CDS.Drawing.Color c))
				btnRegisterColor.Value = c.ToDrawingColor();
		}
	}
	#endregion
}

	#endregion
