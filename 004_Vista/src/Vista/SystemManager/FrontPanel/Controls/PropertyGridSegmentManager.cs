/*
 * Shows the public properties of a selected object on a two-row button segment and edits them from
 * button presses. Assigning SelectedObject builds an ordered, zero-based map of property mappings
 * by reflection, but only when the object's type changes or either value is null. It also forwards
 * the object's PropertyChanged events. UpdateSegment paints one page of that map, with names on
 * the top row and values below. ProcessButtonPress uses the same page arithmetic to turn a press
 * into a page change, an increment, a decrement or a keyboard request, whose completion writes the
 * entered text back to the property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vista.Diagnostics;
using FenvoRix;
using System.ComponentModel;
using Vista.SystemManager.FrontPanel.Bindable;

namespace Vista.SystemManager.FrontPanel.Controls
{
    public class PropertyGridSegmentManager
    {
        /// <summary>
        /// Buttons 0 to 7 form the top row and 8 to 15 the bottom row. When paging is on, the last
        /// button of each row becomes the previous-page and next-page button.
        /// </summary>
        private const int buttonsPerRow = 8;
        private const int pageUpButton = 7;
        private const int pageDownButton = 15;
        /// <summary>
        /// Keyed by contiguous display position from 0, so a page reads the keys from its offset up
        /// to the offset plus the row item count.
        /// </summary>
        private SortedList<int, PropertyMapping> propertyMappings = new SortedList<int, PropertyMapping>();
        private class GroupedPropertyMappings
        {
            public string CategoryName { get; set; }
            public int SortOrder { get; set; }
            public List<PropertyMapping> Properties { get; set; }

            public GroupedPropertyMappings()
            {
                this.CategoryName = string.Empty;
                this.Properties = new List<PropertyMapping>();
                // A category with no explicit order sorts after every category that has one.
                this.SortOrder = int.MaxValue;
            }
        }

        public event PropertyChangedEventHandler SelectedObjectPropertyChanged;
        public event KeyboardStartEventHandler KeyboardEntryRequested;
        protected void OnKeyboardEntryRequested(string entryLabel, KeyboardCallback callback, object state)
        {
            if (KeyboardEntryRequested != null)
                KeyboardEntryRequested(entryLabel, callback, state);
        }

        private object selectedObject;
        public object SelectedObject
        {
            get { return selectedObject; }
            set
            {
                if (selectedObject != value)
                {
                    bool buildMap = false;
                    // A different object of the same type reuses the existing map, because
                    // mappings hold PropertyInfo objects and read values from selectedObject each
                    // time they are used.
                    if ((selectedObject == null) ||
                        (value == null) ||
                        (selectedObject.GetType() != value.GetType()))
                        buildMap = true;
                    // Detaching from the old object before reassigning stops its changes from
                    // being forwarded once it is replaced.
                    if (selectedObject is INotifyPropertyChanged)
                        (selectedObject as INotifyPropertyChanged).PropertyChanged -= new
                            PropertyChangedEventHandler(PropertyGridSegmentManager_PropertyChanged);
                    selectedObject = value;
                    if (selectedObject is INotifyPropertyChanged)
                        (selectedObject as INotifyPropertyChanged).PropertyChanged +=
                            new PropertyChangedEventHandler(PropertyGridSegmentManager_PropertyChanged);
                    if (buildMap)
                    {
                        // Reset before rebuilding, so a page index from a map of another type is
                        // not carried over.
                        CurrentPage = 0;
                        buildPropertyMap();
                    }
                }
            }
        }

        private void PropertyGridSegmentManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (SelectedObjectPropertyChanged != null)
            {
                SelectedObjectPropertyChanged(this, e);
            }
        }

        public int CurrentPage { get; set; }
        public bool PagingRequired
        {
            // More than eight properties need paging, because a row holds eight properties only
            // when it has no page button.
            get { return propertyMappings.Count > buttonsPerRow; }
        }

        public void UpdateSegment(BindableSegment segment)
        {
            // With paging there are 7 slots per page. For 17 properties the pages start at offsets
            // 0, 7 and 14, and on page 2 the slots for indexes 17 to 20 are blanked.
            int rowItemCount = (PagingRequired ? pageUpButton : buttonsPerRow);
            int offset = rowItemCount * CurrentPage;
            for (int i = 0; i < rowItemCount; i++)
            {
                int nameFunctionIndex = i;
                int valueFunctionIndex = i + buttonsPerRow;
                int propertyMapIndex = offset + i;

                PropertyMapping mapping =
                    (propertyMappings.ContainsKey(propertyMapIndex) ? propertyMappings[propertyMapIndex] : null);
                if (mapping == null)
                {
                    // Slots with no mapping are cleared to blank text and Off on both rows.
                    BindableColorButton btn = segment.SetButton(nameFunctionIndex, string.Empty, FrontPanelColors.Off);
                    btn.Function = ButtonFunction.PropertyPanelValueAdjust;
                    btn = segment.SetButton(valueFunctionIndex, string.Empty, FrontPanelColors.Off);
                    btn.Function = ButtonFunction.PropertyPanelValueAdjust;
                }
                else
                {
                    BindableColorButton btn = segment.SetButton(nameFunctionIndex, mapping.GetCondensedName(), FrontPanelColors.Blue3);
                    btn.Function = ButtonFunction.PropertyPanelValueAdjust;
                    btn = segment.SetButton(valueFunctionIndex, mapping.GetCondensedValue(this.selectedObject), FrontPanelColors.Blue3);
                    btn.Function = ButtonFunction.PropertyPanelValueAdjust;
                }
            }
            //user interface has to show arrows on button 15 if paging is true.  if not the value button will be off
            if (PagingRequired)
            {
                // For 17 properties pageCount is ceil(17 / 7) = 3, so next gets
                // ButtonFunction.None on page 2 and previous gets it on page 0.
                int pageCount = (int)Math.Ceiling(propertyMappings.Count / (float)rowItemCount);
                BindableColorButton btn = segment.SetButton(pageUpButton, "-PRV", FrontPanelColors.PageScroll);
                btn.Function = (CurrentPage > 0 ? ButtonFunction.PropertyPanelValueAdjust : ButtonFunction.None);
                btn = segment.SetButton(pageDownButton, "-NXT", FrontPanelColors.PageScroll);
                btn.Function = (CurrentPage < pageCount - 1 ? ButtonFunction.PropertyPanelValueAdjust : ButtonFunction.None);
            }
        }

        /// <summary>
        /// Returns a flag indicating whether the button can be toggled to Off
        /// after the press has been released.
        /// </summary>
        public bool ProcessButtonPress(int buttonIndex)
        {
            // Handle page up and page down buttons
            if (PagingRequired)
            {
                // Page buttons return false. The page limits are shown by UpdateSegment, which
                // sets the boundary button's Function to None.
                if (buttonIndex == pageUpButton)
                {
                    CurrentPage--;
                    return false;
                }
                else if (buttonIndex == pageDownButton)
                {
                    CurrentPage++;
                    return false;
                }
            }
            // are we in the top or bottom row?
            bool topRow = buttonIndex < buttonsPerRow;
            // how many buttons per page based on paging preference
            int rowItemCount = (PagingRequired ? pageUpButton : buttonsPerRow);
            // find the starting property offset for current page
            int offset = rowItemCount * CurrentPage;
            // find the exact property using bottom or top row preference
            int propertyMapIndex = offset + (topRow ? buttonIndex : buttonIndex - buttonsPerRow);
            // Example with paging on page 1: button 10 is on the bottom row at slot 2 with offset
            // 7, so property 9 is decremented.
            PropertyMapping mapping =
                (propertyMappings.ContainsKey(propertyMapIndex) ? propertyMappings[propertyMapIndex] : null);
            // nothing to do here so exit
            if (mapping == null)
                return false;
            // A top-row (name) press increments the value and a bottom-row (value) press
            // decrements it.
            bool incOrInput = topRow;
            // handle text boxes or true / false toggles; they do not get press-and-hold support
            PropertyDisplayType type = mapping.GetDisplayType();
            object currentValue = mapping.GetPropertyValue(this.selectedObject);
            // String properties open the keyboard from either row and return false.
            // onKeyboardEntryComplete applies the edit later, using the mapping passed along as
            // state.
            if (type == PropertyDisplayType.StringEditor)
                OnKeyboardEntryRequested("New " + mapping.PropertyName, onKeyboardEntryComplete, mapping);
            else
            {
                if (incOrInput)
                    return mapping.IncrementValue(this.selectedObject);
                else
                    return mapping.DecrementValue(this.selectedObject);
            }

            return false;
        }

        private void onKeyboardEntryComplete(KeyboardState state)
        {
            if (state.Cancelled)
                return;
            // The mapping sent with the keyboard request comes back here as the state.
            PropertyMapping map = state.State as PropertyMapping;
            if (map == null)
                return;
            try
            {
                // The raw text is assigned through reflection. For a property whose type cannot
                // take a string, SetValue throws, and the exception is only traced.
                map.Property.SetValue(this.selectedObject, state.Text, null);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception setting text value: " + ex.Message, TracingLevel.Warning,
                    this);
            }
        }
        private void buildPropertyMap()
        {
            propertyMappings.Clear();
            if (selectedObject == null)
                return;

            Type t = selectedObject.GetType();

            // Without a detail provider attribute, every public property is shown. With one,
            // ShowUnmarkedProperties decides whether unmarked properties are included.
            FrontPanelDetailProviderAttribute detailProviderAttribute =
                PropertyMapping.FindAttribute(selectedObject, typeof(FrontPanelDetailProviderAttribute)) as
                FrontPanelDetailProviderAttribute;
            // show all properties including those not marked with FrontPanelPropertyAttribute?
            bool showUnmarkedProperties = (detailProviderAttribute == null ||
                detailProviderAttribute.ShowUnmarkedProperties);

            SortedList<string, GroupedPropertyMappings> mappingsByCategory =
                new SortedList<string, GroupedPropertyMappings>();

            // Name order decides which property's CategorySortOrder applies when several in one
            // category set it: the last one wins.
            foreach (PropertyInfo property in t.GetProperties().OrderBy(p => p.Name))
            {
                FrontPanelPropertyAttribute panelAttribute =
                    PropertyMapping.FindAttribute(property, typeof(FrontPanelPropertyAttribute)) as FrontPanelPropertyAttribute;
                // add property if they allow all properties to be displayed or they
                // set an attribute on their property indicating this property should 
                // be displayed
                if (showUnmarkedProperties || (panelAttribute != null))
                {
                    CategoryAttribute catAttribute =
                        PropertyMapping.FindAttribute(property, typeof(CategoryAttribute)) as CategoryAttribute;
                    // Uncategorized properties share the empty-string group.
                    string category = (catAttribute == null ? string.Empty : catAttribute.Category);

                    if (!mappingsByCategory.ContainsKey(category))
                        mappingsByCategory.Add(category, new GroupedPropertyMappings());

                    GroupedPropertyMappings properties = mappingsByCategory[category];
                    if ((panelAttribute != null) && (panelAttribute.CategorySortOrder != null))
                        properties.SortOrder = panelAttribute.CategorySortOrder.Value;
                    properties.Properties.Add(new PropertyMapping(property, panelAttribute));
                }
            }

            // Indexes run contiguously across categories, which the page arithmetic in
            // UpdateSegment and ProcessButtonPress depends on.
            int index = 0;
            // OrderBy is stable, so categories with equal SortOrder keep the SortedList's
            // alphabetical key order. For example, unordered Audio and Video stay in that order
            // after a category ordered 1.
            foreach (GroupedPropertyMappings properties in mappingsByCategory.Values.OrderBy(g => g.SortOrder))
            {
                var mappings =
                    properties.Properties
                    .OrderBy(property => property.SortOrder)
                    .ThenBy(property => property.PropertyName);
                foreach (PropertyMapping m in mappings)
                    propertyMappings.Add(index++, m);
            }

        }
    }
}
