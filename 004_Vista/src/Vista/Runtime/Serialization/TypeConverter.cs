/*
 * Converts values to and from invariant-culture strings for serialization. FromString and ToString
 * share one format for each special type: comma-separated components for Color, Rectangle, Point
 * and their float forms, and a tick count for DateTime. Other types fall back to the type's own
 * public static Parse and to invariant formatting, so that output parses back. InstanceType sorts
 * a type into the InstanceTypes categories; BaseType covers the types handled as a single string
 * here.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.Drawing;

namespace Vista.Runtime.Serialization
{
	public class TypeConverter
	{
        public static object FromString(string ValueTypeName, string ValueToParse)
        {
            // Resolves the name without throwing and case-sensitively, then uses the Type
            // overload.
            Type type = Type.GetType(ValueTypeName, false, false);
            return TypeConverter.FromString(type, ValueToParse);
        }

        /// <summary>
        /// Special types are checked first. Any other type needs a public static Parse method: the
        /// (string, IFormatProvider) overload is preferred and called with the invariant culture,
        /// so "1.5" reads the same in every locale. Otherwise Parse(string) is invoked by name, and
        /// reflection throws if there is none. Parse errors from the special branches and too few
        /// comma-separated parts throw.
        /// </summary>
        public static object FromString(Type ValueType, string ValueToParse)
        {
            if (ValueType.Equals(typeof(string)))
                return ValueToParse;
            else if (ValueType.Equals(typeof(Color)))
            {
                // Four comma-separated integers in A,R,G,B order, for example "255,0,128,0", the
                // same order ToString writes.
                string[] split = ValueToParse.Split(',');

                int a = Int32.Parse(split[0], CultureInfo.InvariantCulture);
                int r = Int32.Parse(split[1], CultureInfo.InvariantCulture);
                int g = Int32.Parse(split[2], CultureInfo.InvariantCulture);
                int b = Int32.Parse(split[3], CultureInfo.InvariantCulture);

                return Color.FromArgb(a, r, g, b);
            }
            else if (ValueType.Equals(typeof(Rectangle)))
            {
                string[] split = ValueToParse.Split(',');

                int x1 = Int32.Parse(split[0], CultureInfo.InvariantCulture);
                int y = Int32.Parse(split[1], CultureInfo.InvariantCulture);
                int width = Int32.Parse(split[2], CultureInfo.InvariantCulture);
                int height = Int32.Parse(split[3], CultureInfo.InvariantCulture);

                return new Rectangle(x1, y, width, height);
            }
            else if (ValueType.Equals(typeof(Point)))
            {
                string[] split = ValueToParse.Split(',');

                int x1 = Int32.Parse(split[0], CultureInfo.InvariantCulture);
                int y = Int32.Parse(split[1], CultureInfo.InvariantCulture);

                return new Point(x1, y);
            }
            else if (ValueType.Equals(typeof(RectangleF)))
            {
                string[] split = ValueToParse.Split(',');

                float x1 = Single.Parse(split[0], CultureInfo.InvariantCulture);
                float y = Single.Parse(split[1], CultureInfo.InvariantCulture);
                float width = Single.Parse(split[2], CultureInfo.InvariantCulture);
                float height = Single.Parse(split[3], CultureInfo.InvariantCulture);

                return new RectangleF(x1, y, width, height);
            }
            else if (ValueType.Equals(typeof(PointF)))
            {
                string[] split = ValueToParse.Split(',');

                float x1 = Single.Parse(split[0], CultureInfo.InvariantCulture);
                float y = Single.Parse(split[1], CultureInfo.InvariantCulture);

                return new PointF(x1, y);
            }
            else if (ValueType.Equals(typeof(DateTime)))
            {
                // DateTime is stored as its tick count, so the DateTimeKind is not kept.
                Int64 ticks = Int64.Parse(ValueToParse, CultureInfo.InvariantCulture);
                return new DateTime(ticks);
            }
            else if (ValueType.Equals(typeof(Guid)))
            {
                return new Guid(ValueToParse);
            }
            else if (ValueType.IsEnum)
                return Enum.Parse(ValueType, ValueToParse, true);

            BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;

            MethodInfo[] methods = ValueType.GetMethods(flags);
            // Scans all public static methods named Parse and takes the first with a (string,
            // IFormatProvider) signature.
            foreach (MethodInfo method in methods)
            {
                if (string.Compare("Parse", method.Name) == 0)
                {
                    ParameterInfo[] parameters = method.GetParameters();

                    if (parameters.Length == 2)
                    {
                        if (parameters[0].ParameterType == typeof(string) && parameters[1].ParameterType == typeof(IFormatProvider))
                        {
                            return ValueType.InvokeMember("Parse", flags, null, null, new object[] { ValueToParse, CultureInfo.InvariantCulture });
                        }
                    }
                }
            }

            return ValueType.InvokeMember("Parse", flags, null, null, new object[] { ValueToParse });
        }

        /// <summary>
        /// Null becomes an empty string. Each special type is written in the layout FromString
        /// reads back. Everything else goes through invariant-culture "{0}" formatting, so for
        /// example a double 1.5 is written "1.5" and not "1,5".
        /// </summary>
        public static string ToString(object value)
        {
            if (value == null)
                return string.Empty;

            Type type = value.GetType();

            if (type.Equals(typeof(Color)))
            {
                Color color = (Color)value;

                return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", new object[] { color.A, color.R, color.G, color.B });
            }
            else if (type.Equals(typeof(Rectangle)))
            {
                Rectangle rect = (Rectangle)value;
                return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", new object[] { rect.X, rect.Y, rect.Width, rect.Height });
            }
            else if (type.Equals(typeof(Point)))
            {
                Point point = (Point)value;

                return String.Format(CultureInfo.InvariantCulture, "{0},{1}", new object[] { point.X, point.Y });
            }
            else if (type.Equals(typeof(RectangleF)))
            {
                RectangleF rect = (RectangleF)value;
                return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", new object[] { rect.X, rect.Y, rect.Width, rect.Height });
            }
            else if (type.Equals(typeof(PointF)))
            {
                PointF point = (PointF)value;

                return String.Format(CultureInfo.InvariantCulture, "{0},{1}", new object[] { point.X, point.Y });
            }
            else if (type.Equals(typeof(DateTime)))
            {
                DateTime datetime = (DateTime)value;
                return datetime.Ticks.ToString(CultureInfo.InvariantCulture);
            }
            else
                return String.Format(CultureInfo.InvariantCulture, "{0}", new object[] { value });
        }

        /// <summary>
        /// Checked in order, and the first match wins. Primitives, string, enums, DateTime,
        /// decimal, Guid and the five drawing types are BaseType; then arrays; then dictionaries
        /// before lists, so a type implementing both counts as Dictionary. Generic collections that
        /// are not IList still count as List. Remaining value types are Struct, everything else
        /// ReferenceType.
        /// </summary>
        public static InstanceTypes InstanceType(Type Type)
        {
            if ((Type.IsPrimitive || Type.Equals(typeof(string)) || Type.IsEnum || Type.Equals(typeof(DateTime)) || Type.Equals(typeof(decimal)) || Type.Equals(typeof(Guid))) && !Type.IsArray)
                return Vista.Runtime.Serialization.InstanceTypes.BaseType;
            else if (Type.Equals(typeof(Color)) || Type.Equals(typeof(Rectangle)) || Type.Equals(typeof(RectangleF)) || Type.Equals(typeof(Point)) || Type.Equals(typeof(PointF)))
                return Vista.Runtime.Serialization.InstanceTypes.BaseType;
            else if (Type.IsArray)
                return Vista.Runtime.Serialization.InstanceTypes.Array;
            else if (Type.GetInterface("IDictionary") != null)
                return Vista.Runtime.Serialization.InstanceTypes.Dictionary;
            else if (Type.GetInterface("IList") != null)
                return Vista.Runtime.Serialization.InstanceTypes.List;
            else if (Type.GetInterface("ICollection`1") != null)
                return Vista.Runtime.Serialization.InstanceTypes.List;
            else if (Type.IsValueType)
                return Vista.Runtime.Serialization.InstanceTypes.Struct;
            else
                return Vista.Runtime.Serialization.InstanceTypes.ReferenceType;
        }
	}
}
