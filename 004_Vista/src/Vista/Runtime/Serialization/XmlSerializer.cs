using System;
using System.Collections;
using System.Collections.Generic;

namespace Vista.Runtime.Serialization
{
    /// <summary>
    /// File-level reads and writes through RegularXmlSerializer. A sequence type such as
    /// IEnumerable&lt;T&gt; is stored and read back as a List&lt;T&gt;.
    /// </summary>
    public static class XmlSerializer
    {
        public static void Serialize<T>(string fileName, T graph)
        {
            Type root = storedType(typeof(T));
            object value = graph;
            if (root != typeof(T) && graph != null)
            {
                IList list = (IList)Activator.CreateInstance(root);
                foreach (object item in (IEnumerable)graph)
                    list.Add(item);
                value = list;
            }
            RegularXmlSerializer.Serialize(fileName, root, value, true);
        }

        /// <summary>
        /// The object read from the file, or defaultValue when the file is missing or cannot be
        /// read and throwErrors is off.
        /// </summary>
        public static T Deserialize<T>(string fileName, bool throwErrors, T defaultValue)
        {
            Type root = storedType(typeof(T));
            object instance = Activator.CreateInstance(root);
            if (!RegularXmlSerializer.Deserialize(fileName, root, instance, throwErrors))
                return defaultValue;
            return (T)instance;
        }

        private static Type storedType(Type type)
        {
            if (type.IsInterface && type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                if (def == typeof(IEnumerable<>) || def == typeof(ICollection<>) || def == typeof(IList<>))
                    return typeof(List<>).MakeGenericType(type.GetGenericArguments());
            }
            return type;
        }
    }
}
