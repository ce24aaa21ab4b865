using System;

namespace IXSALIA.Library.Utils.Common
{
    public static class CheckUtils
    {
        /// <summary>
        /// Throws an ArgumentNullException when the value is null.
        /// </summary>
        public static void EnsureNotNull(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
        }
    }
}
