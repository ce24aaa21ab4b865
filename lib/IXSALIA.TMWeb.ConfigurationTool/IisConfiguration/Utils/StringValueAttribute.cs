using System;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils
{
    /// <summary>
    /// The text an enum member stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
