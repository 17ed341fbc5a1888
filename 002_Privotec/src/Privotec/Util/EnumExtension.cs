using System;
using System.ComponentModel;
using System.Reflection;

namespace Privotec.Util
{
    public static class EnumExtension
    {
        /// <summary>
        /// The text of the member's [Description], or its name where it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var member = value.GetType().GetField(value.ToString());
            return member?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
