/*
 * Builds a paged view model of registers for one register type, each paired with data that a
 * subclass fetches. Startup stores the system manager client and rebuilds, and Shutdown drops the
 * client and empties the pages. A data-change notification rebuilds only when its change flags
 * include this model's data type. Each rebuild groups registers into pages by the page index that
 * RegisterListObject derives from the register ID.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenvoRix;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids3.RegisterLists
{
  public abstract class PagedRegisterListViewModelBase<T> : PropertyChangedBase, IControl, IControlClientDataObjectChangedConsumer where T : class
  {
    protected Vista.SystemManager.Net.SystemMgrClient smc;

    protected readonly FenvoRix.RegTypes registerType;
    protected readonly FenvoRix.DataTypes dataType;

    protected PagedRegisterListViewModelBase(FenvoRix.RegTypes registerType, FenvoRix.DataTypes dataType)
    {
      this.registerType = registerType;
      this.dataType = dataType;
    }

    protected abstract object GetDataList();
    protected abstract T GetDataFromList(object dataList, FenvoRix.Register targetRegister);
    /// <summary>
    /// Clears first, so a missing client, register list or data list leaves zero pages rather than
    /// stale ones.
    /// </summary>
    protected void RefreshData()
    {
      registerPages.Clear();
      if (smc == null)
        return;

      var dataList = GetDataList();
      var regList = smc.GetRegisterList(smc.CurrentAccessType, registerType);
      if (regList == null || dataList == null)
        return;
      
      // Rebuild the list of registers with associated data.
      foreach (FenvoRix.Register regItem in regList.Values)
      {
        var regDataObject = new RegisterListObject<T>();
        regDataObject.Register = regItem;
        regDataObject.Data = GetDataFromList(dataList, regItem);
          
        // Find the page with the specified key.
        var page = registerPages.FirstOrDefault(p => p.PageIndex == regDataObject.PageIndex);
        if (page == null)
        {
          // Create a new page with specified key.
          page = new RegisterListPage<T>() { Name = "Temp", PageIndex = regDataObject.PageIndex };
          registerPages.Add(page);
        }

        // Add new register instance to page.
        page.Registers.Add(regDataObject);
      }
    }

    private ObservableCollection<RegisterListPage<T>> registerPages = new ObservableCollection<RegisterListPage<T>>();
    /// <summary>
    /// List of Register element Visibilities, styles and text blocks that can be bound directly to the grid.
    /// </summary>
    public ObservableCollection<RegisterListPage<T>> RegisterPages
    {
      get => registerPages;
      set
      {
        if (registerPages != value)
        {
          registerPages = value;
          OnPropertyChanged(nameof(RegisterPages));
        }
      }
    }


    #region IControl
    public void Startup(Vista.SystemManager.Net.SystemMgrClient smc)
    {
      // Clearing first means a repeated Startup never mixes pages from the previous client.
      Shutdown();

      this.smc = smc;
      RefreshData();
    }

    public void Shutdown()
    {
      smc = null;
      registerPages.Clear();
    }
    #endregion

    #region IControlClientDataObjectChangedConsumer
    public void OnDataObjectChanged(DataObjectChangedEventArgs e)
    {
      if (e.ChangeTypes.HasFlag(dataType))
        RefreshData();
    }
    #endregion
  }
}
