/*
 * Holds ElementBase objects in a typed list built on CollectionBase, casting on read and offering
 * a deep-copying Clone. Single-item changes go through the List view, while the AddRange overloads
 * write the InnerList directly.
 */
using System;
using System.Collections;

namespace Vista.SystemManager;

[Serializable]
public class ElementBaseCollection : CollectionBase 
{ 
    public virtual bool IsFixed => false;

    public virtual bool IsReadOnly => false;

    public virtual ElementBase this[int index]
    {
        get
        {
            // The cast throws InvalidCastException for any stored item that is not an ElementBase.
            return (ElementBase)(List[index]);
        }
        set
        {
            List[index] = value;
        }
    }

    public virtual int IndexOf(ElementBase item)
    {
        return List.IndexOf(item);
    }

    public virtual int Add(ElementBase item)
    {
        return List.Add(item);
    }

    public virtual void Remove(ElementBase item)
    {
        List.Remove(item);
    }

    public virtual void CopyTo(Array array, int index)
    {
        List.CopyTo(array, index);
    }

    public virtual void AddRange(ElementBaseCollection collection)
    {
        // InnerList bypasses CollectionBase's OnInsert and OnValidate hooks, so overrides of them
        // see no range adds.
        InnerList.AddRange(collection);
    }

    public virtual void AddRange(ElementBase[] collection)
    {
        InnerList.AddRange(collection);
    }

    public virtual bool Contains(ElementBase item)
    {
        return List.Contains(item);
    }

    public virtual void AddRange(ArrayList elementArray)
    {
        InnerList.AddRange(elementArray);
    }

    public virtual void Insert(int index, ElementBase item)
    {
        List.Insert(index, item);
    }

    public ElementBaseCollection Clone()
    {
        // Each item's Clone result goes in instead of the item itself. The result is a plain
        // ElementBaseCollection even when called on a subclass.
        ElementBaseCollection collection = new();

        foreach(ElementBase item in List)
            collection.Add((ElementBase) item.Clone());

        return collection;
    }	
}
