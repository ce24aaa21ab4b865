using System;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval
{
    /// <summary>
    /// A time span between two points in time.
    /// </summary>
    public interface IDateFrame
    {
        DateTime Start { get; }

        DateTime End { get; }
    }
}
