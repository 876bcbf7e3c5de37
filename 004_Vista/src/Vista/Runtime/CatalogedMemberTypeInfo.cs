/*
 * Caches, for one type, its reflected public instance members and the result of the shared XML
 * serializability check, so both are computed once at construction.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.Versioning;
using Vista.Runtime.Serialization;

namespace Vista.Runtime
{
	public class CatalogedMemberTypeInfo
	{
		/// <summary>
		/// Set only in the constructor; the private setter stops outside code from replacing the
		/// array.
		/// </summary>
		public System.Reflection.MemberInfo[] TypeMembers { get; private set; }
		public readonly Type ObjectType;
		public readonly bool IsRegularXmlSerializable;
		
		public CatalogedMemberTypeInfo(Type objectType)
		{
			ObjectType = objectType;
			IsRegularXmlSerializable = XmlSerializationUtility.IsSerializable(null, objectType, false);
			TypeMembers = objectType.GetMembers( BindingFlags.IgnoreCase 
				| BindingFlags.Instance 
				| BindingFlags.Public 
				| BindingFlags.SetField 
				| BindingFlags.SetProperty);
		}

	}
}
