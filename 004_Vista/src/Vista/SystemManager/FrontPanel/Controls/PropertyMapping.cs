using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Vista.SystemManager.FrontPanel.Controls
{
    /// <summary>How a property is changed from the panel.</summary>
    public enum PropertyDisplayType
    {
        /// <summary>Shown only; the property cannot be set.</summary>
        ReadOnly,
        /// <summary>A yes/no value that a press toggles.</summary>
        Toggle,
        /// <summary>A choice from an enumeration that a press steps through.</summary>
        List,
        /// <summary>A number that a press steps up or down.</summary>
        Numeric,
        /// <summary>Text typed on the panel keyboard.</summary>
        StringEditor
    }

    /// <summary>
    /// One property of the object shown on a panel segment: its short name and value for the
    /// button labels, and stepping of its value by the buttons.
    /// </summary>
    public class PropertyMapping
    {
        /// <summary>Longest label a panel button shows.</summary>
        public const int MaxLabelLength = 8;

        private readonly FrontPanelPropertyAttribute attribute;

        public PropertyMapping(PropertyInfo property, FrontPanelPropertyAttribute attribute)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            Property = property;
            this.attribute = attribute;
        }

        public PropertyInfo Property { get; private set; }

        public string PropertyName
        {
            get { return Property.Name; }
        }

        /// <summary>Order of the property within its category; unordered ones come last.</summary>
        public int SortOrder
        {
            get { return attribute == null ? int.MaxValue : attribute.SortOrder; }
        }

        /// <summary>
        /// The first attribute of the type on the member, or on the type of the object when the
        /// object is not itself a member; null when there is none.
        /// </summary>
        public static Attribute FindAttribute(object target, Type attributeType)
        {
            if (target == null || attributeType == null)
            {
                return null;
            }
            MemberInfo member = target as MemberInfo ?? target.GetType();
            object[] found = member.GetCustomAttributes(attributeType, true);
            return found.Length > 0 ? (Attribute)found[0] : null;
        }

        public PropertyDisplayType GetDisplayType()
        {
            Type type = Property.PropertyType;
            if (!Property.CanWrite || Property.GetSetMethod() == null)
            {
                return PropertyDisplayType.ReadOnly;
            }
            if (type == typeof(bool))
            {
                return PropertyDisplayType.Toggle;
            }
            if (type.IsEnum)
            {
                return PropertyDisplayType.List;
            }
            if (type == typeof(string))
            {
                return PropertyDisplayType.StringEditor;
            }
            if (isNumeric(type))
            {
                return PropertyDisplayType.Numeric;
            }
            return PropertyDisplayType.ReadOnly;
        }

        /// <summary>The short name of the attribute, else the property name, shortened for a button.</summary>
        public string GetCondensedName()
        {
            string name = attribute != null && !string.IsNullOrEmpty(attribute.ShortName) ? attribute.ShortName : PropertyName;
            return condense(name);
        }

        /// <summary>The value of the property on the object, shortened for a button.</summary>
        public string GetCondensedValue(object target)
        {
            object value = GetPropertyValue(target);
            if (value == null)
            {
                return string.Empty;
            }
            if (value is bool)
            {
                return (bool)value ? "ON" : "OFF";
            }
            if (value is float || value is double || value is decimal)
            {
                return condense(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("0.##", CultureInfo.InvariantCulture));
            }
            return condense(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public object GetPropertyValue(object target)
        {
            if (target == null || !Property.CanRead)
            {
                return null;
            }
            try
            {
                return Property.GetValue(target, null);
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Steps the value up: a toggle flips, a list moves to the next choice (after the last one
        /// to the first) and a number grows by one. Returns true when the value changed.
        /// </summary>
        public bool IncrementValue(object target)
        {
            return step(target, 1);
        }

        /// <summary>Steps the value down, the other way round from IncrementValue.</summary>
        public bool DecrementValue(object target)
        {
            return step(target, -1);
        }

        private bool step(object target, int direction)
        {
            if (target == null)
            {
                return false;
            }
            object current = GetPropertyValue(target);
            object next;
            switch (GetDisplayType())
            {
                case PropertyDisplayType.Toggle:
                    next = !(current is bool && (bool)current);
                    break;
                case PropertyDisplayType.List:
                    Array values = Enum.GetValues(Property.PropertyType);
                    if (values.Length == 0)
                    {
                        return false;
                    }
                    int index = current == null ? -1 : Array.IndexOf(values, current);
                    index = ((index + direction) % values.Length + values.Length) % values.Length;
                    next = values.GetValue(index);
                    break;
                case PropertyDisplayType.Numeric:
                    decimal number = current == null ? 0m : Convert.ToDecimal(current, CultureInfo.InvariantCulture);
                    try
                    {
                        next = Convert.ChangeType(number + direction, Property.PropertyType, CultureInfo.InvariantCulture);
                    }
                    catch (OverflowException)
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            if (Equals(current, next))
            {
                return false;
            }
            Property.SetValue(target, next, null);
            return true;
        }

        /// <summary>
        /// Fits a text to a button: longer texts lose their inner vowels and spaces first, then
        /// their end.
        /// </summary>
        private static string condense(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length <= MaxLabelLength)
            {
                return text ?? string.Empty;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            sb.Append(text[0]);
            for (int i = 1; i < text.Length; i++)
            {
                char c = text[i];
                if (c == ' ' || "aeiou".IndexOf(c) >= 0)
                {
                    continue;
                }
                sb.Append(c);
            }
            string shortened = sb.ToString();
            return shortened.Length <= MaxLabelLength ? shortened : shortened.Substring(0, MaxLabelLength);
        }

        private static bool isNumeric(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
