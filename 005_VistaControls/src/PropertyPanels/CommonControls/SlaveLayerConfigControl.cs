/*
 * Edits which layers act as slaves of a selected element, and the per-slave overrides for content,
 * pixel space and size/position offsets. The host calls Startup with a system manager client, then
 * sets SelectedElement, ContentList and PixelSpaceList. The grid gets one row per drawing key
 * frame above the element's start layer, ticked when that layer already has an entry in the
 * element's Slaves. Ticking or unticking rows adds or removes slave entries, and the panel below
 * edits the entry for the current row. One editing flag, shared by every push and pull method,
 * keeps programmatic control updates from being read back as user edits, and ElementChanged is
 * raised after each change written to the element.
 */
using Vista.SystemManager;
namespace Vista.Controls.PropertyPanels.CommonControls
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Linq;
	using Vista.Diagnostics;
	using Janus.Windows.GridEX;
	using Telerik.WinControls.UI;
	using FenvoRix;
	using Vista.Net;
	using Vista.Controls.ControlBaseClasses;
using Vista.SystemManager.Net;

	/// <summary>
	/// The SlaveLayerConfigControl class is used to configure a
	///   slave layer specification.
	/// </summary>

	[DefaultEvent( "ElementChanged" )]
	[DefaultProperty( "SelectedElement" )]

	public class SlaveLayerConfigControl : UserControl
	{
		/// <summary>
		/// A flag used to prevent reentrant calls to property setters.
		/// </summary>

		private bool editing = false;

		/// <summary>
		/// Holds a reference to the system manager (used to populate the layer grid).
		/// </summary>

		protected SystemMgrClient smc;

		#region Events

		/// <summary>
		/// Notifies listeners when the element reference has changed.
		/// </summary>

		public event EventHandler ElementChanged;

		/// <summary>
		/// Raises the ElementChanged event, if anyone is listening.
		/// </summary>
		/// <param name="e">Event arguments to be passed to listeners.</param>

		protected void OnElementChanged ( EventArgs e )
		{
			// Raised by setFromControls and advanced_propertyChanged after they write to the
			// element, while the editing flag is still set. A listener that assigns
			// SelectedElement from inside this event updates the field, but pushToControls returns
			// at once, so the grid is not rebuilt for it.
			if ( ElementChanged != null )
				ElementChanged ( this, e );
		}

		#endregion

		/// <summary>
		/// Determines if advanced override options are displayed.
		/// </summary>

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]

		public bool DisplayAdvancedOptions
		{
			// True means the overrides panel is showing, because the link then offers to hide it.
			// The state is read back from the link text rather than kept in a field, so that text
			// and the two constants must stay in step.
			get { return ( string.Compare ( normalModeText, lnkAdvanced.Text ) == 0 ); }
			set
			{
				// The link names the opposite action: when the panel is shown, the link reads
				// "Hide Slave Overrides".
				lnkAdvanced.Text = ( value ? normalModeText : advancedModeText );
				pnlAdvanced.Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets the list of available content.
		/// </summary>

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]

		public List<string> ContentList
		{
			get { return ( contentList ); }
			// If this setter runs while another push is in progress (editing set), setSourceList
			// drops the new list silently, and the contentList field keeps its old value.
			set { setSourceList ( value ); }
		}

		/// <summary>
		/// Gets or sets the name of the selected content ("Source" label
		///   can be customized with this property).
		/// </summary>

		public string ContentName
		{
			get { return ( lblContent.Text ); }
			// Only the caption changes; the override is still stored in SlaveLayerConfig.Content
			// whatever the label says.
			set { lblContent.Text = value; }
		}

		/// <summary>
		/// Gets or sets the list of available pixel spaces.
		/// </summary>

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]

		public PixelSpaceSortedList PixelSpaceList
		{
			get { return ( pixelSpaceList ); }
			// Like ContentList, this assignment is ignored while the editing flag is set.
			set { setPixelSpaceList ( value ); }
		}

		/// <summary>
		/// Gets or sets the currently selected element.
		/// </summary>

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]

		public ElementBase SelectedElement
		{
			get { return ( selectedElement ); }
			// The field is assigned first, so the getter returns the new element even when
			// pushToControls returns early because editing is set or the value is null. Setting
			// null leaves the grid and panel showing the previous element.
			set { selectedElement = value; pushToControls(); }
		}

		/// <summary>
		/// Holds a list of available content, which may or may not contain
		///   a null string (if it does not, elements will not be able to be
		///   deselected).
		/// </summary>

		protected List<string> contentList = new List<string>();

		/// <summary>
		/// Holds the list of pixel spaces.
		/// </summary>

		protected PixelSpaceSortedList pixelSpaceList = new PixelSpaceSortedList();

		/// <summary>
		/// References the currently selected element.
		/// </summary>

		private ElementBase selectedElement = null;

		/// <summary>
		/// The text displayed when the advanced panel is displayed.
		/// </summary>

		const string advancedModeText = "Show Slave Overrides";

		/// <summary>
		/// The text displayed when the basic panel is displayed.
		/// </summary>

		const string normalModeText = "Hide Slave Overrides";

		/// <summary>
		/// The constructor for the class.
		/// </summary>

		public SlaveLayerConfigControl ()
		{
			InitializeComponent();
			// Replaces the link text set in InitializeComponent, so a new control starts with the
			// overrides panel visible and the link reading "Hide Slave Overrides".
			DisplayAdvancedOptions = true;
		}

		/// <summary>
		/// Called prior to displaying the control (causes initial load).
		/// </summary>

		public void Startup ( SystemMgrClient smc )
		{
			// The client is only read by populateLayerGrid; until this runs, or after Shutdown,
			// the grid stays empty.
			this.smc = smc;
			// Fills the grid for whatever element is set so far; setting SelectedElement later
			// refills it. An element set before this call gets its slaves ticked by pushToControls,
			// which fills the grid under the editing flag, so the new rows are not read back as
			// edits that drop its slaves.
			if ( selectedElement == null )
				populateLayerGrid();
			else
				pushToControls();
		}

		/// <summary>
		/// Called when the control is no longer in use.
		/// </summary>

		public void Shutdown()
		{
			// Later pushes still run, but populateLayerGrid then leaves the grid cleared.
			smc = null;
		}

		/// <summary>
		/// Sets the PixelSpace list.
		/// </summary>
		/// <param name="pixelSpaces">The collection of PixelSpace objects.</param>

		protected void setPixelSpaceList ( PixelSpaceSortedList pixelSpaces )
		{
			// Also guards against SelectedIndexChanged, which the clear and reselect below can
			// raise; that event is wired to advanced_propertyChanged, which returns while editing
			// is set.
			if ( editing )
				return;

			try
			{
				editing = true;

				pixelSpaceList = pixelSpaces;
				// Keeps the current choice so it can be restored after the list is rebuilt. Item
				// values are always ints here, either -1 for "<None>" or a PixelSpace ID.
				int selected = ( ( cbPixelSpace.SelectedItem == null ) ? -1 : (int)cbPixelSpace.SelectedItem.Value );

				cbPixelSpace.Items.Clear();
				// "<None>" with value -1 is always the first item and the default selection. The
				// -1 matches what advanced_propertyChanged stores when nothing is picked and what
				// pushAdvancedPanel falls back to.
				cbPixelSpace.Items.Add ( new RadListDataItem ( "<None>", -1 ) );
				cbPixelSpace.SelectedValue = -1;

				if ( pixelSpaceList != null )
				{
					foreach ( PixelSpace space in pixelSpaceList )
					{
						// Only spaces with IsProgram set are offered. A slave that refers to
						// another space is shown as "<None>" by pushAdvancedPanel.
						if ( space.IsProgram == false )
							continue;

						RadListDataItem item = new RadListDataItem ( space.Name, space.ID );
						cbPixelSpace.Items.Add ( item );

						// Restores the earlier choice if its ID is still present. For example,
						// with 7 selected and a new list holding IDs 3 and 7, item 7 is selected
						// again. If it is gone, "<None>" stays selected.
						if ( space.ID == selected )
							cbPixelSpace.SelectedValue = space.ID;
					}
				}
			}
			catch ( Exception ex )
			{
				// Errors are logged rather than thrown to the caller; the finally block still
				// clears the editing flag.
				TraceQueue.Error ( this, ex, "Exception setting PixelSpace list: " + ex.Message );
			}
			finally
			{
				editing = false;
			}
		}

		/// <summary>
		/// Set the content list.
		/// </summary>
		/// <param name="content">The list of content.</param>

		protected void setSourceList ( List<string> content )
		{
			if ( editing )
				return;

			try
			{
				editing = true;

				contentList = content;
				// Remembered by display text, because items are rebuilt with the same string as
				// both text and value.
				string selected = ( ( cbContent.SelectedItem == null ) ? string.Empty : cbContent.SelectedItem.Text );

				// No blank entry is added here; the list can only offer a way to deselect if the
				// caller includes one, as the contentList field notes.
				cbContent.Items.Clear();

				if ( contentList != null )
				{
					foreach ( string str in contentList )
					{
						RadListDataItem item = new RadListDataItem ( str, str );
						cbContent.Items.Add ( item );

						// string.Compare is case-sensitive, so "Cam1" does not reselect "cam1". If
						// the list holds a duplicate of the old choice, the last copy ends up
						// selected because each match overwrites the selection.
						if ( string.Compare ( selected, str ) == 0 )
							cbContent.SelectedItem = item;
					}
				}

				// When nothing was selected before, the editor text is blanked so the rebuilt list
				// doesn't show a leftover value.
				if ( string.IsNullOrEmpty ( selected ) == true )
					cbContent.Text = string.Empty;
			}
			catch ( Exception ex )
			{
				TraceQueue.Error ( this, ex, "Exception setting source list: " + ex.Message );
			}
			finally
			{
				editing = false;
			}
		}

		/// <summary>
		/// Reads the current drawing data and fills the list of available layers.
		/// </summary>

		protected void populateLayerGrid()
		{
			// Cleared before the null checks, so a missing client or drawing data leaves an empty
			// grid instead of stale rows.
			grid.ClearItems();

			if ( ( smc == null ) || ( smc.DrawingData == null ) )
				return;

			DrawingData draw = smc.DrawingData;

			foreach ( DrawingKeyFrame frame in draw.DrawingKeyFrames.Values )
			{
				// Only layers above the element's own start layer are offered. For example, with
				// StartLayer 3 and frames for layers 1 to 5, rows appear for 4 and 5 only. With no
				// element, every frame is listed. Rows follow the enumeration order of
				// DrawingKeyFrames.Values.
				if ( ( selectedElement == null ) || ( frame.LayerID > selectedElement.StartLayer ) )
					grid.AddItem ( new object[] { frame.LayerID, false, frame.WindowLabel, frame.RenewMasterFrameID } );
			}
		}

		/// <summary>
		/// Updates the UI to reflect the selected element.
		/// </summary>

		private void pushToControls()
		{
			if ( editing || ( selectedElement == null ) )
				return;

			try
			{
				editing = true;

				// Rebuilding first makes the row set match the current element's StartLayer before
				// ticks are applied.
				populateLayerGrid();

				int rowCount = grid.RowCount;

				for ( int i = 0; i < rowCount; ++i )
				{
					GridEXRow row = grid.GetRow ( i );

					if ( ( row == null ) || ( row.Cells[0] == null ) || ( row.Cells[0].Value == null ) )
						continue;

					int layerId = (int)row.Cells[0].Value;
					// A layer is ticked exactly when the element already holds a slave entry under
					// its ID. Entries for layers not shown in the grid, such as those at or below
					// StartLayer, are left untouched and not displayed.
					bool selected = selectedElement.Slaves.ContainsKey ( layerId );

					// The cell edit happens under the editing flag, so a CellValueChanged routed
					// to grid_changed and setFromControls returns early and does not write back to
					// Slaves.
					row.BeginEdit();
					row.Cells[1].Value = selected;
					row.EndEdit();
				}

				// pushAdvancedPanel returns at once while editing is set, so the flag is dropped
				// just for this call and then raised again so the finally block's reset stays the
				// single exit path.
				editing = false;
				pushAdvancedPanel();
				editing = true;
			}
			catch ( Exception ex )
			{
				// Failures are logged as warnings; the element and any rows already updated are
				// left as they are.
				TraceQueue.Warn ( this, "Exception pushing to controls: " + ex.Message );
			}
			finally
			{
				editing = false;
			}
		}

		/// <summary>
		/// Sets the selected element from selections made to the UI.
		/// </summary>

		private void setFromControls()
		{
			if ( editing || ( selectedElement == null ) )
				return;

			try
			{
				// Editing is turned on the first time a user change is read, so later clicks on
				// the tick cells can be edited.
				if ( grid.EditMode == Janus.Windows.GridEX.EditMode.EditOff )
					grid.EditMode = Janus.Windows.GridEX.EditMode.EditOn;

				int rowCount = grid.RowCount;

				for ( int i = 0; i < rowCount; ++i )
				{
					// Set inside the loop so that any grid events raised while rows are read
					// cannot start another setFromControls or pushAdvancedPanel.
					editing = true;
					GridEXRow row = grid.GetRow ( i );

					if ( ( row == null ) || ( row.Cells[0] == null ) || ( row.Cells[0].Value == null ) )
						continue;

					int layerId = (int)row.Cells[0].Value;
					// A tick cell that isn't a bool makes this cast throw. The catch then logs a
					// warning and ElementChanged is not raised, but rows already reconciled keep
					// their changes.
					bool selected = (bool)row.Cells[1].Value;

					// A new entry is created only when missing, so re-ticking a row that already
					// has an entry keeps its override settings. Unticking removes the entry and
					// discards those overrides.
					if ( selected && ( selectedElement.Slaves.ContainsKey ( layerId ) == false ) )
					{
						selectedElement.Slaves.Add ( layerId, new SlaveLayerConfig ( layerId ) );
					}

					if ( ( selected == false ) && ( selectedElement.Slaves.ContainsKey ( layerId ) == true ) )
					{
						selectedElement.Slaves.Remove ( layerId );
					}
				}

				// Editing is cleared so pushAdvancedPanel can enable or disable the panel for the
				// current row's new state, then set again so listeners of ElementChanged cannot
				// re-enter the push and pull methods.
				editing = false;
				pushAdvancedPanel();
				editing = true;
				OnElementChanged ( EventArgs.Empty );
			}
			catch ( Exception ex )
			{
				TraceQueue.Warn ( this, "Exception setting from controls: " + ex.Message );
			}
			finally
			{
				editing = false;
			}
		}

		/// <summary>
		/// Handles a change in the selected grid row.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>

		private void grid_SelectionChanged ( object sender, EventArgs e )
		{
			// Shows the overrides of the newly current row, or disables the panel when that row
			// has no slave entry.
			pushAdvancedPanel();
		}

		/// <summary>
		/// Called when grid cell values are changed (initiated by user).
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>

		private void grid_changed ( object sender, ColumnActionEventArgs e )
		{
			// Every cell change, user-made or programmatic, goes through here. setFromControls
			// ignores it while the editing flag is set.
			setFromControls();
		}

		/// <summary>
		/// Applies the advanced panel settings to the slave entry of
		///   the selected layer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>

		private void advanced_propertyChanged ( object sender, EventArgs e )
		{
			// Wired to every checkbox, drop-down and spin editor in the overrides panel, so it
			// also fires when pushAdvancedPanel loads them; the editing check drops those calls.
			if ( editing || ( selectedElement == null ) )
				return;

			try
			{
				editing = true;
				// Works on the grid's current row, the same row pushAdvancedPanel loaded into the
				// panel.
				GridEXRow row = grid.GetRow ( grid.Row );

				if ( ( row == null ) || ( row.Cells[0].Value == null ) )
					return;

				int layerId = (int)row.Cells[0].Value;
				// Only rows that pushAdvancedPanel found in Slaves get an enabled panel, so the
				// user can edit only rows that have an entry. The null check covers an entry
				// stored as null.
				SlaveLayerConfig slave = selectedElement.Slaves[layerId];

				if ( slave == null )
				{
					TraceQueue.Warn ( this, "Error setting slave overrides; the slave object was null" );
					return;
				}

				// All flags are cleared first and then set from the three checkboxes, so the
				// stored flags always mirror the panel as a whole rather than only the control
				// that changed.
				slave.ClearOverrideFlags();
				slave.SetOverrideFlag ( SlaveLayerFlags.Content, chkContent.Checked );
				slave.SetOverrideFlag ( SlaveLayerFlags.PixelSpace, chkPixelSpace.Checked );
				slave.SetOverrideFlag ( SlaveLayerFlags.SizePos, chkSizePosition.Checked );
				// Content and pixel space values are saved even when their override box is
				// unchecked. No selection is saved as an empty string and -1, the "<None>" value.
				slave.Content = ( ( cbContent.SelectedItem == null ) ? string.Empty : cbContent.SelectedItem.Text );
				slave.PixelSpaceID = ( ( cbPixelSpace.SelectedValue == null ) ? -1 : (int)cbPixelSpace.SelectedItem.Value );
				// The spin editors hold decimals from -5 to 5 in steps of 0.001; they are narrowed
				// to float for the slave entry.
				slave.HOffset = (float)udHOffset.Value;
				slave.VOffset = (float)udVOffset.Value;
				OnElementChanged ( EventArgs.Empty );
			}
			catch ( Exception ex )
			{
				TraceQueue.Warn ( this, "Exception setting advanced properties: " + ex.Message );
			}
			finally
			{
				editing = false;
				// Re-reading the entry after the save updates dependent controls. For example,
				// checking size/position enables both offset editors on the same click.
				pushAdvancedPanel();
			}
		}

		/// <summary>
		/// Updates the advanced property panel.
		/// </summary>

		private void pushAdvancedPanel()
		{
			// Checked before anything else so loading values into the controls below, which raises
			// their change events, never re-enters here or in advanced_propertyChanged.
			if ( ( selectedElement == null ) || editing )
				return;

			try
			{
				editing = true;
				GridEXRow row = grid.GetRow ( grid.Row );

				if ( ( row == null ) || ( row.Cells[0].Value == null ) )
				{
					// With no current row, or only the placeholder with no ID, the panel is
					// disabled and keeps whatever values it last showed.
					pnlAdvanced.Enabled = false;
					return;
				}

				int layerId = (int)row.Cells[0].Value;

				// Layers that are not ticked as slaves have nothing to edit, so the panel is
				// disabled for them.
				if ( selectedElement.Slaves.ContainsKey ( layerId ) == false )
				{
					pnlAdvanced.Enabled = false;
					return;
				}

				SlaveLayerConfig slave = selectedElement.Slaves[layerId];

				if ( slave == null )
				{
					TraceQueue.Warn ( this, "Error getting slave overrides; the slave object was null" );
					pnlAdvanced.Enabled = false;
					return;
				}

				pnlAdvanced.Enabled = true;

				chkSizePosition.Checked = slave.IsOverrideFlagSet ( SlaveLayerFlags.SizePos );
				udHOffset.Value = (decimal)slave.HOffset;
				udVOffset.Value = (decimal)slave.VOffset;
				// Each editor is enabled only while its override box is checked; the stored value
				// is shown either way.
				udHOffset.Enabled = chkSizePosition.Checked;
				udVOffset.Enabled = chkSizePosition.Checked;

				chkContent.Checked = slave.IsOverrideFlagSet ( SlaveLayerFlags.Content );
				cbContent.Enabled = chkContent.Checked;
				// Matched by value, which for content items is the same string as their text. A
				// name missing from the list leaves the drop-down's selection to Telerik.
				cbContent.SelectedValue = slave.Content;
				chkPixelSpace.Checked = slave.IsOverrideFlagSet ( SlaveLayerFlags.PixelSpace );
				// An ID not present in the drop-down, such as a space without IsProgram, shows as
				// "<None>" (-1) rather than leaving an unmatched value.
				cbPixelSpace.SelectedValue = ( cbPixelSpace.Items.Any ( x => (int)x.Value == slave.PixelSpaceID ) ? slave.PixelSpaceID : -1 );
				cbPixelSpace.Enabled = chkPixelSpace.Checked;
			}
			catch ( Exception ex )
			{
				TraceQueue.Warn ( this, "Exception pushing advanced panel: " + ex.Message );
			}
			finally
			{
				editing = false;
			}
		}

		/// <summary>
		/// Called when the advanced properties mode link is clicked.
		/// </summary>
		/// <param name="sender">The control that sent the event.</param>
		/// <param name="e">Event arguments.</param>

		private void lnkAdvanced_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
		{
			// Toggles through the property so the link text and panel visibility change together.
			DisplayAdvancedOptions = !DisplayAdvancedOptions;
		}

		/// <summary>
		/// Called when the "Clear All" link is clicked.
		/// </summary>
		/// <param name="sender">The control that sent the event.</param>
		/// <param name="e">Event arguments.</param>

		private void lnkClearAll_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
		{
			int rowCount = grid.RowCount;

			for ( int i = 0; i < rowCount; ++i )
			{
				// Rows whose tick cell doesn't hold a bool are skipped.
				GridEXRow row = grid.GetRow ( i );

				if ( ( row != null ) && ( row.Cells[1].Value is bool ) )
				{
					// These edits run without the editing flag. Whether or not each one raises
					// CellValueChanged, the setFromControls call after the loop reconciles every
					// row at once and raises ElementChanged.
					row.BeginEdit();
					row.Cells[1].Value = false;
					row.EndEdit();
				}
			}

			setFromControls();
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose ( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				// Disposes the designer container, which owns the tooltip; the child controls are
				// disposed through base.Dispose.
				components.Dispose();
			}
			base.Dispose ( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		///   the contents of this method with the code editor.
		/// </summary>

		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			// Holds the grid's column layout, loaded from the resource file below.
			Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( Vista.Controls.PropertyPanels.CommonControls.SlaveLayerConfigControl ) );
			this.pnlAdvanced = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel ();
			this.cbContent = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList ();
			this.cbPixelSpace = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList ();
			this.chkSizePosition = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox ();
			this.chkContent = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox ();
			this.chkPixelSpace = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox ();
			this.udVOffset = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper ();
			this.udHOffset = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper ();
			this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel ();
			this.lblContent = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel ();
			this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel ();
			this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel ();
			this.lnkAdvanced = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel ();
			this.grid = new Janus.Windows.GridEX.GridEX ();
			this.lnkClearAll = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel ();
			this.toolTip = new System.Windows.Forms.ToolTip ( this.components );
			((System.ComponentModel.ISupportInitialize)(this.pnlAdvanced)).BeginInit ();
			this.pnlAdvanced.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)(this.cbContent)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.cbPixelSpace)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.chkSizePosition)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.chkContent)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.chkPixelSpace)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.udVOffset)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.udHOffset)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.lblContent)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit ();
			this.SuspendLayout ();
			// 
			// pnlAdvanced
			// 
			this.pnlAdvanced.Controls.Add ( this.cbContent );
			this.pnlAdvanced.Controls.Add ( this.cbPixelSpace );
			this.pnlAdvanced.Controls.Add ( this.chkSizePosition );
			this.pnlAdvanced.Controls.Add ( this.chkContent );
			this.pnlAdvanced.Controls.Add ( this.chkPixelSpace );
			this.pnlAdvanced.Controls.Add ( this.udVOffset );
			this.pnlAdvanced.Controls.Add ( this.udHOffset );
			this.pnlAdvanced.Controls.Add ( this.label3 );
			this.pnlAdvanced.Controls.Add ( this.lblContent );
			this.pnlAdvanced.Controls.Add ( this.label2 );
			this.pnlAdvanced.Controls.Add ( this.label1 );
			this.pnlAdvanced.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAdvanced.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.pnlAdvanced.Location = new System.Drawing.Point ( 0, 340 );
			this.pnlAdvanced.Name = "pnlAdvanced";
			// 
			// 
			// 
			this.pnlAdvanced.RootElement.UseDefaultDisabledPaint = false;
			this.pnlAdvanced.Size = new System.Drawing.Size ( 198, 117 );
			this.pnlAdvanced.TabIndex = 3;
			this.pnlAdvanced.ThemeName = "CustomDarkTheme";
			// 
			// cbContent
			// 
			this.cbContent.AutoSize = false;
			this.cbContent.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
			this.cbContent.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.cbContent.Location = new System.Drawing.Point ( 70, 85 );
			this.cbContent.MaximumSize = new System.Drawing.Size ( 1000, 23 );
			this.cbContent.MinimumSize = new System.Drawing.Size ( 0, 23 );
			this.cbContent.Name = "cbContent";
			this.cbContent.RootElement.MaxSize = new System.Drawing.Size ( 1000, 23 );
			this.cbContent.RootElement.MinSize = new System.Drawing.Size ( 0, 23 );
			this.cbContent.RootElement.UseDefaultDisabledPaint = false;
			this.cbContent.Size = new System.Drawing.Size ( 95, 23 );
			this.cbContent.TabIndex = 7;
			this.cbContent.ThemeName = "CustomDarkTheme";
			// This and the other overrides-panel controls all feed advanced_propertyChanged, which
			// saves the whole panel into the current row's slave entry.
			this.cbContent.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler ( this.advanced_propertyChanged );
			// 
			// cbPixelSpace
			// 
			this.cbPixelSpace.AutoSize = false;
			this.cbPixelSpace.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
			this.cbPixelSpace.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.cbPixelSpace.Location = new System.Drawing.Point ( 70, 57 );
			this.cbPixelSpace.MaximumSize = new System.Drawing.Size ( 1000, 23 );
			this.cbPixelSpace.MinimumSize = new System.Drawing.Size ( 0, 23 );
			this.cbPixelSpace.Name = "cbPixelSpace";
			this.cbPixelSpace.RootElement.MaxSize = new System.Drawing.Size ( 1000, 23 );
			this.cbPixelSpace.RootElement.MinSize = new System.Drawing.Size ( 0, 23 );
			this.cbPixelSpace.RootElement.UseDefaultDisabledPaint = false;
			this.cbPixelSpace.Size = new System.Drawing.Size ( 95, 23 );
			this.cbPixelSpace.TabIndex = 7;
			this.cbPixelSpace.ThemeName = "CustomDarkTheme";
			this.cbPixelSpace.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler ( this.advanced_propertyChanged );
			// 
			// chkSizePosition
			// 
			this.chkSizePosition.CheckAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this.chkSizePosition.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.chkSizePosition.Location = new System.Drawing.Point ( 167, 17 );
			this.chkSizePosition.Name = "chkSizePosition";
			this.chkSizePosition.Size = new System.Drawing.Size ( 18, 18 );
			this.chkSizePosition.TabIndex = 6;
			this.chkSizePosition.ThemeName = "CustomDarkTheme";
			this.chkSizePosition.CheckStateChanged += new System.EventHandler ( this.advanced_propertyChanged );
			// 
			// chkContent
			// 
			this.chkContent.CheckAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this.chkContent.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.chkContent.Location = new System.Drawing.Point ( 167, 89 );
			this.chkContent.Name = "chkContent";
			this.chkContent.Size = new System.Drawing.Size ( 18, 18 );
			this.chkContent.TabIndex = 5;
			this.chkContent.ThemeName = "CustomDarkTheme";
			this.chkContent.CheckStateChanged += new System.EventHandler ( this.advanced_propertyChanged );
			// 
			// chkPixelSpace
			// 
			this.chkPixelSpace.CheckAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this.chkPixelSpace.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.chkPixelSpace.Location = new System.Drawing.Point ( 167, 60 );
			this.chkPixelSpace.Name = "chkPixelSpace";
			this.chkPixelSpace.Size = new System.Drawing.Size ( 18, 18 );
			this.chkPixelSpace.TabIndex = 4;
			this.chkPixelSpace.ThemeName = "CustomDarkTheme";
			this.chkPixelSpace.CheckStateChanged += new System.EventHandler ( this.advanced_propertyChanged );
			// 
			// udVOffset
			// 
			this.udVOffset.AutoSize = false;
			this.udVOffset.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ) );
			this.udVOffset.DecimalPlaces = 3;
			this.udVOffset.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.udVOffset.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			// decimal(int[]) bits: the low word 1 with scale 3 in the flags word gives a step of
			// 0.001, matching the three decimal places.
			this.udVOffset.Increment = new decimal ( new int[] {
            1,
            0,
            0,
            196608} );
			this.udVOffset.Location = new System.Drawing.Point ( 70, 29 );
			// Range is 5 down to -5 (the minimum sets the sign bit in the flags word).
			this.udVOffset.Maximum = new decimal ( new int[] {
            5,
            0,
            0,
            0} );
			this.udVOffset.MaximumSize = new System.Drawing.Size ( 1000, 24 );
			this.udVOffset.Minimum = new decimal ( new int[] {
            5,
            0,
            0,
            -2147483648} );
			this.udVOffset.MinimumSize = new System.Drawing.Size ( 0, 24 );
			this.udVOffset.Name = "udVOffset";
			this.udVOffset.NullableValue = new decimal?(new decimal ( new int[] {
            1,
            0,
            0,
            0} ));
			this.udVOffset.RootElement.MaxSize = new System.Drawing.Size ( 1000, 24 );
			this.udVOffset.RootElement.MinSize = new System.Drawing.Size ( 0, 24 );
			this.udVOffset.RootElement.UseDefaultDisabledPaint = false;
			this.udVOffset.Size = new System.Drawing.Size ( 95, 24 );
			this.udVOffset.TabIndex = 2;
			this.udVOffset.TabStop = false;
			this.udVOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udVOffset.TextBoxBackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ) );
			this.udVOffset.ThemeName = "CustomDarkTheme";
			// Starts at 1, but pushAdvancedPanel replaces it with the slave's VOffset before the
			// panel is enabled.
			this.udVOffset.Value = new decimal ( new int[] {
            1,
            0,
            0,
            0} );
			this.udVOffset.ValueChanged += new System.EventHandler ( this.advanced_propertyChanged );
			// 
			// udHOffset
			// 
			this.udHOffset.AutoSize = false;
			this.udHOffset.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ) );
			this.udHOffset.DecimalPlaces = 3;
			this.udHOffset.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.udHOffset.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.udHOffset.Increment = new decimal ( new int[] {
            1,
            0,
            0,
            196608} );
			this.udHOffset.Location = new System.Drawing.Point ( 70, 2 );
			this.udHOffset.Maximum = new decimal ( new int[] {
            5,
            0,
            0,
            0} );
			this.udHOffset.MaximumSize = new System.Drawing.Size ( 1000, 24 );
			this.udHOffset.Minimum = new decimal ( new int[] {
            5,
            0,
            0,
            -2147483648} );
			this.udHOffset.MinimumSize = new System.Drawing.Size ( 0, 24 );
			this.udHOffset.Name = "udHOffset";
			this.udHOffset.NullableValue = new decimal?(new decimal ( new int[] {
            1,
            0,
            0,
            0} ));
			this.udHOffset.RootElement.MaxSize = new System.Drawing.Size ( 1000, 24 );
			this.udHOffset.RootElement.MinSize = new System.Drawing.Size ( 0, 24 );
			this.udHOffset.RootElement.UseDefaultDisabledPaint = false;
			this.udHOffset.Size = new System.Drawing.Size ( 95, 24 );
			this.udHOffset.TabIndex = 1;
			this.udHOffset.TabStop = false;
			this.udHOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udHOffset.TextBoxBackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ) );
			this.udHOffset.ThemeName = "CustomDarkTheme";
			this.udHOffset.Value = new decimal ( new int[] {
            1,
            0,
            0,
            0} );
			this.udHOffset.ValueChanged += new System.EventHandler ( this.advanced_propertyChanged );
			// 
			// label3
			// 
			this.label3.AutoSize = false;
			this.label3.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.label3.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.label3.Location = new System.Drawing.Point ( 1, 59 );
			this.label3.Name = "label3";
			// 
			// 
			// 
			this.label3.RootElement.UseDefaultDisabledPaint = false;
			this.label3.Size = new System.Drawing.Size ( 72, 22 );
			this.label3.TabIndex = 0;
			this.label3.Text = "PixelSpace:";
			this.label3.ThemeName = "CustomDarkTheme";
			// 
			// lblContent
			// 
			this.lblContent.AutoSize = false;
			this.lblContent.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.lblContent.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.lblContent.Location = new System.Drawing.Point ( 1, 85 );
			this.lblContent.Name = "lblContent";
			// 
			// 
			// 
			this.lblContent.RootElement.UseDefaultDisabledPaint = false;
			this.lblContent.Size = new System.Drawing.Size ( 50, 22 );
			this.lblContent.TabIndex = 0;
			this.lblContent.Text = "Source:";
			this.lblContent.ThemeName = "CustomDarkTheme";
			// 
			// label2
			// 
			this.label2.AutoSize = false;
			this.label2.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.label2.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.label2.Location = new System.Drawing.Point ( 1, 29 );
			this.label2.Name = "label2";
			// 
			// 
			// 
			this.label2.RootElement.UseDefaultDisabledPaint = false;
			this.label2.Size = new System.Drawing.Size ( 56, 22 );
			this.label2.TabIndex = 0;
			this.label2.Text = "V Offset:";
			this.label2.ThemeName = "CustomDarkTheme";
			// 
			// label1
			// 
			this.label1.AutoSize = false;
			this.label1.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.label1.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.label1.Location = new System.Drawing.Point ( 1, 2 );
			this.label1.Name = "label1";
			// 
			// 
			// 
			this.label1.RootElement.UseDefaultDisabledPaint = false;
			this.label1.Size = new System.Drawing.Size ( 57, 22 );
			this.label1.TabIndex = 0;
			this.label1.Text = "H Offset:";
			this.label1.ThemeName = "CustomDarkTheme";
			// 
			// lnkAdvanced
			// 
			this.lnkAdvanced.ActiveLinkColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 50 ) ) ) ), ( (int)( ( (byte)( 50 ) ) ) ) );
			this.lnkAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
			this.lnkAdvanced.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.lnkAdvanced.LinkColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 10 ) ) ) ), ( (int)( ( (byte)( 179 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
			this.lnkAdvanced.Location = new System.Drawing.Point ( 0, 322 );
			this.lnkAdvanced.Margin = new System.Windows.Forms.Padding ( 0 );
			this.lnkAdvanced.Name = "lnkAdvanced";
			this.lnkAdvanced.Size = new System.Drawing.Size ( 198, 18 );
			this.lnkAdvanced.TabIndex = 2;
			this.lnkAdvanced.TabStop = true;
			// Replaced by the constructor, which sets DisplayAdvancedOptions to true.
			this.lnkAdvanced.Text = "Show Slave Overrides";
			this.lnkAdvanced.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lnkAdvanced.VisitedLinkColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 104 ) ) ) ), ( (int)( ( (byte)( 142 ) ) ) ) );
			this.lnkAdvanced.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler ( this.lnkAdvanced_LinkClicked );
			// 
			// grid
			// 
			this.grid.AllowColumnDrag = false;
			this.grid.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
			this.grid.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ) );
			this.grid.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
			// Unbound mode: rows come only from grid.AddItem in populateLayerGrid, with no data
			// source.
			this.grid.BoundMode = Janus.Windows.GridEX.BoundMode.Unbound;
			this.grid.ColumnHeaders = Janus.Windows.GridEX.InheritableBoolean.False;
			this.grid.ControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
			this.grid.ControlStyle.ControlColor = System.Drawing.SystemColors.ControlDarkDark;
			this.grid.ControlStyle.ControlTextColor = System.Drawing.Color.White;
			this.grid.ControlStyle.HoverBaseColor = System.Drawing.SystemColors.MenuHighlight;
			this.grid.ControlStyle.HoverBlendColor = System.Drawing.SystemColors.MenuHighlight;
			this.grid.ControlStyle.ScrollBarColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 64 ) ) ) ), ( (int)( ( (byte)( 64 ) ) ) ), ( (int)( ( (byte)( 64 ) ) ) ) );
			this.grid.ControlStyle.WindowColor = System.Drawing.Color.White;
			this.grid.ControlStyle.WindowTextColor = System.Drawing.Color.White;
			// The column definitions (ID, tick, label, renew frame, in that order) come from the
			// embedded layout string, not from code.
			grid_DesignTimeLayout.LayoutString = resources.GetString ( "grid_DesignTimeLayout.LayoutString" );
			this.grid.DesignTimeLayout = grid_DesignTimeLayout;
			this.grid.Dock = System.Windows.Forms.DockStyle.Top;
			this.grid.FlatBorderColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 112 ) ) ) ), ( (int)( ( (byte)( 112 ) ) ) ), ( (int)( ( (byte)( 112 ) ) ) ) );
			this.grid.Font = new System.Drawing.Font ( "Roboto Condensed", 9.5F );
			this.grid.GroupByBoxFormatStyle.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
			this.grid.GroupByBoxInfoFormatStyle.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
			this.grid.GroupByBoxInfoFormatStyle.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.grid.GroupByBoxVisible = false;
			this.grid.GroupRowFormatStyle.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
			this.grid.GroupRowFormatStyle.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.grid.Location = new System.Drawing.Point ( 0, 29 );
			this.grid.Name = "grid";
			this.grid.RowFormatStyle.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ) );
			this.grid.RowFormatStyle.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.grid.ScrollBarWidth = 12;
			this.grid.SelectedFormatStyle.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 31 ) ) ) ), ( (int)( ( (byte)( 115 ) ) ) ), ( (int)( ( (byte)( 153 ) ) ) ) );
			this.grid.SelectedFormatStyle.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 235 ) ) ) ), ( (int)( ( (byte)( 235 ) ) ) ), ( (int)( ( (byte)( 235 ) ) ) ) );
			this.grid.Size = new System.Drawing.Size ( 198, 293 );
			this.grid.TabIndex = 1;
			this.grid.ThemedAreas = Janus.Windows.GridEX.ThemedArea.None;
			// Tick changes flow to setFromControls through grid_changed; changing the current row
			// flows to pushAdvancedPanel.
			this.grid.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler ( this.grid_changed );
			this.grid.SelectionChanged += new System.EventHandler ( this.grid_SelectionChanged );
			// 
			// lnkClearAll
			// 
			this.lnkClearAll.ActiveLinkColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 50 ) ) ) ), ( (int)( ( (byte)( 50 ) ) ) ) );
			this.lnkClearAll.Dock = System.Windows.Forms.DockStyle.Top;
			this.lnkClearAll.Font = new System.Drawing.Font ( "Roboto Condensed", 8.75F );
			this.lnkClearAll.LinkColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 10 ) ) ) ), ( (int)( ( (byte)( 179 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
			this.lnkClearAll.Location = new System.Drawing.Point ( 0, 8 );
			this.lnkClearAll.Margin = new System.Windows.Forms.Padding ( 0 );
			this.lnkClearAll.Name = "lnkClearAll";
			this.lnkClearAll.Size = new System.Drawing.Size ( 198, 21 );
			this.lnkClearAll.TabIndex = 4;
			this.lnkClearAll.TabStop = true;
			this.lnkClearAll.Text = "Clear All Selected Layers";
			this.lnkClearAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip.SetToolTip ( this.lnkClearAll, "Clears any currently selected slave layers" );
			this.lnkClearAll.VisitedLinkColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 104 ) ) ) ), ( (int)( ( (byte)( 142 ) ) ) ) );
			this.lnkClearAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler ( this.lnkClearAll_LinkClicked );
			// 
			// SlaveLayerConfigControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ), ( (int)( ( (byte)( 30 ) ) ) ) );
			// WinForms docks controls from the last added to the first, so from top to bottom the
			// layout is: clear-all link, grid, overrides link, then the panel filling the rest.
			this.Controls.Add ( this.pnlAdvanced );
			this.Controls.Add ( this.lnkAdvanced );
			this.Controls.Add ( this.grid );
			this.Controls.Add ( this.lnkClearAll );
			this.ForeColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
			this.Name = "SlaveLayerConfigControl";
			this.Padding = new System.Windows.Forms.Padding ( 0, 8, 0, 0 );
			this.Size = new System.Drawing.Size ( 198, 457 );
			((System.ComponentModel.ISupportInitialize)(this.pnlAdvanced)).EndInit ();
			this.pnlAdvanced.ResumeLayout ( false );
			this.pnlAdvanced.PerformLayout ();
			((System.ComponentModel.ISupportInitialize)(this.cbContent)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.cbPixelSpace)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.chkSizePosition)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.chkContent)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.chkPixelSpace)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.udVOffset)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.udHOffset)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.lblContent)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit ();
			this.ResumeLayout ( false );

		}
		#endregion

		private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel pnlAdvanced;
		private Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel lnkAdvanced;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label1;
		private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udVOffset;
		private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udHOffset;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label2;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkPixelSpace;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkSizePosition;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkContent;
		/// <summary>
		/// Unbound layer grid; column 0 must hold an int layer ID and column 1 a bool, because the
		/// code casts both directly.
		/// </summary>
		private Janus.Windows.GridEX.GridEX grid;
		private Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel lnkClearAll;
		private System.Windows.Forms.ToolTip toolTip;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblContent;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label3;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbContent;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbPixelSpace;
	}
}
