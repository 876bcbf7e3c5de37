/*
 * A format picker with two pages: a list filled from a SortedList of formats, and a VESA page
 * where width, height, interlacing, refresh rate and reduced blanking describe a format to
 * generate. The radio buttons switch between the pages. When DisplayMode is not FactoryFormats,
 * the radio panel is hidden and the factory button is checked. The apply and cancel handlers and
 * the item double-click handler only raise ApplySelected or CancelSelected. The receiver then uses
 * VesaFormatSelected to choose between SelectedVesaFormat and SelectedKey. IOType sets the size
 * limits of the VESA spin editors.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Prism.Modularity;
using Telerik;
using Telerik.Windows;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Vista.Extensions;
using FenvoRix;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels.CommonControls
{
  [DefaultEvent("ApplySelected")]
  [DefaultProperty("DisplayMode")]
	public partial class FormatList : UserControl
	{
    private ControlBaseClasses.ZenrolioRadListView lvFormatList;
    private ControlBaseClasses.ZenrolioRadPanel panelApply;
    private ControlBaseClasses.ZenrolioLinkLabel lnkFormatApply;
    private System.Windows.Forms.PictureBox btnFormatCancel;
    private System.Windows.Forms.PictureBox btnFormatApply;
    private ControlBaseClasses.ZenrolioLinkLabel lnkFormatCancel;
    private ControlBaseClasses.ZenrolioRadRadioButton rbVESA;
    private ControlBaseClasses.ZenrolioRadRadioButton rbFactory;
    private ControlBaseClasses.ZenrolioRadPageView tabs;
    private ControlBaseClasses.ZenrolioRadPageViewPage tabFactory;
    private ControlBaseClasses.ZenrolioRadPageViewPage tabVESA;
    private ControlBaseClasses.ZenrolioRadLabel label2;
    private ControlBaseClasses.ZenrolioRadLabel label1;
    private ControlBaseClasses.ZenrolioRadLabel label3;
    private ControlBaseClasses.ZenrolioRadDropDownList cbVesaRefresh;
    private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udVesaVActive;
    private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udVesaHActive;
    private ControlBaseClasses.ZenrolioRadCheckBox chkVesaReduceBlanking;
    private ControlBaseClasses.ZenrolioRadCheckBox chkInterlaced;
    private ControlBaseClasses.ZenrolioRadPanel panelModeSelect;
    /// <summary>
    /// The list last given to SetList, held by reference and cleared to null by clearList.
    /// </summary>
    SortedList currentList;
    #region Public Methods and Properties
    public event EventHandler ApplySelected;
    public event EventHandler CancelSelected;
    FormatDisplayMode displayMode = FormatDisplayMode.FactoryFormats;
    FormatIOType ioType = FormatIOType.Input;
    FenvoRix.HardwareType _hardwareType = (FenvoRix.HardwareType)(-1); // no hardware type yet

    /// <summary>
    /// The setter acts only on a real change; the constructor calls updateDisplayMode once so the
    /// default mode takes effect.
    /// </summary>
    public FormatDisplayMode DisplayMode
    {
      get { return displayMode; }
      set
      {
        if ( displayMode != value )
        {
          displayMode = value;
          updateDisplayMode();
        }
      }
    }
    public FormatIOType IOType
    {
      get { return ioType; }
      set
      {
        if ( ioType != value )
        {
          ioType = value;
          UpdateHandVActiveMaximum();
        }
      }
    }
    /// <summary>
    /// UpdateHandVActiveMaximum reads only IOType, so a hardware change reapplies the same limits
    /// for the current IOType.
    /// </summary>
    public FenvoRix.HardwareType HardwareType
    {
      get { return _hardwareType; }
      set
      {
        if ( _hardwareType != value )
        {
          _hardwareType = value;
          UpdateHandVActiveMaximum();
        }
      }
    }
    /// <summary>
    /// Input allows widths up to 8176 and output up to 8192; height is 2880 for both, and the
    /// minimum is 128. These limits are applied only when IOType or HardwareType changes, so until
    /// then the editors keep their initial limits.
    /// </summary>
    private void UpdateHandVActiveMaximum()
    {
      if ( IOType == FormatIOType.Input )
      {
        this.udVesaHActive.Maximum = 8176;
        this.udVesaVActive.Maximum = 2880;
      }else
        {
        this.udVesaHActive.Maximum = 8192;
        this.udVesaVActive.Maximum = 2880;
      }
      this.udVesaHActive.Minimum = 128;
      this.udVesaVActive.Minimum = 128;
    }

    /// <summary>
    /// In any mode other than FactoryFormats the radio panel is hidden and rbFactory is checked,
    /// the button that rbFactory_CheckedChanged maps to the factory page.
    /// </summary>
    protected void updateDisplayMode()
    {
      if ( displayMode == FormatDisplayMode.FactoryFormats )
      {
        this.panelModeSelect.Visible = true;
      }
      else
      {
        this.panelModeSelect.Visible = false;
        this.rbFactory.IsChecked = true;
      }
    }

    protected void OnApplySelected( EventArgs e )
    {
      if ( this.ApplySelected != null )
        this.ApplySelected( this, e );
    }
    protected void OnCancelSelected( EventArgs e )
    {
      if ( this.CancelSelected != null )
        this.CancelSelected( this, e );
    }
    #endregion

    private System.ComponentModel.Container components = null;

    #region Construction and destruction
    public FormatList()
		{
			InitializeComponent();
      // Adds every VerticalRefreshRate value, with its description as the text and the enum value
      // as the item value; FR_60 is preselected so SelectedVesaFormat always finds a selected
      // item.
      foreach ( VerticalRefreshRate rate in Enum.GetValues( typeof( VerticalRefreshRate ) ) )
      {
        this.cbVesaRefresh.Items.Add( new RadListDataItem( rate.GetDescription(), rate ) );
      }
      this.cbVesaRefresh.SelectedValue = VerticalRefreshRate.FR_60;
      this.updateDisplayMode();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    #endregion

    #region User Interface Event handling
    private void lnkFormatApply_Click(object sender, EventArgs e)
    {
      OnApplySelected( EventArgs.Empty );
    }
    private void lnkFormatCancel_Click(object sender, EventArgs e)
    {
      OnCancelSelected( EventArgs.Empty );
    }
    /// <summary>
    /// Both radio buttons share this handler; it ignores the uncheck of the previous button, so
    /// only the newly checked one switches the page.
    /// </summary>
    private void rbFactory_CheckedChanged( object sender, EventArgs e )
    {
      RadRadioButton rb = sender as RadRadioButton;
      if ( rb != null && rb.IsChecked )
      {
        if ( rb == this.rbFactory )
          this.tabs.SelectedPage = this.tabFactory;
        else if ( rb == this.rbVESA )
          this.tabs.SelectedPage = this.tabVESA;
      }
    }
    private void ItemDoubleClick( object sender, ListViewItemEventArgs e )
    {
      OnApplySelected( EventArgs.Empty );
    }
    #endregion

    protected void clearList()
    {
      this.lvFormatList.Items.Clear();
      currentList = null;
    }

    public bool VesaFormatSelected
    {
      // VESA mode is decided by the visible page, not by the radio buttons.
      get { return tabs.SelectedPage == tabVESA; }
    }
    public VesaFormat SelectedVesaFormat
    {
      get
      {
        // A new format is generated from the current editor values on every read.
        return VesaFormats.GenerateVesaFormat( (int)this.udVesaHActive.Value, (int)this.udVesaVActive.Value, this.chkInterlaced.Checked, 
          ((VerticalRefreshRate)cbVesaRefresh.SelectedItem.Value).GetRefreshRate(),
          this.chkVesaReduceBlanking.Checked );
      }
    }

    public object SelectedKey
    {
      get
      {
        // Returns null when no row is selected, otherwise the key that SetList stored in the row's
        // Tag.
        if ( this.lvFormatList.SelectedItems == null || this.lvFormatList.SelectedItems.Count == 0 )
          return null;

        ListViewDataItem li = this.lvFormatList.SelectedItems[0];
        return li.Tag ;
      }
    }
    public SortedList CurrentList
    {
      get { return currentList; }
    }
    /// <summary>
    /// Rows follow the SortedList's key order, and each row's name is taken from its value's type:
    /// FactoryOutputFormat and VideoFormatType values are looked up in name lists, VideoFormat and
    /// InputConfig use their Name, and anything else uses ToString.
    /// </summary>
    public void SetList( SortedList list )
    {
      clearList();
      currentList = list;
      if ( list == null )
        return;

      // The lookup lists are created lazily, at most once per call, and only if a value of that
      // type appears.
      OutputConfigFactorySortedList ofs = null;
      VideoFormatSortedList vfs = null;

      for ( int i = 0; i < list.Count; i++ )
      {
        object key = list.GetKey( i );
        object val = list[key];
        string s;
        
        if ( val is FactoryOutputFormat )
        {
          FactoryOutputFormat vm = (FactoryOutputFormat)val;
          if ( ofs == null )
            ofs = new OutputConfigFactorySortedList();
          s = ofs[vm].Name;
        }
        else if ( val is VideoFormatType )
        {
          VideoFormatType vft = (VideoFormatType)val;
          if ( vfs == null )
            vfs = new VideoFormatSortedList();
          s = vfs[vft].Name;
        }
        else if ( val is VideoFormat )
        {
          VideoFormat v = (VideoFormat)val;
          s = v.Name;
        }
        else if ( val is InputConfig )
        {
          InputConfig ic = (InputConfig)val;
          s = ic.Name;
        }
        else
          s = val.ToString();

        // Each row has two columns, the key text and the name, and its Tag keeps the key object
        // for SelectedKey.
        string[] subItems = new string[] { key.ToString(), s };
        ListViewDataItem item = new ListViewDataItem( s, subItems );
        item.Tag = key;

        this.lvFormatList.Items.Add( item );
        // This index is 0, which is the first row, and it is set again on each pass through the
        // loop.
        this.lvFormatList.SelectedIndex = 0;
        // This is also reset on each pass; an empty list never reaches it.
        this.lvFormatList.AllowEdit = false;
      }
    }

    /// <summary>
    /// Assigning through the property recomputes the editor limits only when the client reports a
    /// different hardware type.
    /// </summary>
    public void GetAndUpdateLocalHardwareType( Vista.SystemManager.Net.SystemMgrClient smc )
    {
      this.HardwareType = smc.GetHardwareType( smc.CurrentAccessType );
    }
  }
}
