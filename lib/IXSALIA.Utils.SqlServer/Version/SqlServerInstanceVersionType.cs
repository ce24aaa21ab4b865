namespace IXSALIA.Utils.SqlServer.Version
{
    /// <summary>
    /// In product version order: vAzure (10.25) lies between 2008 (10.0) and 2008 R2 (10.50).
    /// </summary>
    public enum SqlServerInstanceVersionType
    {
        Unknown,
        VersionOlder,
        VersionNewer,
        v6_0,
        v6_5,
        v7_0,
        v2000,
        v2005,
        v2008,
        vAzure,
        v2008R2,
        v2012,
        v2014,
        v2016,
        v2017,
        v2019
    }
}
