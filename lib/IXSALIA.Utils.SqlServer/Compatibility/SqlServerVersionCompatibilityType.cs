namespace IXSALIA.Utils.SqlServer.Compatibility
{
    public enum SqlServerVersionCompatibilityType
    {
        Unknown,
        Compatible,

        /// <summary>
        /// Older than the tested versions.
        /// </summary>
        ProbablyCompatible,

        /// <summary>
        /// Newer than the tested versions.
        /// </summary>
        ProbablyTooNew,
        CheckFailed
    }
}
