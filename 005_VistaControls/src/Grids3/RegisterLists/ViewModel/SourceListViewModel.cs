/*
 * Pairs each source register with the source whose name matches the register's name, taken from
 * the client's source list for the current access type.
 */
namespace Vista.Controls.Grids3.RegisterLists.ViewModel
{
  public class SourceListViewModel : RegisterListViewModelBase<FenvoRix.Source>
  {
    public SourceListViewModel()
        : base(FenvoRix.RegTypes.Source, FenvoRix.DataTypes.Sources)
    {
    }

    protected override object GetDataList()
    {
      if (smc == null)
        return null;
      var dataList = smc.GetSources(smc.CurrentAccessType);
      return dataList;
    }

    protected override FenvoRix.Source GetDataFromList(object dataList, FenvoRix.Register targetRegister)
    {
      // Any list that is not a SourceSortedList yields null data.
      if (!(dataList is FenvoRix.SourceSortedList sources))
        return null;
      var source = sources[targetRegister.Name];
      return source;
    }
  }
}
