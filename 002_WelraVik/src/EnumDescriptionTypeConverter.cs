using System;
using System.ComponentModel;
using System.Globalization;
using WelraVik.IPC.Models;

namespace WelraVik
{
    /// <summary>
    /// Shows enum members by their Description (localized through LocalizedDescription), so a
    /// ComboBox bound to the enum lists readable labels.
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum enumValue && Enum.IsDefined(enumValue.GetType(), enumValue))
            {
                return enumValue.GetEnumDescription();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
