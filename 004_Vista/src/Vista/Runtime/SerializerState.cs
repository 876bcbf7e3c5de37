using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Collections;

namespace Vista.Runtime
{
    /// <summary>
    /// Represents the current state of a serializer task.  This object is shared between objects implementing <see cref="ISerializableObject"/>.
    /// </summary>
    public class SerializerState
    {
        public XmlTextWriter Writer { get; set; }

        public SortedList<String, CatalogedMemberTypeInfo> KnownTypes { get; protected set; }

        public SerializerState(XmlTextWriter writer)
        {
            Writer = writer;
            
            KnownTypes = new SortedList<string, CatalogedMemberTypeInfo>();
        }

        /// <summary>
        /// Returns information about the given type, caching information about the type so subsequent requests don't have to rediscover it.
        /// </summary>
        public CatalogedMemberTypeInfo GetKnownTypeInfo(Type type)
        {
            string typeName = type.FullName;

            if (!KnownTypes.ContainsKey(typeName))
            {
                KnownTypes.Add(typeName, new CatalogedMemberTypeInfo(type));
            }

            return KnownTypes[typeName];
        }
    }


    /// <summary>
    /// Represents the current state of a serializer task.  This object is shared between objects implementing <see cref="ISerializableObject"/>.
    /// </summary>
    public class DeserializerState
    {
        /// <summary>
        /// Same cache as SerializerState, used while reading; it lives as long as this state
        /// object.
        /// </summary>
        public SortedList<String, CatalogedMemberTypeInfo> KnownTypes { get; protected set; }

        public DeserializerState()
        {
            KnownTypes = new SortedList<string, CatalogedMemberTypeInfo>();
        }
        
        /// <summary>
        /// Returns information about the given type, caching information about the type so subsequent requests don't have to rediscover it.
        /// </summary>
        public CatalogedMemberTypeInfo GetKnownTypeInfo(Type type)
        {
            string typeName = type.FullName;

            if (!KnownTypes.ContainsKey(typeName))
            {
                KnownTypes.Add(typeName, new CatalogedMemberTypeInfo(type));
            }

            return KnownTypes[typeName];
        }
    }
}
