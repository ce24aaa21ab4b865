/*
 * Outcomes of the connection test that SqlConnectionTester maps from SQL errors.
 */
namespace IXSALIA.Utils.SqlServer
{
    public enum AccessDatabaseTestResultType
    {
        Successful,
        AuthenticationOfUserFailed,
        Timeout,
        UserCannotAccessDatabase,
        UnknownError
    }
}
