using System;

namespace Vista.Runtime.Serialization
{
    /// <summary>
    /// Attribute indicating that the object will be serialized via regular xml mechanisms, rather than full XML
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class RegularXmlInstanceAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets a value indicating whether StoreType
        /// </summary>
        public bool StoreType { get; set; }
    }
}
