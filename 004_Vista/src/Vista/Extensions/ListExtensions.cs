using System;
using System.Collections.Generic;
using System.Linq;

namespace Vista.Extensions
{
    #region delegates

    /// <summary>
    /// This delegate is used to get the ID property value of the list item,
    /// allowing the utility methods to match up source and target when necessary.
    /// </summary>
    /// <typeparam name="T">Item type.</typeparam>
    /// <param name="item">Item to query for the ID.</param>
    /// <returns>ID property value.</returns>
    public delegate int ListItemIDHandler<T>(T item);

    /// <summary>
    /// This delegate is used to manually copy item property values from
    /// the source item to the target list item.  The target list item has
    /// been created or found to exist, all that needs to be done is to 
    /// copy the individual property values that should be updated.
    /// </summary>
    /// <typeparam name="T">Item type.</typeparam>
    /// <param name="sourceItem">Item to copy from.</param>
    /// <param name="targetItem">Item to copy into.</param>
    public delegate void ListItemCopyHandler<T>(T sourceItem, T targetItem);

    /// <summary>
    /// This delegate is used to manually copy item property values from
    /// the source item to the target list item.  The target list item has
    /// been created or found to exist, all that needs to be done is to 
    /// copy the individual property values that should be updated.
    /// </summary>
    /// <typeparam name="SourceType">Source item type.</typeparam>
    /// <typeparam name="TargetType">Target item type.</typeparam>
    /// <param name="sourceItem">Item to copy from.</param>
    /// <param name="targetItem">Item to copy into.</param>
    public delegate void ListItemCopyHandler<SourceType, TargetType>(SourceType sourceItem, TargetType targetItem);

    /// <summary>
    /// This delegate is used to manually test item property value equality
    /// for list item comparisons.  
    /// </summary>
    /// <typeparam name="T">Item type.</typeparam>
    /// <param name="item1">First item to compare.</param>
    /// <param name="item2">Second item to compare.</param>
    /// <returns>Equality result.</returns>
    public delegate bool ListItemEqualsHandler<T>(T item1, T item2);

    #endregion

    /// <summary>
    /// This class provides utility methods for managaing lists of objects.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// This method makes sure a list has a specific number of
        /// elements.  If the current count is too high, extra elements
        /// will be removed from the list.  If the current count is too
        /// low, new default elements will be added.
        /// </summary>
        /// <typeparam name="T">List type.</typeparam>
        /// <param name="count">Count to conform to.</param>
        public static void EnsureSize<T>(this IList<T> targetList, int count)
            where T : new()
        {
            //remove unwanted items
            while (targetList.Count > count)
                targetList.RemoveAt(targetList.Count - 1);

            //create additional items
            while (targetList.Count < count)
                targetList.Add(new T());
        }

        /// <summary>
        /// This list method updates the current list with the source
        /// list.  This version of the utility method assumes that the 
        /// list of objects is either primitive (e.g. byte[]) or of value
        /// types (struct), which means the default behavior of just assigning
        /// objects to object index will work.
        /// </summary>
        /// <typeparam name="T">Object type.</typeparam>
        public static void UpdateList<T>(this IList<T> targetList, IList<T> sourceList)
        {
            // A null source leaves the target untouched rather than clearing it, so callers cannot
            // use null to empty a list.
            if (sourceList == null)
                return;

            //get counts
            int sourceCount = sourceList.Count;
            // The target count is captured before the loop, so items appended below are not
            // overwritten on later passes.
            int targetCount = targetList.Count;

            //step through all source properties
            for (int i = 0; i < sourceCount; i++)
                if (i < targetCount)
                    targetList[i] = sourceList[i];
                else
                    targetList.Add(sourceList[i]);

            //remove extra target objects
            while (targetList.Count > sourceCount)
                targetList.RemoveAt(sourceCount);
        }

