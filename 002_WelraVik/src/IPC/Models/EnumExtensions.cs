/*
 * Returns an enum value's DescriptionAttribute text when the member has one, and otherwise its
 * ToString name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace WelraVik.IPC.Models
{
    public static class EnumExtensions
    {
        public static string GetEnumDescription(this Enum value)
        {
            // Looks up the field whose name matches the value's ToString, so Color.Red maps to the
            // field named Red.
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field.GetCustomAttribute(typeof(DescriptionAttribute)) as DescriptionAttribute;

            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
