using System;

namespace Vista.Runtime.Serialization
{
    /// <summary>
    /// Marks a collection field or property for regular XML serialization: ElementType is the
    /// type of its items, KeyType the type of the keys of a keyed collection (null for a list),
    /// and StoreType asks for each item's own type to be written so mixed items read back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RegularXmlArrayAttribute : Attribute
    {
        public RegularXmlArrayAttribute(Type elementType)
        {
            ElementType = elementType;
        }

        public RegularXmlArrayAttribute(Type elementType, Type keyType)
        {
            ElementType = elementType;
            KeyType = keyType;
        }

        public RegularXmlArrayAttribute(bool storeType)
        {
            StoreType = storeType;
        }

        public RegularXmlArrayAttribute(bool storeType, Type keyType)
        {
            StoreType = storeType;
            KeyType = keyType;
        }

        public Type ElementType { get; set; }

        public Type KeyType { get; set; }

        public bool StoreType { get; set; }
    }
}
