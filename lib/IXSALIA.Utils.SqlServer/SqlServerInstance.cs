/*
 * Inspects and changes one SQL Server instance, either through the registry and Windows service of
 * this machine or through a connection to its master database. The constructor splits the server
 * name into host and instance once. The registry and service methods use the instance part and
 * only make sense for a local instance, which IsLocalInstance checks from the host part. The query
 * and creation methods go through ExecuteScalarAsync, which needs ConnectAsync to have run first,
 * and Dispose closes that connection.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using IXSALIA.Utils.SqlServer.Version;

namespace IXSALIA.Utils.SqlServer
{
    /// <summary>
    /// Administers one server with the integrated security of the user running the tool. The
    /// connection to master is opened by ConnectAsync; local facts come from the registry.
    /// </summary>
    public class SqlServerInstance : IDisposable
    {
        /// <summary>
        /// Host names that mean this machine; a host matching one of them or the machine name
        /// counts as local.
        /// </summary>
        private static readonly string[] localHostNames = { ".", "(local)", "localhost", "127.0.0.1", "::1" };

        private readonly string sqlServerName;

        private readonly string hostName;

        private readonly string instanceName;

        protected SqlConnection connection;

        public SqlServerInstance(string sqlServerName)
        {
            this.sqlServerName = sqlServerName;

            // "tcp:HOST\INSTANCE,1433" gives HOST and INSTANCE
            string name = sqlServerName ?? string.Empty;
            // Only one of these prefixes is removed. The result is null when the name carries
            // none, which makes the substring start at 0.
            string protocol = new[] { "tcp:", "np:", "lpc:" }.FirstOrDefault(prefix => name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
            name = name.Substring(protocol?.Length ?? 0).Split(',')[0].Trim();
            string[] parts = name.Split('\\');
            hostName = parts[0];
            // A missing or empty instance part, as in "HOST" or "HOST\", gives the default
            // instance name.
            instanceName = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : SqlServerRegistry.DefaultInstanceName;
        }

        public bool IsLocalInstance =>
            localHostNames.Contains(hostName, StringComparer.OrdinalIgnoreCase) ||
            string.Equals(hostName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The default instance's service is named like the instance itself; a named instance
        /// SQLEXPRESS runs as MSSQL$SQLEXPRESS.
        /// </summary>
        private string ServiceName => instanceName == SqlServerRegistry.DefaultInstanceName ? instanceName : "MSSQL$" + instanceName;

        /// <summary>
        /// True when the instance is installed and its service runs; never throws.
        /// </summary>
        public bool IsLocalSqlServerAvailable()
        {
            try
            {
                // An instance missing from the Instance Names key is reported as unavailable
                // without asking the service manager.
                if (SqlServerRegistry.GetInstanceId(instanceName) == null)
                {
                    return false;
                }

                using (var service = new ServiceController(ServiceName))
                {
                    return service.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// From the instance's LoginMode; 0 when it cannot be read.
        /// </summary>
        public SqlServerAuthModeType GetAuthModeOfLocalSqlServer()
        {
            try
            {
                // A missing LoginMode value becomes 0, which matches neither enum member. A
                // non-installed instance gives 0 too, because its GetInstanceId exception is
                // caught.
                return (SqlServerAuthModeType)Convert.ToInt32(SqlServerRegistry.GetValue(GetInstanceId(), "MSSQLServer", "LoginMode") ?? 0);
            }
            catch (Exception)
            {
                return default;
            }
        }

        /// <summary>
        /// Sets LoginMode to mixed mode and restarts the instance's service, which applies it.
        /// </summary>
        public void ActivateMixedModeOfLocalSqlServer()
        {
            // The write goes through CreateSubKey and needs write rights on HKEY_LOCAL_MACHINE.
            // GetInstanceId throws first if the instance is not installed.
            SqlServerRegistry.SetValue(GetInstanceId(), "MSSQLServer", "LoginMode", (int)SqlServerAuthModeType.SqlServerAndWindowsAuthenticationMode);

            using (var service = new ServiceController(ServiceName))
            {
                var timeout = TimeSpan.FromMinutes(2);
                // A stopped service is only started, while a running one is stopped first. Each
                // wait ends with a timeout exception after two minutes.
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
        }

        public SqlServerInstanceDto GetSqlServerInstanceInformation()
        {
            // The Setup\Version value is a product version string such as 15.0.2000.5, which maps
            // to v2019 by its major number.
            string version = SqlServerRegistry.GetValue(GetInstanceId(), "Setup", "Version") as string
                ?? throw new InvalidOperationException($"no version stored for SQL Server instance {sqlServerName}");

            return new SqlServerInstanceDto(SqlServerInstanceVersionUtils.FromProductVersion(System.Version.Parse(version)));
        }

        public async Task ConnectAsync()
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = sqlServerName ?? string.Empty,
                InitialCatalog = "master",
                IntegratedSecurity = true,
                ConnectTimeout = 15
            };

            // A second ConnectAsync disposes the earlier connection, so the instance holds one
            // connection at a time.
            connection?.Dispose();
            connection = new SqlConnection(builder.ConnectionString);
            await connection.OpenAsync();
        }

        public async Task<bool> IsDatabaseExistingAsync(string database)
        {
            // COUNT(*) comes back as an int; a null name returns false without querying.
            return database != null && await ExecuteScalarAsync("SELECT COUNT(*) FROM sys.databases WHERE name = @name", ("@name", database)) is int count && count > 0;
        }

        public async Task<bool> IsLoginExistingAsync(string loginName)
        {
            return loginName != null && await ExecuteScalarAsync("SELECT COUNT(*) FROM sys.server_principals WHERE name = @name", ("@name", loginName)) is int count && count > 0;
        }

        public async Task<bool> IsUserOwnerOfDatabaseAsync(string database, string login)
        {
            object owner = await ExecuteScalarAsync("SELECT SUSER_SNAME(owner_sid) FROM sys.databases WHERE name = @name", ("@name", database));
            // A database that does not exist yields no row, so owner is null and the result is
            // false. Names are compared without regard to case.
            return owner is string ownerName && string.Equals(ownerName, login, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates the database and, when an owner is given, hands it to that login.
        /// </summary>
        public async Task CreateDatabaseAsync(string databaseName, string owner)
        {
            // CREATE DATABASE cannot take a parameter for its name, so the statement is built
            // inside SQL with QUOTENAME and run by EXEC. A null owner is sent as DBNull, which
            // skips the ALTER AUTHORIZATION.
            await ExecuteScalarAsync(
                "DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name); EXEC (@sql); " +
                "IF @owner IS NOT NULL BEGIN SET @sql = N'ALTER AUTHORIZATION ON DATABASE::' + QUOTENAME(@name) + N' TO ' + QUOTENAME(@owner); EXEC (@sql); END",
                ("@name", databaseName), ("@owner", (object)owner ?? DBNull.Value));
        }

        public async Task CreateLoginAsync(string userId, string password)
        {
            // QUOTENAME with a single quote as its second argument wraps the password in quotes
            // and doubles any quote inside it.
            await ExecuteScalarAsync(
                "DECLARE @sql nvarchar(max) = N'CREATE LOGIN ' + QUOTENAME(@login) + N' WITH PASSWORD = ' + QUOTENAME(@password, ''''); EXEC (@sql);",
                ("@login", userId), ("@password", password));
        }

        protected async Task<object> ExecuteScalarAsync(string sql, params (string Name, object Value)[] parameters)
        {
            if (connection == null)
            {
                throw new InvalidOperationException("not connected");
            }

            using (var command = new SqlCommand(sql, connection))
            {
                foreach (var parameter in parameters)
                {
                    // AddWithValue infers the SQL type from each value, so strings become nvarchar
                    // parameters.
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                }

                return await command.ExecuteScalarAsync();
            }
        }

        private string GetInstanceId()
        {
            return SqlServerRegistry.GetInstanceId(instanceName)
                ?? throw new InvalidOperationException($"SQL Server instance {instanceName} is not installed");
        }

        public virtual void Dispose()
        {
            connection?.Dispose();
        }
    }
}
