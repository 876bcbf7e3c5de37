/*
 * Categories for an instance being serialized: collection shapes, base, reference or struct types.
 */
using System;

namespace Vista.Runtime.Serialization
{
    public enum InstanceTypes { None, Dictionary, List, Array, BaseType, ReferenceType, Struct }
}
