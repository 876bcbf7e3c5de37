/*
 * Finds Telerik list items by Value using object.Equals, so null matches a null Value;
 * GetItemByValue returns the first match or null.
 */
using System.Linq;
using Telerik.WinControls.UI;

namespace Vista.Controls.Extensions {
   public static class UIExtensions {
      public static bool ContainsValue(this RadListDataItemCollection items, object value) =>
         items.Any(i => Equals(i.Value, value));

      public static RadListDataItem GetItemByValue(this RadListDataItemCollection items, object value) =>
         items.FirstOrDefault(i => Equals(i.Value, value));
   }
}
