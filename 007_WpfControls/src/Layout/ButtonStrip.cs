using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Layout
{
    /// <summary>
    /// A strip of buttons, one per item, laid out side by side in a single row of equal cells.
    /// </summary>
    public class ButtonStrip : ItemsControl
    {
        public ButtonStrip()
        {
            var row = new FrameworkElementFactory(typeof(MinimumCountUniformGrid));
            row.SetValue(MinimumCountUniformGrid.RowsProperty, 1);
            ItemsPanel = new ItemsPanelTemplate(row);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is Button;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new Button();
        }
    }
}
