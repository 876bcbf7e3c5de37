using System;
using System.ComponentModel;

namespace Vista.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the member's [Description], or the member name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            string name = value.ToString();
            var field = value.GetType().GetField(name);
            if (field != null && Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute d)
                return d.Description;
            return name;
        }
    }
}
