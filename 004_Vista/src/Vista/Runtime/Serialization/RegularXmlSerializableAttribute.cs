using System;

namespace Vista.Runtime.Serialization
{
    /// <summary>
    /// Marks whether a class, struct, property or field takes part in regular XML serialization,
    /// and optionally carries a default value for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field,
        AllowMultiple = false, Inherited = true)]
    public class RegularXmlSerializableAttribute : Attribute
    {
        /// <summary>
        /// Stays null unless Default is set, so a missing default reads as null rather than an
        /// empty string.
        /// </summary>
        protected string _default;
        /// <summary>
        /// Defaults to true, but the only constructor always overwrites it with the caller's value.
        /// </summary>
        protected bool _serializable = true;

        public RegularXmlSerializableAttribute(bool Serializable)
        {
            _serializable = Serializable;
        }

        public virtual string Default
        {
            get { return _default; }
            set { _default = value; }
        }

        public virtual bool Serializable
        {
            get { return _serializable; }
            set { _serializable = value; }
        }
    }
}
