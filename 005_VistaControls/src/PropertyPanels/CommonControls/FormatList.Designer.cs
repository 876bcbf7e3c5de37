namespace Vista.Controls.PropertyPanels.CommonControls
{
  partial class FormatList
  {
    /// <summary>
    /// The mode choice (factory list or VESA timing) on top, the two tab pages under it, and the
    /// Apply / Cancel bar at the bottom. A double click on a format applies it too.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelModeSelect = new ControlBaseClasses.ZenrolioRadPanel();
      this.rbFactory = new ControlBaseClasses.ZenrolioRadRadioButton();
      this.rbVESA = new ControlBaseClasses.ZenrolioRadRadioButton();
      this.tabs = new ControlBaseClasses.ZenrolioRadPageView();
      this.tabFactory = new ControlBaseClasses.ZenrolioRadPageViewPage();
      this.tabVESA = new ControlBaseClasses.ZenrolioRadPageViewPage();
      this.lvFormatList = new ControlBaseClasses.ZenrolioRadListView();
      this.label1 = new ControlBaseClasses.ZenrolioRadLabel();
      this.label2 = new ControlBaseClasses.ZenrolioRadLabel();
      this.label3 = new ControlBaseClasses.ZenrolioRadLabel();
      this.udVesaHActive = new ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
      this.udVesaVActive = new ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
      this.cbVesaRefresh = new ControlBaseClasses.ZenrolioRadDropDownList();
      this.chkInterlaced = new ControlBaseClasses.ZenrolioRadCheckBox();
      this.chkVesaReduceBlanking = new ControlBaseClasses.ZenrolioRadCheckBox();
      this.panelApply = new ControlBaseClasses.ZenrolioRadPanel();
      this.btnFormatApply = new System.Windows.Forms.PictureBox();
      this.lnkFormatApply = new ControlBaseClasses.ZenrolioLinkLabel();
      this.btnFormatCancel = new System.Windows.Forms.PictureBox();
      this.lnkFormatCancel = new ControlBaseClasses.ZenrolioLinkLabel();
      this.SuspendLayout();
      // panelModeSelect
      this.rbFactory.Text = "Factory";
      this.rbFactory.Location = new System.Drawing.Point(6, 4);
      this.rbFactory.Size = new System.Drawing.Size(80, 20);
      this.rbFactory.IsChecked = true;
      this.rbFactory.CheckStateChanged += new System.EventHandler(this.rbFactory_CheckedChanged);
      this.rbVESA.Text = "VESA";
      this.rbVESA.Location = new System.Drawing.Point(96, 4);
      this.rbVESA.Size = new System.Drawing.Size(80, 20);
      this.rbVESA.CheckStateChanged += new System.EventHandler(this.rbFactory_CheckedChanged);
      this.panelModeSelect.Controls.Add(this.rbFactory);
      this.panelModeSelect.Controls.Add(this.rbVESA);
      this.panelModeSelect.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelModeSelect.Height = 28;
      this.panelModeSelect.Name = "panelModeSelect";
      // tabFactory: the format list, key and name
      this.lvFormatList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvFormatList.Name = "lvFormatList";
      this.lvFormatList.ViewType = Telerik.WinControls.UI.ListViewType.DetailsView;
      this.lvFormatList.Columns.Add(new Telerik.WinControls.UI.ListViewDetailColumn("ID", "ID"));
      this.lvFormatList.Columns.Add(new Telerik.WinControls.UI.ListViewDetailColumn("Name", "Name"));
      this.lvFormatList.ItemMouseDoubleClick += new Telerik.WinControls.UI.ListViewItemEventHandler(this.ItemDoubleClick);
      this.tabFactory.Controls.Add(this.lvFormatList);
      this.tabFactory.Name = "tabFactory";
      this.tabFactory.Text = "Factory";
      // tabVESA: the timing generator inputs
      this.label1.Text = "H Active:";
      this.label1.Location = new System.Drawing.Point(6, 10);
      this.udVesaHActive.Location = new System.Drawing.Point(90, 8);
      this.udVesaHActive.Size = new System.Drawing.Size(80, 20);
      this.udVesaHActive.Maximum = 8176;
      this.udVesaHActive.Minimum = 128;
      this.udVesaHActive.Value = 1920;
      this.label2.Text = "V Active:";
      this.label2.Location = new System.Drawing.Point(6, 38);
      this.udVesaVActive.Location = new System.Drawing.Point(90, 36);
      this.udVesaVActive.Size = new System.Drawing.Size(80, 20);
      this.udVesaVActive.Maximum = 2880;
      this.udVesaVActive.Minimum = 128;
      this.udVesaVActive.Value = 1080;
      this.label3.Text = "Refresh:";
      this.label3.Location = new System.Drawing.Point(6, 66);
      this.cbVesaRefresh.Location = new System.Drawing.Point(90, 64);
      this.cbVesaRefresh.Size = new System.Drawing.Size(120, 23);
      this.chkInterlaced.Text = "Interlaced";
      this.chkInterlaced.Location = new System.Drawing.Point(6, 96);
      this.chkInterlaced.Size = new System.Drawing.Size(150, 20);
      this.chkVesaReduceBlanking.Text = "Reduced blanking";
      this.chkVesaReduceBlanking.Location = new System.Drawing.Point(6, 120);
      this.chkVesaReduceBlanking.Size = new System.Drawing.Size(150, 20);
      this.tabVESA.Controls.Add(this.label1);
      this.tabVESA.Controls.Add(this.udVesaHActive);
      this.tabVESA.Controls.Add(this.label2);
      this.tabVESA.Controls.Add(this.udVesaVActive);
      this.tabVESA.Controls.Add(this.label3);
      this.tabVESA.Controls.Add(this.cbVesaRefresh);
      this.tabVESA.Controls.Add(this.chkInterlaced);
      this.tabVESA.Controls.Add(this.chkVesaReduceBlanking);
      this.tabVESA.Name = "tabVESA";
      this.tabVESA.Text = "VESA";
      // tabs
      this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabs.Name = "tabs";
      this.tabs.Controls.Add(this.tabFactory);
      this.tabs.Controls.Add(this.tabVESA);
      // panelApply
      this.btnFormatApply.Location = new System.Drawing.Point(6, 6);
      this.btnFormatApply.Size = new System.Drawing.Size(16, 16);
      this.btnFormatApply.Click += new System.EventHandler(this.lnkFormatApply_Click);
      this.lnkFormatApply.Text = "Apply";
      this.lnkFormatApply.Location = new System.Drawing.Point(26, 6);
      this.lnkFormatApply.AutoSize = true;
      this.lnkFormatApply.Click += new System.EventHandler(this.lnkFormatApply_Click);
      this.btnFormatCancel.Location = new System.Drawing.Point(96, 6);
      this.btnFormatCancel.Size = new System.Drawing.Size(16, 16);
      this.btnFormatCancel.Click += new System.EventHandler(this.lnkFormatCancel_Click);
      this.lnkFormatCancel.Text = "Cancel";
      this.lnkFormatCancel.Location = new System.Drawing.Point(116, 6);
      this.lnkFormatCancel.AutoSize = true;
      this.lnkFormatCancel.Click += new System.EventHandler(this.lnkFormatCancel_Click);
      this.panelApply.Controls.Add(this.btnFormatApply);
      this.panelApply.Controls.Add(this.lnkFormatApply);
      this.panelApply.Controls.Add(this.btnFormatCancel);
      this.panelApply.Controls.Add(this.lnkFormatCancel);
      this.panelApply.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelApply.Height = 28;
      this.panelApply.Name = "panelApply";
      // FormatList
      this.Controls.Add(this.tabs);
      this.Controls.Add(this.panelModeSelect);
      this.Controls.Add(this.panelApply);
      this.Name = "FormatList";
      this.Size = new System.Drawing.Size(260, 320);
      this.ResumeLayout(false);
    }
  }
}
