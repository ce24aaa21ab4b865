using System;
using System.Linq;
using System.Reflection;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils
{
    public static class EnumExtensionMethods
    {
        /// <summary>
        /// The member's StringValue, else its name.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<StringValueAttribute>()?.Value ?? value.ToString();
        }

        /// <summary>
        /// Throws an ArgumentException when no member has the string value.
        /// </summary>
        public static object GetEnumByStringValue(Type enumType, string value)
        {
            return Enum.GetValues(enumType).Cast<Enum>().FirstOrDefault(member => member.GetStringValue() == value)
                ?? throw new ArgumentException($"{enumType.Name} has no member with string value {value}");
        }
    }
}
