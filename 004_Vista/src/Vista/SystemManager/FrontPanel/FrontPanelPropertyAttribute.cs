/*
 * Marks properties, more than once if needed, with front-panel display hints. Sort order defaults
 * to int.MaxValue and the short name to empty; the category order stays null unless a constructor
 * sets it.
 */
using System;

namespace Vista.SystemManager.FrontPanel
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple=true)]
  public class FrontPanelPropertyAttribute : Attribute
  {
    public bool IsVisible { get; set; }  

    public string ShortName { get; set; }

    public int SortOrder { get; set;}

    public int? CategorySortOrder { get; set; }

    public FrontPanelPropertyAttribute()
    {
      ShortName = string.Empty;
      SortOrder = int.MaxValue;
    }

    public FrontPanelPropertyAttribute(int categorySortOrder)
      :this()
    {
      CategorySortOrder = categorySortOrder;
    }
  }
}
