/*
 * Register list entry that pairs a register with its source data.
 */
using FenvoRix;

namespace Vista.Controls.Grids3.RegisterLists.Model
{
  public class SourceListItem : RegisterListObject<FenvoRix.Source>
  {

  }
}
