/*
 * Delegates for copying, comparing and taking an integer ID from list items. The two-type copy
 * form lets the source and target types differ.
 */
namespace Vista.Extensions
{
    public delegate void ListItemCopyHandler<T>(T source, T target);
    public delegate void ListItemCopyHandler<T, U>(T source, U target);
    public delegate bool ListItemEqualsHandler<T>(T item1, T item2);
    public delegate int ListItemIDHandler<T>(T item);
}
