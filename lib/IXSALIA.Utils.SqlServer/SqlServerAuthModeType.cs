namespace IXSALIA.Utils.SqlServer
{
    /// <summary>
    /// The values are those of the instance's LoginMode registry value; 0 means not determined.
    /// </summary>
    public enum SqlServerAuthModeType
    {
        WindowsAuthentication = 1,
        SqlServerAndWindowsAuthenticationMode = 2
    }
}
