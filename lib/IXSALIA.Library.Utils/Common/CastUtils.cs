using System;

namespace IXSALIA.Library.Utils.Common
{
    public static class CastUtils
    {
        /// <summary>
        /// Lets null pass (converters receive null before a result exists) and throws for any
        /// other value that is not a T.
        /// </summary>
        public static void CheckIsOfType<T>(this object value)
        {
            if (value != null && !(value is T))
            {
                throw new ArgumentException($"value of type {value.GetType().FullName} is not of type {typeof(T).FullName}");
            }
        }
    }
}