        /// <summary>
        /// This list method updates the current list with a source list of
        /// another item type.  Items are matched up through the ID finders,
        /// and values are copied one at a time through the copy handler.
        /// </summary>
        /// <typeparam name="TargetType">Target object type.</typeparam>
        /// <typeparam name="SourceType">Source object type.</typeparam>
        public static void UpdateList<TargetType, SourceType>(this IList<TargetType> targetList, IList<SourceType> sourceList,
            ListItemIDHandler<TargetType> targetIDFinder, ListItemIDHandler<SourceType> sourceIDFinder, ListItemCopyHandler<SourceType, TargetType> copyHandler)
            where TargetType : new()
        {
            //make sure we have lists
            if (sourceList == null)
                return;

            //assume objects are derived of class type
            foreach (SourceType sourceItem in sourceList)
                if (sourceItem != null)
                {
                    //get the item id
                    int itemID = sourceIDFinder(sourceItem);

                    //find target item with same ID
                    TargetType targetItem = targetList.FirstOrDefault(item => (targetIDFinder(item) == itemID));
                    // For a value type TargetType, FirstOrDefault returns default(T), never null,
                    // so every source item is appended as a new item; this branch relies on
                    // TargetType being a class.
                    if (targetItem == null)
                    {
                        //create new target object if none was found
                        targetItem = new TargetType();

                        //manually update values
                        copyHandler(sourceItem, targetItem);

                        //add target item to list
                        targetList.Add(targetItem);
                    }
                    else
                    {
                        //update values
                        copyHandler(sourceItem, targetItem);
                    }
                }

            //remove extra items
            int sourceCount = sourceList.Count(item => item != null);
            if (targetList.Count > sourceCount)
            {
                // The trim starts at index 0 and only advances past kept items, so removal does
                // not skip the item shifted into a removed slot.
                int itemIndex = 0;
                // Stops as soon as the count matches the non-null source items, so if the source held
                // duplicate IDs, target items with no matching ID can still remain after the trim.
                while (targetList.Count > sourceCount)
                {
                    //get item ID
                    int targetItemID = targetIDFinder(targetList[itemIndex]);

                    //look for item in source list
                    SourceType sourceItem = sourceList.FirstOrDefault(item => (item != null && sourceIDFinder(item) == targetItemID));
                    // For a reference source type, a null result means no source item carries this
                    // target's ID. Example: source IDs {1,3}, target IDs {1,2,3}: ID 2 is removed
                    // and the loop stops with {1,3}.
                    if (sourceItem == null)
                        targetList.RemoveAt(itemIndex);
                    else
                        itemIndex++;
                }
            }
        }

        /// <summary>
        /// This list method updates the current list with the source
        /// list.  This version of the utility method assumes that the 
        /// list of objects are derived from a base class, and the values
        /// of the objects are copied one at a time through an assignment
        /// handler.  A method name as a string can also be used to extract
        /// a unique identifier for the list item instead of the item index.
        /// </summary>
        /// <typeparam name="T">Object type.</typeparam>
        public static void UpdateList<T>(this IList<T> targetList, IList<T> sourceList, ListItemIDHandler<T> itemIDFinder, ListItemCopyHandler<T> copyHandler)
            where T : new()
        {
            //make sure we have lists
            if (sourceList == null)
                return;

            //check for value type
            if (typeof(T).IsValueType)
            {
                // Value types are matched by position, not ID, because an ID lookup with
                // FirstOrDefault cannot tell a miss from a default-valued item; the ID and copy
                // handlers are ignored here.
                for (int i = 0; i < sourceList.Count; i++)
                {
                    //get source item
                    T sourceItem = sourceList[i];

                    //create new item if it doesnt exists
                    if (i >= targetList.Count)
                        targetList.Add(sourceItem);

                    //update existing item
                    else
                        targetList[i] = sourceItem;
                }

                //trim off extra target items
                while (targetList.Count > sourceList.Count)
                    targetList.RemoveAt(sourceList.Count);
            }
            else
            {
                //assume objects are derived of class type
                foreach (T sourceItem in sourceList)
                    if (sourceItem != null)
                    {
                        //get the item id
                        int itemID = itemIDFinder(sourceItem);

                        //find target item with same ID
                        T targetItem = targetList.FirstOrDefault(item => (itemIDFinder(item) == itemID));
                        // A null result means no target item has this ID; the new item is filled
                        // by the copy handler before it is added, so the list never holds a
                        // half-copied item.
                        if (targetItem == null)
                        {
                            //create new target object if none was found
                            targetItem = new T();

                            //manually update values
                            copyHandler(sourceItem, targetItem);

                            //add target item to list
                            targetList.Add(targetItem);
                        }
                        else
                        {
                            //update values
                            copyHandler(sourceItem, targetItem);
                        }
                    }
            }

            //remove extra items
            int sourceCount = sourceList.Count(item => item != null);
            if (targetList.Count > sourceCount)
            {
                // After the value-type branch the counts already match, so this trim only runs for
                // reference types.
                int itemIndex = 0;
                // Removes target items whose ID is absent from the source, scanning from the front
                // until the counts agree; items with surviving IDs keep their order.
                while (targetList.Count > sourceCount && itemIndex < targetList.Count)
                {
                    //get item ID
                    int targetItemID = itemIDFinder(targetList[itemIndex]);

                    //look for item in source list
                    T sourceItem = sourceList.FirstOrDefault(item => (item != null && itemIDFinder(item) == targetItemID));
                    // The item is kept when some source item has the same ID, even if other source
                    // items share that ID.
                    if (sourceItem == null)
                        targetList.RemoveAt(itemIndex);
                    else
                        itemIndex++;
                }
            }
        }

