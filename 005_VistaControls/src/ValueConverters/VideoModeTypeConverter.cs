/*
 * Lets property grids show and accept enum values by their description text instead of their
 * identifiers. The generic converter builds a map from description to value when it is
 * constructed. It uses GetDescription for output and that map for input, and falls back to
 * EnumConverter for anything else. The VideoMode subclass also limits the dropdown list.
 */
using FenvoRix;
using Vista.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vista.Controls.ValueConverters
{
    public class VideoModeTypeConverter : EnumDescriptionTypeConverter<VideoMode>
    {
        /// <summary>
        /// The list drops None and reverses the order that Enum.GetValues returns, which sorts by
        /// underlying value, so the highest value comes first.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) =>
            new StandardValuesCollection(((VideoMode[])Enum.GetValues(typeof(VideoMode))).Where(m => m != VideoMode.None).Reverse().ToList());
    }

    public class EnumDescriptionTypeConverter<T> : EnumConverter where T : Enum
    {
        private Dictionary<string, T> _lookupDescription = new Dictionary<string, T>();


        public EnumDescriptionTypeConverter() : base(typeof(T))
        {
            foreach (T enumElement in Enum.GetValues(typeof(T)))
            {
                // If two members share a description, the indexer keeps the later one, so parsing
                // that text gives the member that comes later in GetValues order.
                _lookupDescription[enumElement.GetDescription()] = enumElement;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var typedValue = (T)value;
                return typedValue.GetDescription();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string stringValue)
            {
                // Text that matches no description goes to EnumConverter, which can still parse
                // member names.
                if (_lookupDescription.TryGetValue(stringValue, out T typedValue))
                {
                    return typedValue;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
