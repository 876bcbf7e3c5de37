using System.Collections.ObjectModel;

namespace Vista.Controls.Grids3.RegisterLists
{
  /// <summary>
  /// One page of a paged register list: the registers whose IDs share a page index.
  /// </summary>
  public class RegisterListPage<T> : PropertyChangedBase where T : class
  {
    private string name;
    public string Name
    {
      get => name;
      set
      {
        if (name != value)
        {
          name = value;
          OnPropertyChanged(nameof(Name));
        }
      }
    }

    private int pageIndex;
    public int PageIndex
    {
      get => pageIndex;
      set
      {
        if (pageIndex != value)
        {
          pageIndex = value;
          OnPropertyChanged(nameof(PageIndex));
        }
      }
    }

    public ObservableCollection<RegisterListObject<T>> Registers { get; } = new ObservableCollection<RegisterListObject<T>>();
  }
}
