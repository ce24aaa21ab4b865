/*
 * Checks whether a connection string works by opening a connection and running SELECT 1, and turns
 * the SqlException number or severity into an AccessDatabaseTestResultType. Any other exception,
 * such as a malformed connection string, ends as UnknownError, so the test method does not throw.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace IXSALIA.Utils.SqlServer
{
    /// <summary>
    /// Tests the application's own connection string: open it and run a trivial query.
    /// </summary>
    public class SqlConnectionTester
    {
        private const int LoginFailed = 18456;
        private const int CannotOpenDatabase = 4060;
        private const int TimeoutExpired = -2;

        /// <summary>
        /// The severity of an error that ends the connection, such as an unreachable server.
        /// </summary>
        private const byte NetworkErrorClass = 20;

        public async Task<AccessDatabaseTestResultType> ExecuteAccessDatabaseTestAsync(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    await connection.OpenAsync();
                    using (var command = new SqlCommand("SELECT 1", connection))
                    {
                        await command.ExecuteScalarAsync();
                    }
                }

                return AccessDatabaseTestResultType.Successful;
            }
            catch (SqlException e) when (e.Number == LoginFailed)
            {
                // The filters are tried in order, so number 18456 is reported as an authentication
                // failure before the severity test below is reached.
                return AccessDatabaseTestResultType.AuthenticationOfUserFailed;
            }
            catch (SqlException e) when (e.Number == CannotOpenDatabase)
            {
                return AccessDatabaseTestResultType.UserCannotAccessDatabase;
            }
            catch (SqlException e) when (e.Number == TimeoutExpired || e.Class >= NetworkErrorClass || e.InnerException is Win32Exception)
            {
                // Reached for error number -2, for any severity of 20 or above and for a
                // Win32Exception inside, so an unreachable server also reports Timeout.
                return AccessDatabaseTestResultType.Timeout;
            }
            catch (Exception)
            {
                return AccessDatabaseTestResultType.UnknownError;
            }
        }
    }
}
