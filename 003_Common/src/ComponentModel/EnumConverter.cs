using System;
using System.Globalization;

namespace Common.ComponentModel
{
    /// <summary>
    /// Shows an enum member as its text from the resources that EnumResourcePrefixAttribute
    /// names; a member without a text shows as its name.
    /// </summary>
    public class EnumConverter : System.ComponentModel.EnumConverter
    {
        public EnumConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            Enum member = value as Enum;
            if (destinationType == typeof(string) && member != null)
            {
                return GetEnumStringForCulture(member, culture ?? CultureInfo.CurrentUICulture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The resource key is the attribute's prefix + member name; for an enum without the
        /// attribute it is the full type name with '.' and '+' as '_', then '_' + member name.
        /// </summary>
        public static string GetEnumStringForCulture(Enum value, CultureInfo culture)
        {
            string name = value.ToString();
            EnumResourcePrefixAttribute attribute = EnumResourcePrefixAttribute.For(value.GetType());
            string text = attribute.GetResourceManager(value.GetType()).GetString(attribute.Prefix + name, culture);
            return text ?? name;
        }
    }
}
