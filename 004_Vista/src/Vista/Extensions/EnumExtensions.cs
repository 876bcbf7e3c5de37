using System;
using System.ComponentModel;
using System.Reflection;

namespace Vista.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the member's [Description] attribute, or the member's name when it has none
        /// (or when the value is no named member).
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? name : attribute.Description;
        }
    }
}
