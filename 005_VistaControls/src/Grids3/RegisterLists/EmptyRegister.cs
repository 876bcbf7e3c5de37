using FenvoRix;

namespace Vista.Controls.Grids3.RegisterLists
{
  /// <summary>
  /// A free slot of a RegisterListControl; a dragged register dropped on it takes its ID.
  /// </summary>
  public class EmptyRegister : IRegister
  {
    public int RegisterID { get; set; }
  }
}
