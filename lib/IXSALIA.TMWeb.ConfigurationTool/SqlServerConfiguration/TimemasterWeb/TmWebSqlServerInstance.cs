/*
 * Runs scalar queries against one named database on a server, switching the inherited connection
 * to that database before each query. It checks whether the recovery table exists and whether a
 * predefined administrative user exists, and reads that user's name. It also inserts a recovery
 * row holding a password and an optional user name.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.Utils.SqlServer;

namespace IXSALIA.TMWeb.ConfigurationTool.SqlServerConfiguration.TimemasterWeb
{
    /// <summary>
    /// The TimeMaster WEB database on a server. The recovery entries are applied by the web
    /// application at its next start.
    /// </summary>
    public class TmWebSqlServerInstance : SqlServerInstance
    {
        private readonly string database;

        public TmWebSqlServerInstance(string dataSource, string database)
            : base(dataSource)
        {
            this.database = database;
        }

        public async Task<bool> IsRecoveryAvailableAsync()
        {
            // The query gives 1 or 0. Any other result, null included, fails the int pattern and
            // counts as not available.
            return await ExecuteInDatabaseAsync("SELECT CASE WHEN OBJECT_ID(N'dbo.PredefinedAdministrativeUserRecovery', N'U') IS NULL THEN 0 ELSE 1 END") is int available && available == 1;
        }

        public async Task<bool> IsPredefinedAdministrativeUserExistingAsync()
        {
            // COUNT(*) returns an int, so the pattern matches; no matching rows give 0 and so
            // false.
            return await ExecuteInDatabaseAsync("SELECT COUNT(*) FROM dbo.Users WHERE IsPredefinedAdministrativeUser = 1") is int count && count > 0;
        }

        public async Task<string> GetPredefinedAdministrativeUserNameAsync()
        {
            // The as cast gives null when no such user exists or the column holds NULL.
            return await ExecuteInDatabaseAsync("SELECT TOP 1 UserName FROM dbo.Users WHERE IsPredefinedAdministrativeUser = 1") as string;
        }

        /// <summary>
        /// A user name creates the predefined administrative user; null resets its password.
        /// </summary>
        public async Task CreateRecoveryEntriesAsync(string password, string userName)
        {
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("a password is needed", nameof(password));
            }

            // Both values travel as parameters rather than in the SQL text. A null user name is
            // sent as DBNull, so the column gets NULL, and the creation time is stored in UTC by
            // the server.
            await ExecuteInDatabaseAsync(
                "INSERT INTO dbo.PredefinedAdministrativeUserRecovery (UserName, Password, CreatedAt) VALUES (@userName, @password, SYSUTCDATETIME())",
                ("@userName", (object)userName ?? DBNull.Value), ("@password", password));
        }

        private async Task<object> ExecuteInDatabaseAsync(string sql, params (string Name, object Value)[] parameters)
        {
            // The database is switched only when the connection is on another one. The names are
            // compared as exact text, so a name that differs only in case causes a switch on every
            // call.
            if (connection.Database != database)
            {
                connection.ChangeDatabase(database);
            }

            return await ExecuteScalarAsync(sql, parameters);
        }
    }
}
