using System.Linq;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils
{
    public static class IntegerExtension
    {
        /// <summary>
        /// Validates a integer value to at least equal or more than <paramref name="lowerBound"/> and at least equal or smaller than <paramref name="upperBound"/>.
        /// </summary>
        /// <param name="valueToCheck">the integer value to check</param>
        /// <param name="lowerBound">the lower bound to validate the value with</param>
        /// <param name="upperBound">the upper bound to validate the value with</param>
        /// <returns>true if the value is in range. It is the case when the value is at least equal or greater than <paramref name="lowerBound"/> and the value is at least equal or smaller than <paramref name="upperBound"/>. Otherwise the result will be false.</returns>
        public static bool IsInRangeOf(this int valueToCheck, int lowerBound, int upperBound)
        {
            // Passing null means no values are excluded.
            return IsInRangeOf(valueToCheck, lowerBound, upperBound, null);
        }

        /// <summary>
        /// Validates a integer value to at least equal or more than <paramref name="lowerBound"/> and at least equal or smaller than <paramref name="upperBound"/>, does not equal any value of <paramref name="exceptValues"/>.
        /// </summary>
        /// <param name="valueToCheck">the integer value to check</param>
        /// <param name="lowerBound">the lower bound to validate the value with</param>
        /// <param name="upperBound">the upper bound to validate the value with</param>
        /// <param name="exceptValues">the integer values which the value should not equal.</param>
        /// <returns>true if the value is in range. It is the case when the value is at least equal or greater than <paramref name="lowerBound"/> and the value is at least equal or smaller than <paramref name="upperBound"/>. Otherwise the result will be false.</returns>
        public static bool IsInRangeOf(this int valueToCheck, int lowerBound, int upperBound, params int[] exceptValues)
        {
            // Both bounds are inclusive; for example, 5 is in range for 1 to 5 but 6 is not.
            bool isInRange = (valueToCheck <= upperBound && valueToCheck >= lowerBound);
            bool isInExcept = false;
            // A null or empty list excludes nothing. For example, 443 with excepted values {443}
            // yields false.
            if (exceptValues != null && exceptValues.Length != 0)
            {
                isInExcept = exceptValues.Any(value => value == valueToCheck);
            }
            return isInRange && !isInExcept;
        }

       
    }
}
