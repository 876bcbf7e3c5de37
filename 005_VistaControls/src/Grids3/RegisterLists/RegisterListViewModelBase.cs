/*
 * Keeps a flat observable list of registers of one register type, each paired with data that a
 * subclass looks up. Startup stores the client and rebuilds, and Shutdown drops the client and
 * empties the list. A data-change notification rebuilds only when its flags include this model's
 * data type.
 */
using System.Windows;
using FenvoRix;
using Vista.Collections;
using Vista.SystemManager.Net;
using Vista.SystemManager;
using Vista.Collections;
using Application = System.Windows.Application;

namespace Vista.Controls.Grids3.RegisterLists
{
    public abstract class RegisterListViewModelBase<T> : PropertyChangedBase, IControl, IControlClientDataObjectChangedConsumer where T : class
  {
    protected Vista.SystemManager.Net.SystemMgrClient smc;

    protected readonly FenvoRix.RegTypes registerType;
    protected readonly FenvoRix.DataTypes dataType;

    protected RegisterListViewModelBase(FenvoRix.RegTypes registerType, FenvoRix.DataTypes dataType)
    {
      this.registerType = registerType;
      this.dataType = dataType;
    }

    #region Design Support

    private void loadDemoData()
    {
    }
    #endregion

    protected abstract object GetDataList();
    protected abstract T GetDataFromList(object dataList, FenvoRix.Register targetRegister);
    /// <summary>
    /// Clears before any check, so a missing client or a null register or data list leaves the list
    /// empty; registers are added in the order of the register list's values.
    /// </summary>
    protected virtual void RefreshData()
    {
      Registers.Clear();

      if (smc == null)
        return;
      var dataList = GetDataList();
      var regList = smc.GetRegisterList(smc.CurrentAccessType, registerType);
      if (regList == null || dataList == null)
        return;

      // Rebuild the list of registers with associated data.
      foreach (FenvoRix.Register register in regList.Values)
      {
        var regDataObject = new RegisterListObject<T>();
        regDataObject.Register = register;
        regDataObject.Data = GetDataFromList(dataList, register);
        Registers.Add(regDataObject);
      }
    }

    protected virtual void RefreshItem(Vista.SystemManager.DrawingData drawingData, RegisterListObject<T> item)
    {
    }

    /// <summary>
    /// Readonly and exposed without a setter, so bindings keep the same collection instance across
    /// every rebuild.
    /// </summary>
    private readonly NotifyingObservableCollection<RegisterListObject<T>> registers = new NotifyingObservableCollection<RegisterListObject<T>>();

    /// <summary>
    /// List of Register element Visibilities, styles and text blocks that can be bound directly to the grid.
    /// </summary>
    public NotifyingObservableCollection<RegisterListObject<T>> Registers
    {
      get
      {
        return registers;
      }
    }


    #region IControl
    public void Startup(Vista.SystemManager.Net.SystemMgrClient smc)
    {
      // Calling Shutdown first discards the previous client and its entries before the new client
      // is used.
      Shutdown();

      this.smc = smc;
      RefreshData();
    }

    public void Shutdown()
    {
      smc = null;
      Registers.Clear();
    }
    #endregion

    #region IControlClientDataObjectChangedConsumer
    public void OnDataObjectChanged(DataObjectChangedEventArgs e)
    {
      // Any matching notification triggers a full rebuild rather than an update of single items.
      if (e.ChangeTypes.HasFlag(dataType))
        RefreshData();
    }
    #endregion
  }
}
