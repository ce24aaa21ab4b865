/*
 * Pairs an instance's version with the compatibility derived from it once in the constructor, so
 * both values stay consistent for the object's life.
 */
using IXSALIA.Utils.SqlServer.Compatibility;
using IXSALIA.Utils.SqlServer.Version;

namespace IXSALIA.Utils.SqlServer
{
    public class SqlServerInstanceDto
    {
        public SqlServerInstanceDto(SqlServerInstanceVersionType version)
        {
            Version = version;
            Compatibility = SqlServerInstanceVersionUtils.GetCompatibility(version);
        }

        public SqlServerInstanceVersionType Version { get; }

        public SqlServerVersionCompatibilityType Compatibility { get; }
    }
}
