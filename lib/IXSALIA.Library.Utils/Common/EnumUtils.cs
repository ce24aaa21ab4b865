/*
 * Generic wrappers over System.Enum that take the enum type from the type argument, so callers get
 * typed values without casts. The struct, Enum constraint keeps non-enum types out at compile
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.Library.Utils.Common
{
    public static class EnumUtils
    {
        /// <summary>
        /// Throws an ArgumentException for a name that is no member of T.
        /// </summary>
        public static T Parse<T>(string name)
            where T : struct, Enum
        {
            return (T)Enum.Parse(typeof(T), name);
        }

        public static bool IsDefined<T>(T value)
            where T : struct, Enum
        {
            return Enum.IsDefined(typeof(T), value);
        }

        public static IEnumerable<T> GetValues<T>()
            where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static string GetNameOfValue(this Enum value)
        {
            // Enum.GetName gives null for a value that matches no member, such as an out-of-range
            // cast; the value's numeric text is used then.
            return Enum.GetName(value.GetType(), value) ?? value.ToString();
        }
    }
}