        /// <summary>
        /// This list method returns true if all items in the target list have matching
        /// entires in the source list, based on the distance for the ID finding method. 
        /// </summary>
        /// <typeparam name="T">Object type.</typeparam>
        public static bool Equals<T>(this IList<T> targetList, IList<T> sourceList, ListItemIDHandler<T> itemIDFinder)
        {
            // Uses each item's own Equals as the comparison; for reference types without an
            // override this compares references, so copies with equal values count as different.
            return Equals(targetList, sourceList, itemIDFinder,
                (item1, item2) => { return item1.Equals(item2); });
        }

        /// <summary>
        /// This list method returns true if all items in the target list have matching
        /// entires in the source list, based on the distance for the ID finding method. 
        /// </summary>
        /// <typeparam name="T">Object type.</typeparam>
        public static bool Equals<T>(this IList<T> targetList, IList<T> sourceList, ListItemIDHandler<T> itemIDFinder, ListItemEqualsHandler<T> equalsHandler)
        {
            //make sure we have lists with the same count
            if (sourceList == null || sourceList.Count != targetList.Count)
                return false;

            //check each source item
            foreach (T sourceItem in sourceList)
            {
                //find corresponding item in target list
                int sourceItemID = itemIDFinder(sourceItem);
                // Matches by ID, so order does not matter; with duplicate IDs each source item is
                // compared only with the first target item carrying that ID.
                T targetItem = targetList.FirstOrDefault(item => (itemIDFinder(item) == sourceItemID));

                //if target doesnt exists, or items are not equal, we fail
                if (targetItem == null || !(equalsHandler != null ? equalsHandler(sourceItem, targetItem) : sourceItem.Equals(targetItem)))
                    return false;
            }

            //assume items are equal
            return true;
        }

        /// <summary>
        /// This method finds and removes an unknown number of list items, depending on
        /// whether the match predicate returns true.
        /// </summary>
        /// <typeparam name="T">List item type.</typeparam>
        /// <param name="predicate"></param>
        public static void RemoveWhere<T>(this List<T> targetList, Func<T, bool> predicate)
        {
            //get indicies of items matching given match
            int[] indicies = Enumerable.Range(0, targetList.Count).Where(index => predicate(targetList[index])).ToArray();

            //remove them from the end first  (don't iterate, it will cause collection changed exception)
            if (indicies != null && indicies.Length > 0)
                foreach (int index in Enumerable.Reverse(indicies))
                    targetList.RemoveAt(index);
        }
    }
}
