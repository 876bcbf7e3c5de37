using System;
using System.ComponentModel;
using System.Reflection;

namespace Vista.Extensions
{
    public static class EnumDescriptionExtensions
    {
        /// <summary>
        /// The text of the member's Description attribute, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            DescriptionAttribute attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr?.Description ?? name;
        }
    }
}
