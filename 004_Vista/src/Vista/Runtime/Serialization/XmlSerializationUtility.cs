/*
 * Turns object graphs into nested XML elements and back by reflection over the members a
 * SerializerState catalogs for each type. WriteInstance starts a recursion in which writeMembers
 * hands each member to writeValue. writeValue picks text, Item children or another writeMembers
 * round from the category TypeConverter.InstanceType gives, carrying a depth count and a list of
 * the reference objects on the current chain. Reading mirrors this: readMembers finds the child
 * element named after each member, and readValue rebuilds the value, reusing a compatible existing
 * collection or object so members without a setter can be filled in place. Both sides share the
 * attribute lookups, reflection access and type-name handling below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

using Vista.Diagnostics;

namespace Vista.Runtime.Serialization
{
    /// <summary>
    /// The reader and writer behind RegularXmlSerializer. An object is written as one child
    /// element per public field and read/write property, named after the member; members marked
    /// RegularXmlSerializable(false), XmlIgnore or NonSerialized are left out, and so are null
    /// values. Values that TypeConverter writes as text (numbers, strings, enums, colours,
    /// rectangles...) are the element's text; arrays, lists and dictionaries hold one "Item"
    /// element per entry (a dictionary entry carries its key in a "key" attribute); any other
    /// object holds its own members. When a value's type is not the declared one (or the member
    /// asks for it with RegularXmlInstance(StoreType = true) or RegularXmlArray StoreType), the
    /// element carries a "type" attribute so it reads back as the same type.
    /// </summary>
    public static class XmlSerializationUtility
    {
        /// <summary>
        /// Both writing and reading use exactly these names, so XML built with other names will not
        /// read back.
        /// </summary>
        private const string ItemElement = "Item";
        private const string KeyAttribute = "key";
        private const string KeyTypeAttribute = "keyType";
        private const string TypeAttribute = "type";

        /// <summary>
        /// Nesting deeper than this is not written, which stops runaway object graphs.
        /// </summary>
        private const int MaxDepth = 32;

        /// <summary>
        /// Whether a member (or, with a null member, a type) takes part: a RegularXmlSerializable
        /// attribute on the member decides first, then one on the type, else defaultValue.
        /// </summary>
        public static bool IsSerializable(MemberInfo member, Type type, bool defaultValue)
        {
            // The member's attribute wins, and the type is looked up only when the member carries
            // none.
            RegularXmlSerializableAttribute attr = null;
            if (member != null)
                attr = (RegularXmlSerializableAttribute)Attribute.GetCustomAttribute(member, typeof(RegularXmlSerializableAttribute), true);
            if (attr == null && type != null)
                attr = (RegularXmlSerializableAttribute)Attribute.GetCustomAttribute(type, typeof(RegularXmlSerializableAttribute), true);

            return attr != null ? attr.Serializable : defaultValue;
        }

        #region Writing

        /// <summary>
        /// Writes the members of graph as children of the element the writer is in.
        /// </summary>
        public static void WriteInstance(SerializerState state, object graph, bool throwErrors)
        {
            // A null graph writes nothing, leaving the writer's current element empty.
            if (graph == null)
                return;

            // Each top-level call gets a fresh path list and depth 0, so cycle tracking never
            // spans two calls.
            writeMembers(state, graph, throwErrors, 0, new List<object>());
        }

        private static void writeMembers(SerializerState state, object graph, bool throwErrors, int depth, List<object> path)
        {
            // Members come from the catalog for the runtime type, so a subclass's extra members
            // are written even when the declared type is a base.
            CatalogedMemberTypeInfo info = state.GetKnownTypeInfo(graph.GetType());
            foreach (MemberInfo member in info.TypeMembers)
            {
                Type memberType;
                // isCandidate also yields the declared type that writeValue compares with the
                // runtime type to decide on a type attribute.
                if (!isCandidate(member, out memberType, true))
                    continue;

                // A member that fails is caught here; with throwErrors false it is traced as a
                // warning and the remaining members are still written.
                try
                {
                    object value = getValue(member, graph);
                    writeValue(state, member.Name, value, memberType, member, null, null, throwErrors, depth, path);
                }
                catch (Exception ex)
                {
                    if (throwErrors)
                        throw;
                    TraceQueue.Trace("Unable to serialize " + graph.GetType().Name + "." + member.Name + ": " + ex.Message, TracingLevel.Warning);
                }
            }
        }

        private static void writeValue(SerializerState state, string name, object value, Type declaredType, MemberInfo member, object key, Type declaredKeyType, bool throwErrors, int depth, List<object> path)
        {
            // Null values, types that isExcludedType rejects and anything deeper than MaxDepth
            // produce no element at all. Depth is 0 for the members of the graph given to
            // WriteInstance and grows by one per nested object or collection, so 33 is the first
            // level dropped.
            if (value == null || depth > MaxDepth || isExcludedType(value.GetType()))
                return;

            Type type = value.GetType();
            // Only reference objects are tracked in path, since a value type cannot lead back to
            // itself through a reference chain.
            bool reference = !type.IsValueType;
            // path holds just the ancestors of the current value, so an object met again below
            // itself is left out to end the cycle. An object shared by two siblings is written in
            // full both times.
            if (reference && path.Contains(value))
                return;

            XmlTextWriter writer = state.Writer;
            writer.WriteStartElement(name);
            // A key is passed only for dictionary entries and is written as text. keyType is added
            // when the declared key type is unknown or differs: a Hashtable entry with key 5 gets
            // key="5" plus a keyType naming Int32, while a Dictionary<string, int> entry with key
            // "a" gets only key="a".
            if (key != null)
            {
                writer.WriteAttributeString(KeyAttribute, TypeConverter.ToString(key));
                if (declaredKeyType == null || declaredKeyType != key.GetType())
                    writer.WriteAttributeString(KeyTypeAttribute, typeName(key.GetType()));
            }
            // Example: an int held in a List<object> has the declared type object, so its Item
            // gets a type attribute naming System.Int32 and readValue parses it as an int.
            if (type != declaredType || storeType(member))
                writer.WriteAttributeString(TypeAttribute, typeName(type));

            // The category of the runtime type, not of the declared one, chooses the layout;
            // readValue repeats the choice after reading the type attribute.
            switch (TypeConverter.InstanceType(type))
            {
                case InstanceTypes.BaseType:
                    writer.WriteString(TypeConverter.ToString(value));
                    break;

                case InstanceTypes.Dictionary:
                    {
                        // For a Dictionary<string, int> this gives int for the values and string
                        // for the keys, unless a RegularXmlArray attribute on the member names
                        // other types.
                        Type valueType = getElementType(member, type);
                        Type keyType = getKeyType(member, type);
                        // The collection is pushed as an ancestor while its entries are written
                        // and popped afterwards, keeping path a stack of the current chain.
                        path.Add(value);
                        foreach (DictionaryEntry entry in (IDictionary)value)
                            writeValue(state, ItemElement, entry.Value, valueType, member, entry.Key, keyType, throwErrors, depth + 1, path);
                        path.RemoveAt(path.Count - 1);
                    }
                    break;

                case InstanceTypes.Array:
                case InstanceTypes.List:
                    {
                        // The same member is passed down, so its RegularXmlArray attribute,
                        // including StoreType, applies to each item.
                        Type itemType = getElementType(member, type);
                        path.Add(value);
                        foreach (object item in (IEnumerable)value)
                            writeValue(state, ItemElement, item, itemType, member, null, null, throwErrors, depth + 1, path);
                        path.RemoveAt(path.Count - 1);
                    }
                    break;

                default:
                    // Any other object becomes a nested group of member elements through
                    // writeMembers, one level deeper.
                    if (reference)
                        path.Add(value);
                    writeMembers(state, value, throwErrors, depth + 1, path);
                    if (reference)
                        path.RemoveAt(path.Count - 1);
                    break;
            }

            writer.WriteEndElement();
        }

        #endregion

        #region Reading

        /// <summary>
        /// Reads a new instance of type from the members below element.
        /// </summary>
        public static object ReadInstance(DeserializerState state, XmlElement element, Type type, bool throwErrors)
        {
            // createInstance accepts a non-public parameterless constructor; a type without one
            // makes Activator throw here, outside any per-member catch.
            object instance = createInstance(type);
            return ReadInstance(state, element, instance, throwErrors);
        }

        /// <summary>
        /// Fills instance from the members below element; members with no element keep their
        /// value, or take the Default of their RegularXmlSerializable attribute when it has one.
        /// </summary>
        public static object ReadInstance(DeserializerState state, XmlElement element, object instance, bool throwErrors)
        {
            // A missing element leaves the instance untouched, and a null instance comes back as
            // null.
            if (element == null || instance == null)
                return instance;

            return readMembers(state, element, instance, throwErrors);
        }

        private static object readMembers(DeserializerState state, XmlElement element, object instance, bool throwErrors)
        {
            // As when writing, members come from the catalog for the instance's runtime type.
            CatalogedMemberTypeInfo info = state.GetKnownTypeInfo(instance.GetType());
            foreach (MemberInfo member in info.TypeMembers)
            {
                Type memberType;
                if (!isCandidate(member, out memberType, false))
                    continue;

                try
                {
                    // Only the first direct child whose local name equals the member name counts,
                    // and namespaces are ignored.
                    XmlElement child = findChild(element, member.Name);
                    if (child == null)
                    {
                        RegularXmlSerializableAttribute attr = (RegularXmlSerializableAttribute)Attribute.GetCustomAttribute(member, typeof(RegularXmlSerializableAttribute), true);
                        // The Default text is parsed into the member's declared type by
                        // TypeConverter.FromString; a member that cannot be set keeps whatever it
                        // already holds.
                        if (attr != null && attr.Default != null && canSet(member))
                            setValue(member, instance, TypeConverter.FromString(memberType, attr.Default));
                        continue;
                    }

                    // The current value goes to readValue so collections and objects behind
                    // getter-only properties can be filled in place rather than replaced.
                    object current = getValue(member, instance);
                    object value = readValue(state, child, memberType, member, current, throwErrors);
                    // For a getter-only property the value was filled in place, so skipping the
                    // set loses nothing.
                    if (canSet(member))
                        setValue(member, instance, value);
                }
                catch (Exception ex)
                {
                    if (throwErrors)
                        throw;
                    TraceQueue.Trace("Unable to deserialize " + instance.GetType().Name + "." + member.Name + ": " + ex.Message, TracingLevel.Warning);
                }
            }
            return instance;
        }

        private static object readValue(DeserializerState state, XmlElement element, Type declaredType, MemberInfo member, object existing, bool throwErrors)
        {
            Type type = declaredType;
            // A type attribute overrides the declared type; if its name cannot be resolved, the
            // declared type is used rather than failing.
            string storedType = element.GetAttribute(TypeAttribute);
            if (!string.IsNullOrEmpty(storedType))
                type = resolveType(storedType) ?? declaredType;

            switch (TypeConverter.InstanceType(type))
            {
                case InstanceTypes.BaseType:
                    return TypeConverter.FromString(type, element.InnerText);

                case InstanceTypes.Array:
                    {
                        // The element type comes from the array type alone, with no
                        // RegularXmlArray lookup, and a new array is always created with as many
                        // slots as there are Item children.
                        Type itemType = type.GetElementType();
                        List<XmlElement> items = childItems(element);
                        Array array = Array.CreateInstance(itemType, items.Count);
                        for (int i = 0; i < items.Count; i++)
                            array.SetValue(readValue(state, items[i], itemType, member, null, throwErrors), i);
                        return array;
                    }

                case InstanceTypes.Dictionary:
                    {
                        // A compatible existing dictionary is cleared and refilled, which keeps
                        // the instance held by a getter-only property; otherwise a new one is
                        // created.
                        IDictionary dictionary = (existing != null && type.IsInstanceOfType(existing)) ? (IDictionary)existing : (IDictionary)createInstance(type);
                        dictionary.Clear();
                        // With no generic or attribute key type, as for a Hashtable, keys are read
                        // as strings unless an entry carries keyType.
                        Type keyType = getKeyType(member, type) ?? typeof(string);
                        Type valueType = getElementType(member, type);
                        foreach (XmlElement item in childItems(element))
                        {
                            string storedKeyType = item.GetAttribute(KeyTypeAttribute);
                            Type itemKeyType = string.IsNullOrEmpty(storedKeyType) ? keyType : (resolveType(storedKeyType) ?? keyType);
                            object key = TypeConverter.FromString(itemKeyType, item.GetAttribute(KeyAttribute));
                            // Assigning through the indexer means a repeated key keeps the last
                            // entry's value instead of throwing.
                            dictionary[key] = readValue(state, item, valueType, member, null, throwErrors);
                        }
                        return dictionary;
                    }

                case InstanceTypes.List:
                    {
                        object list = (existing != null && type.IsInstanceOfType(existing)) ? existing : createInstance(type);
                        Type itemType = getElementType(member, type);
                        IList ilist = list as IList;
                        // A type that is not an IList, such as a HashSet<T>, is driven by
                        // reflection through a public Add taking the item type and a parameterless
                        // Clear.
                        MethodInfo add = ilist == null ? type.GetMethod("Add", new Type[] { itemType }) : null;
                        if (ilist != null)
                            ilist.Clear();
                        else
                            type.GetMethod("Clear", Type.EmptyTypes).Invoke(list, null);

                        foreach (XmlElement item in childItems(element))
                        {
                            object value = readValue(state, item, itemType, member, null, throwErrors);
                            if (ilist != null)
                                ilist.Add(value);
                            else
                                add.Invoke(list, new object[] { value });
                        }
                        return list;
                    }

                default:
                    {
                        // Value types always get a fresh instance, so members absent from the XML
                        // take default values instead of the current ones; a compatible reference
                        // object is filled in place.
                        object instance = (existing != null && !type.IsValueType && type.IsInstanceOfType(existing)) ? existing : createInstance(type);
                        return readMembers(state, element, instance, throwErrors);
                    }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Fields and properties that can be written (and, reading, set or filled in place).
        /// </summary>
        private static bool isCandidate(MemberInfo member, out Type memberType, bool writing)
        {
            // Fields qualify unless static, const or NonSerialized; properties need a public
            // getter and no index parameters.
            memberType = null;
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;
            if (field != null)
            {
                if (field.IsStatic || field.IsLiteral || field.IsNotSerialized)
                    return false;
                memberType = field.FieldType;
            }
            else if (property != null)
            {
                if (property.GetIndexParameters().Length > 0 || property.GetGetMethod() == null)
                    return false;
                memberType = property.PropertyType;
                // A property with no setter can only be filled in place, so only collections
                // and other reference objects are taken.
                if (property.GetSetMethod() == null && TypeConverter.InstanceType(memberType) == InstanceTypes.BaseType)
                    return false;
                // Value types and arrays are excluded too, because a getter hands back a copy of a
                // struct and readValue always builds a new array, so neither could be filled in
                // place.
                if (property.GetSetMethod() == null && (memberType.IsValueType || memberType.IsArray))
                    return false;
            }
            else
                return false;

            if (isExcludedType(memberType))
                return false;
            if (Attribute.IsDefined(member, typeof(XmlIgnoreAttribute), true))
                return false;

            // Both checks must pass, so a false RegularXmlSerializable on the member or on its
            // declared type removes it, and a true on the member cannot override a false on the
            // type here.
            return IsSerializable(member, null, true) && IsSerializable(null, memberType, true);
        }

        private static bool isExcludedType(Type type)
        {
            // Delegates, reflection objects, MarshalByRefObject types, pointers and native handles
            // are never written or read.
            return typeof(Delegate).IsAssignableFrom(type)
                || typeof(Type).IsAssignableFrom(type)
                || typeof(MemberInfo).IsAssignableFrom(type)
                || typeof(MarshalByRefObject).IsAssignableFrom(type)
                || type == typeof(IntPtr) || type == typeof(UIntPtr)
                || type.IsPointer;
        }

        private static bool canSet(MemberInfo member)
        {
            PropertyInfo property = member as PropertyInfo;
            // Fields always count as settable here.
            return property == null || property.GetSetMethod() != null;
        }

        private static object getValue(MemberInfo member, object instance)
        {
            FieldInfo field = member as FieldInfo;
            if (field != null)
                return field.GetValue(instance);
            return ((PropertyInfo)member).GetValue(instance, null);
        }

        private static void setValue(MemberInfo member, object instance, object value)
        {
            FieldInfo field = member as FieldInfo;
            if (field != null)
                field.SetValue(instance, value);
            else
                ((PropertyInfo)member).SetValue(instance, value, null);
        }

        private static bool storeType(MemberInfo member)
        {
            if (member == null)
                return false;
            // Either attribute with StoreType true forces the type attribute even when the runtime
            // type matches the declared one.
            RegularXmlInstanceAttribute instance = (RegularXmlInstanceAttribute)Attribute.GetCustomAttribute(member, typeof(RegularXmlInstanceAttribute), true);
            if (instance != null && instance.StoreType)
                return true;
            RegularXmlArrayAttribute array = (RegularXmlArrayAttribute)Attribute.GetCustomAttribute(member, typeof(RegularXmlArrayAttribute), true);
            return array != null && array.StoreType;
        }

        /// <summary>
        /// The item type of a collection: the member's RegularXmlArray element type, else the
        /// array or generic item type, else object.
        /// </summary>
        private static Type getElementType(MemberInfo member, Type collectionType)
        {
            RegularXmlArrayAttribute attr = member == null ? null : (RegularXmlArrayAttribute)Attribute.GetCustomAttribute(member, typeof(RegularXmlArrayAttribute), true);
            if (attr != null && attr.ElementType != null)
                return attr.ElementType;
            if (collectionType.IsArray)
                return collectionType.GetElementType();

            Type[] args = genericArguments(collectionType);
            // The last generic argument is the item type: T for List<T>, TValue for
            // Dictionary<TKey, TValue>.
            if (args != null)
                return args[args.Length - 1];
            return typeof(object);
        }

        private static Type getKeyType(MemberInfo member, Type collectionType)
        {
            RegularXmlArrayAttribute attr = member == null ? null : (RegularXmlArrayAttribute)Attribute.GetCustomAttribute(member, typeof(RegularXmlArrayAttribute), true);
            if (attr != null && attr.KeyType != null)
                return attr.KeyType;

            Type[] args = genericArguments(collectionType);
            // Only a type with exactly two generic arguments yields a key type; a list gives null.
            if (args != null && args.Length == 2)
                return args[0];
            return null;
        }

        private static Type[] genericArguments(Type type)
        {
            // The walk climbs base classes to the first generic one, so a class Names :
            // List<string> yields string, while a non-generic collection such as ArrayList gives
            // null and its items fall back to object.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t.IsGenericType)
                    return t.GetGenericArguments();
            }
            return null;
        }

        private static XmlElement findChild(XmlElement element, string name)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.LocalName == name)
                    return (XmlElement)node;
            }
            return null;
        }

        /// <summary>
        /// Children that are not Item elements, such as text and comments, are skipped, and
        /// document order is kept.
        /// </summary>
        private static List<XmlElement> childItems(XmlElement element)
        {
            List<XmlElement> items = new List<XmlElement>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.LocalName == ItemElement)
                    items.Add((XmlElement)node);
            }
            return items;
        }

        private static string typeName(Type type)
        {
            // Only the full name and the simple assembly name are written, leaving out version,
            // culture and key.
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        private static Type resolveType(string name)
        {
            // Type.GetType handles the written form when the assembly can be loaded by name.
            // Otherwise the full name before the first comma is looked up in every loaded
            // assembly, and the first match wins.
            Type type = Type.GetType(name, false);
            if (type != null)
                return type;

            string fullName = name.Split(',')[0].Trim();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null)
                    return type;
            }
            return null;
        }

        private static object createInstance(Type type)
        {
            // string has no parameterless constructor, so it gets the empty string.
            if (type == typeof(string))
                return string.Empty;
            // Passing true lets a non-public parameterless constructor be used, and value types
            // get their default value.
            return Activator.CreateInstance(type, true);
        }

        #endregion
    }
}
