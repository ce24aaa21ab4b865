/*
 * Turns a product version into a release enum and rates that release against the tested range.
 * FromProductVersion decides by the major number, and for major versions 6 and 10 also by the
 * minor number. GetCompatibility relies on the enum's declaration order.
 */
using IXSALIA.Utils.SqlServer.Compatibility;

namespace IXSALIA.Utils.SqlServer.Version
{
    public static class SqlServerInstanceVersionUtils
    {
        public static SqlServerInstanceVersionType FromProductVersion(System.Version version)
        {
            switch (version.Major)
            {
                case 6:
                    return version.Minor < 50 ? SqlServerInstanceVersionType.v6_0 : SqlServerInstanceVersionType.v6_5;
                case 7:
                    return SqlServerInstanceVersionType.v7_0;
                case 8:
                    return SqlServerInstanceVersionType.v2000;
                case 9:
                    return SqlServerInstanceVersionType.v2005;
                case 10:
                    // For major 10, minor 0 gives v2008, 25 gives vAzure and 50 gives v2008R2.
                    return version.Minor < 25 ? SqlServerInstanceVersionType.v2008
                        : version.Minor < 50 ? SqlServerInstanceVersionType.vAzure
                        : SqlServerInstanceVersionType.v2008R2;
                case 11:
                    return SqlServerInstanceVersionType.v2012;
                case 12:
                    return SqlServerInstanceVersionType.v2014;
                case 13:
                    return SqlServerInstanceVersionType.v2016;
                case 14:
                    return SqlServerInstanceVersionType.v2017;
                case 15:
                    return SqlServerInstanceVersionType.v2019;
                default:
                    // A major below 6 counts as older, and one above 15 as newer.
                    return version.Major < 6 ? SqlServerInstanceVersionType.VersionOlder : SqlServerInstanceVersionType.VersionNewer;
            }
        }

        /// <summary>
        /// SQL Server 2012 to 2019 are tested; older ones raise the too-old warning, newer ones
        /// the too-new warning.
        /// </summary>
        public static SqlServerVersionCompatibilityType GetCompatibility(SqlServerInstanceVersionType version)
        {
            if (version == SqlServerInstanceVersionType.Unknown)
            {
                return SqlServerVersionCompatibilityType.Unknown;
            }

            // VersionNewer is declared before v6_0, so it must be caught here before the order
            // comparison.
            if (version == SqlServerInstanceVersionType.VersionNewer)
            {
                return SqlServerVersionCompatibilityType.ProbablyTooNew;
            }

            // Every other member, including VersionOlder, compares by declaration order. For
            // example, v2014 lies above v2012 and is Compatible, while v2005 lies below it and is
            // ProbablyCompatible.
            return version >= SqlServerInstanceVersionType.v2012
                ? SqlServerVersionCompatibilityType.Compatible
                : SqlServerVersionCompatibilityType.ProbablyCompatible;
        }
    }
}
