/*
 * A property-panel control for choosing a pixel space, a run of consecutive layers, a start cue
 * and a cue length, with the choices read from a SystemMgrClient. Startup stores the client, but
 * the two drop-down lists are only rebuilt when LayerCount or PixelSpaceID is assigned, so those
 * setters must run after Startup or the lists stay empty. Each public setter raises the updating
 * flag so programmatic changes do not raise SizePositionChanged. The requested start layer and
 * pixel space ID are cached so the selection can be restored each time a list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Telerik;
using Telerik.WinControls;
using Telerik.WinControls.UI;

using Vista.Diagnostics;
using FenvoRix;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.CommonControls
{
  [DefaultEvent( "SizePositionChanged" )]
  public class ElementSizePosition : UserControl, IControl
  {
    /// <summary>
    /// True only while a public setter runs; the element_changed handlers check it so that only
    /// user edits raise SizePositionChanged.
    /// </summary>
    bool updating;
    SystemMgrClient smc;
    /// <summary>
    /// Requested pixel space ID, or -1 for none; setSelectedPixelSpace matches it against item
    /// values after each rebuild.
    /// </summary>
    int selectedPixelSpaceID = -1;
    /// <summary>
    /// Number of consecutive layers each entry in cbLayers covers.
    /// </summary>
    ushort layerCount = 1;
    /// <summary>
    /// Requested zero-based start layer, matched against cbLayers item values.
    /// </summary>
    ushort startLayer;
    private ControlBaseClasses.ZenrolioRadLabel lblLayer;
    private ControlBaseClasses.ZenrolioRadDropDownList cbLayers;
    private ControlBaseClasses.ZenrolioRadLabel label1;
    private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udStartCue;
    private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udCueLength;
    private ControlBaseClasses.ZenrolioRadLabel lblCueLength;
    private ControlBaseClasses.ZenrolioRadDropDownList cbPixelSpace;
    private ControlBaseClasses.ZenrolioRadLabel label2;

    public ElementSizePosition()
    {
      InitializeComponent();
      SetStyle( ControlStyles.SupportsTransparentBackColor, true );
    }
    /// <summary>
    /// The setter shows or hides both the spin editor and its label, while the getter reads only
    /// the spin editor.
    /// </summary>
    [DefaultValue(true)]
    public bool CueLengthVisible
    {
      get { return udCueLength.Visible; }
      set { udCueLength.Visible = lblCueLength.Visible = value; }
    }
    public event EventHandler SizePositionChanged;
    protected void OnSizePositionChanged( EventArgs e )
    {
      if ( this.SizePositionChanged != null )
        this.SizePositionChanged( this, e );
    }

    private System.ComponentModel.Container components = null;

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

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblLayer = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
      this.cbLayers = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
      this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
      this.lblCueLength = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
      this.udStartCue = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
      this.udCueLength = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
      this.cbPixelSpace = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
      this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
      ((System.ComponentModel.ISupportInitialize)(this.lblLayer)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbLayers)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblCueLength)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udStartCue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udCueLength)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbPixelSpace)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
      this.SuspendLayout();
      // 
      // lblLayer
      // 
      this.lblLayer.AutoSize = true;
      this.lblLayer.BackColor = System.Drawing.Color.Transparent;
      this.lblLayer.Enabled = false;
      this.lblLayer.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblLayer.Location = new System.Drawing.Point(2, 36);
      this.lblLayer.Name = "lblLayer";
      this.lblLayer.Size = new System.Drawing.Size(41, 18);
      this.lblLayer.TabIndex = 0;
      this.lblLayer.Text = "Layers:";
      // 
      // cbLayers
      // 
      this.cbLayers.AutoSize = false;
      this.cbLayers.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
      this.cbLayers.Font = new System.Drawing.Font("Segoe UI", 7.5F);
      this.cbLayers.Location = new System.Drawing.Point(64, 36);
      this.cbLayers.MaximumSize = new System.Drawing.Size(1000, 30);
      this.cbLayers.MinimumSize = new System.Drawing.Size(0, 30);
      this.cbLayers.Name = "cbLayers";
      this.cbLayers.Size = new System.Drawing.Size(152, 30);
      this.cbLayers.TabIndex = 2;
      this.cbLayers.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.element_changed);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.BackColor = System.Drawing.Color.Transparent;
      this.label1.Enabled = false;
      this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.label1.Location = new System.Drawing.Point(2, 66);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(59, 18);
      this.label1.TabIndex = 0;
      this.label1.Text = "Start Cue:";
      // 
      // lblCueLength
      // 
      this.lblCueLength.AutoSize = true;
      this.lblCueLength.BackColor = System.Drawing.Color.Transparent;
      this.lblCueLength.Enabled = false;
      this.lblCueLength.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblCueLength.Location = new System.Drawing.Point(2, 99);
      this.lblCueLength.Name = "lblCueLength";
      this.lblCueLength.Size = new System.Drawing.Size(70, 18);
      this.lblCueLength.TabIndex = 0;
      this.lblCueLength.Text = "Cue Length:";
      // 
      // udStartCue
      // 
      this.udStartCue.AutoSize = false;
      this.udStartCue.Font = new System.Drawing.Font("Segoe UI", 7.5F);
      this.udStartCue.Location = new System.Drawing.Point(64, 64);
      this.udStartCue.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.udStartCue.MaximumSize = new System.Drawing.Size(1000, 28);
      this.udStartCue.MinimumSize = new System.Drawing.Size(0, 28);
      this.udStartCue.Name = "udStartCue";
      this.udStartCue.Size = new System.Drawing.Size(152, 28);
      this.udStartCue.TabIndex = 3;
      this.udStartCue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this.udStartCue.TextBoxBackColor = System.Drawing.Color.Empty;
      this.udStartCue.ValueChanged += new System.EventHandler(this.element_changed);
      // 
      // udCueLength
      // 
      this.udCueLength.AutoSize = false;
      this.udCueLength.Font = new System.Drawing.Font("Segoe UI", 7.5F);
      this.udCueLength.Location = new System.Drawing.Point(64, 98);
      this.udCueLength.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.udCueLength.MaximumSize = new System.Drawing.Size(1000, 28);
      this.udCueLength.MinimumSize = new System.Drawing.Size(0, 28);
      this.udCueLength.Name = "udCueLength";
      this.udCueLength.Size = new System.Drawing.Size(152, 28);
      this.udCueLength.TabIndex = 4;
      this.udCueLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this.udCueLength.TextBoxBackColor = System.Drawing.Color.Empty;
      this.udCueLength.ValueChanged += new System.EventHandler(this.element_changed);
      // 
      // cbPixelSpace
      // 
      this.cbPixelSpace.AutoSize = false;
      this.cbPixelSpace.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
      this.cbPixelSpace.Font = new System.Drawing.Font("Segoe UI", 7.5F);
      this.cbPixelSpace.Location = new System.Drawing.Point(64, 2);
      this.cbPixelSpace.MaximumSize = new System.Drawing.Size(1000, 30);
      this.cbPixelSpace.MinimumSize = new System.Drawing.Size(0, 30);
      this.cbPixelSpace.Name = "cbPixelSpace";
      this.cbPixelSpace.Size = new System.Drawing.Size(152, 30);
      this.cbPixelSpace.TabIndex = 1;
      this.cbPixelSpace.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.element_changed);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.BackColor = System.Drawing.Color.Transparent;
      this.label2.Enabled = false;
      this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.label2.Location = new System.Drawing.Point(2, 5);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(61, 18);
      this.label2.TabIndex = 0;
      this.label2.Text = "PixelSpace:";
      // 
      // ElementSizePosition
      // 
      this.Controls.Add(this.udStartCue);
      this.Controls.Add(this.cbLayers);
      this.Controls.Add(this.lblLayer);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.udCueLength);
      this.Controls.Add(this.cbPixelSpace);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.lblCueLength);
      this.Name = "ElementSizePosition";
      this.Size = new System.Drawing.Size(218, 135);
      ((System.ComponentModel.ISupportInitialize)(this.lblLayer)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbLayers)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblCueLength)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udStartCue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udCueLength)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbPixelSpace)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region IControl Members

    /// <summary>
    /// Drops any previous client before storing the new one; no list is rebuilt here.
    /// </summary>
    public void Startup( SystemMgrClient smc )
    {
      Shutdown();
      this.smc = smc;
    }

    public void Shutdown()
    {
      smc = null;
    }
    #endregion

    void updateLayerList()
    {
      List<RadListDataItem> lst = new List<RadListDataItem>();

      // This runs before the null check, so the label follows LayerCount even when there is no
      // client.
      this.lblLayer.Text = LayerCount > 1 ? "Layers:" : "Layer:";
      this.cbLayers.Items.Clear();
      if ( smc == null )
        return;

      // The bound lc - (layerCount - 1) keeps the last start layer able to hold every layer, e.g.
      // lc=4, layerCount=2 gives starts 0..2.
      int lc = smc.GetLayerCount( smc.CurrentAccessType );
      for ( ushort i = 0; i < lc - ( layerCount - 1 ); i ++ )
      { // Build array of available layers starting with layer i through layerCount
        StringBuilder sb = new StringBuilder();
        sb.Append( "Layer " );
        for ( int j = 0; j < layerCount; j ++ )
        {
          // Item text is one-based and the item value is the zero-based start; for layerCount=3
          // and i=0 the separators give "Layer 1, 2 and 3".
          sb.Append( i + j + 1 );
          if ( layerCount - j > 2 )
            sb.Append( ", " );
          else if ( layerCount - j > 1 )
            sb.Append( " and " );
        }
        lst.Insert( 0, new RadListDataItem( sb.ToString(), (int)i ) ); // Insert at 0 so last items are first
      }
      this.cbLayers.Items.AddRange( lst );
      // Reselects the cached start layer in the new items.
      setStartLayer();
    }
    void updatePixelSpaceList()
    {
      List<RadListDataItem> lst = new List<RadListDataItem>();
      this.cbPixelSpace.Items.Clear();
      if ( smc == null )
        return;

      DrawingData ddata = smc.GetDrawingData( smc.CurrentAccessType );
      var pixelSpaceList = ddata.PixelSpaces.Values;
      // Returning here leaves the list empty and skips setSelectedPixelSpace.
      if ( pixelSpaceList == null || pixelSpaceList.Count == 0 )
        return;
      for ( ushort i = 0; i < pixelSpaceList.Count; i ++ )
      {
        PixelSpace ps = pixelSpaceList[i];
        // Pixel spaces whose ID is among the values of PreviewPixelSpaceIDs are skipped; every
        // other item shows "ID - Name" and carries the ID as its value.
        if ( ddata.PreviewPixelSpaceIDs.ContainsValue( ps.ID ) )
          continue; // Don't add preview pixel spaces
        lst.Add( new RadListDataItem( string.Format( "{0} - {1}", ps.ID, ps.Name ), ps.ID ) );
      }
      this.cbPixelSpace.Items.AddRange( lst );
      setSelectedPixelSpace();
    }
    void setStartLayer()
    {
      // Linear search for the item whose value equals startLayer; if none matches, for instance
      // when a larger LayerCount removed that start, the selection and text are cleared.
      foreach ( RadListDataItem rdi in cbLayers.Items )
      {
        if ( (int)rdi.Value == startLayer )
        {
          this.cbLayers.SelectedItem = rdi;
          return;
        }
      }
      this.cbLayers.SelectedItem = null;
      this.cbLayers.Text = string.Empty;
    }
    void setSelectedPixelSpace()
    {
      foreach ( RadListDataItem rdi in cbPixelSpace.Items )
      {
        if ( (int)rdi.Value == selectedPixelSpaceID )
        {
          this.cbPixelSpace.SelectedItem = rdi;
          return;
        }
      }
      this.cbPixelSpace.SelectedItem = null;
      this.cbPixelSpace.Text = null;
    }

    public ushort StartCue
    {
      // Negative spin values read as 0 before the cast to ushort.
      get { return udStartCue.Value <= 0 ? (ushort)0 : (ushort)udStartCue.Value; }
      set
      {
        this.updating = true;
        // Clamps into the editor's Minimum..Maximum range; with the designer's Maximum of 65535,
        // which equals ushort.MaxValue, the upper branch only matters if Maximum is lowered.
        if ( value < this.udStartCue.Minimum )
          udStartCue.Value = udStartCue.Minimum;
        else if (value > this.udStartCue.Maximum )
          this.udStartCue.Value = this.udStartCue.Maximum;
        else
          this.udStartCue.Value = value;
        this.updating = false;
      }
    }
    public ushort StartLayer
    {
      // Returns 0 when nothing is selected, which looks the same as a selected first layer.
      get { return (ushort)( this.cbLayers.SelectedItem == null? 0 : (int)this.cbLayers.SelectedItem.Value ); }
      set
      {
        this.updating = true;
        this.startLayer = value;
        setStartLayer();
        this.updating = false;
      }
    }
    public int PixelSpaceID
    {
      // Returns -1 when nothing is selected.
      get { return this.cbPixelSpace.SelectedItem == null ? -1 : (int)this.cbPixelSpace.SelectedItem.Value; }
      set
      {
        this.updating = true;
        this.selectedPixelSpaceID = value;
        // Rebuilds the whole list from the client, not only the selection.
        updatePixelSpaceList();
        this.updating = false;
      }
    }
    public ushort CueLength
    {
      get { return (ushort)this.udCueLength.Value; }
      set
      {
        this.updating = true;
        this.udCueLength.Value = value;
        this.updating = false;
      }
    }
    public ushort LayerCount
    {
      get { return this.layerCount; }
      set
      {
        this.updating = true;
        this.layerCount = value;
        this.updateLayerList();
        this.updating = false;
      }
    }

    #region Event handlers
    /// <summary>
    /// Two overloads are needed because the spin editors raise a plain EventHandler and the
    /// drop-downs raise PositionChanged.
    /// </summary>
    private void element_changed( object sender, EventArgs e )
    {
      if ( !updating )
        OnSizePositionChanged( EventArgs.Empty );
    }
    private void element_changed( object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e )
    {
      if ( !updating )
        OnSizePositionChanged( EventArgs.Empty );
    }
    #endregion
  }
}
