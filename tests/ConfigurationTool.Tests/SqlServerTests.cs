/*
 * Checks SQL Server instance discovery, authentication mode, version rating and connection-string
 * handling against registry entries that the class writes itself. The constructor clears the SQL
 * Server key and registers three instances, and Dispose clears it again, so every test starts from
 * the same registry state. Other tests cover catalog prefix removal, a connection attempt against
 * a closed port, and rebuilding a connection string from the EditConnectionStringViewModel fields.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;
using IXSALIA.Utils.SqlServer;
using IXSALIA.Utils.SqlServer.Compatibility;
using IXSALIA.Utils.SqlServer.Version;
using Microsoft.Win32;
using Xunit;

namespace ConfigurationTool.Tests
{
    /// <summary>
    /// Local instances as SQL Server setup registers them, in Mono's registry.
    /// </summary>
    public class SqlServerTests : IDisposable
    {
        private const string SqlServerKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";

        public SqlServerTests()
        {
            // Passing false ignores a missing key, so the first run on a clean registry does not
            // throw.
            Registry.LocalMachine.DeleteSubKeyTree(SqlServerKey, false);
            // The instances get LoginMode 1 or 2 and major versions 15, 16 and 10.50, which the
            // tests below turn into authentication modes and compatibility ratings.
            Register("MSSQLSERVER", "MSSQL15.MSSQLSERVER", 1, "15.0.2000.5");
            Register("SQLEXPRESS", "MSSQL16.SQLEXPRESS", 2, "16.0.1000.6");
            Register("OLDSQL", "MSSQL10_50.OLDSQL", 1, "10.50.1600.1");
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(SqlServerKey, false);
        }

        [Fact]
        public void LocalInstancesGiveTheStoredFacts()
        {
            string machine = Environment.MachineName;

            // The default instance is listed as the bare machine name and named instances as
            // machine\name; sorting makes the comparison independent of registry enumeration
            // order.
            Assert.Equal(new[] { machine, machine + @"\OLDSQL", machine + @"\SQLEXPRESS" }, SqlServerInformation.GetLocalServers().OrderBy(name => name));

            // The four names cover a bare machine name, a tcp: prefix with lowercase host and a
            // port, the "." alias and a remote host.
            using (var defaultInstance = new SqlServerInstance(machine))
            using (var express = new SqlServerInstance($@"tcp:{machine.ToLowerInvariant()}\SQLEXPRESS,1433"))
            using (var old = new SqlServerInstance(@".\OLDSQL"))
            using (var remote = new SqlServerInstance(@"sql01.example.org\SQLEXPRESS"))
            {
                // The tcp: prefix, the case of the host and the ",1433" port are all expected to
                // be ignored when the instance is judged local.
                Assert.True(express.IsLocalInstance);
                Assert.False(remote.IsLocalInstance);
                // LoginMode 1 is expected to read as Windows authentication and LoginMode 2 as
                // mixed mode.
                Assert.Equal(SqlServerAuthModeType.WindowsAuthentication, defaultInstance.GetAuthModeOfLocalSqlServer());
                Assert.Equal(SqlServerAuthModeType.SqlServerAndWindowsAuthenticationMode, express.GetAuthModeOfLocalSqlServer());
                Assert.Equal(SqlServerVersionCompatibilityType.Compatible, defaultInstance.GetSqlServerInstanceInformation().Compatibility);
                // Version 16 is expected to rate as newer than the known versions and therefore as
                // probably too new, while 15 rates as compatible.
                Assert.Equal(SqlServerInstanceVersionType.VersionNewer, express.GetSqlServerInstanceInformation().Version);
                Assert.Equal(SqlServerVersionCompatibilityType.ProbablyTooNew, express.GetSqlServerInstanceInformation().Compatibility);
                // Version 10.50 is expected to map to SQL Server 2008 R2 and rate as probably
                // compatible.
                Assert.Equal(SqlServerInstanceVersionType.v2008R2, old.GetSqlServerInstanceInformation().Version);
                Assert.Equal(SqlServerVersionCompatibilityType.ProbablyCompatible, old.GetSqlServerInstanceInformation().Compatibility);
            }
        }

        [Fact]
        public void UnregisteredOrStoppedInstanceIsNotAvailable()
        {
            using (var missing = new SqlServerInstance(@".\MISSING"))
            using (var stopped = new SqlServerInstance(Environment.MachineName))
            {
                Assert.False(missing.IsLocalSqlServerAvailable());
                Assert.False(stopped.IsLocalSqlServerAvailable());
                // An unregistered instance is expected to give the enum's default value instead of
                // throwing.
                Assert.Equal(default(SqlServerAuthModeType), missing.GetAuthModeOfLocalSqlServer());
                // Version information for an unregistered instance, by contrast, is expected to
                // throw.
                Assert.Throws<InvalidOperationException>(() => missing.GetSqlServerInstanceInformation());
            }
        }

        [Fact]
        public void ActivatingMixedModeSetsLoginModeBeforeTheServiceRestart()
        {
            using (var instance = new SqlServerInstance(Environment.MachineName))
            {
                // The service restart is expected to fail because no service is running.
                Assert.ThrowsAny<Exception>(() => instance.ActivateMixedModeOfLocalSqlServer());

                // The registry LoginMode is expected to be written already before the restart
                // fails, so the mode reads as mixed afterwards.
                Assert.Equal(SqlServerAuthModeType.SqlServerAndWindowsAuthenticationMode, instance.GetAuthModeOfLocalSqlServer());
            }
        }

        [Theory]
        [InlineData(@"SQL01\SQLEXPRESS\TMWeb", "TMWeb")]
        [InlineData(null, null)]
        public void CatalogLosesItsServerPrefix(string initialCatalog, string expected)
        {
            // Worked example: "SQL01\SQLEXPRESS\TMWeb" loses everything up to its last backslash
            // and gives "TMWeb", and null passes through as null.
            Assert.Equal(expected, SqlServerInstanceNameUtils.GetInitialCatalogWithoutServerPrefix(initialCatalog));
        }

        [Fact]
        public async Task AccessTestAgainstClosedPortIsTimeout()
        {
            // Port 0 makes the OS pick a free port; stopping the listener right away leaves that
            // port with nothing listening on it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();

            // Connect Timeout=3 bounds the wait, and a refused connection is expected to be
            // classed as Timeout.
            var result = await new SqlConnectionTester().ExecuteAccessDatabaseTestAsync($"Data Source=127.0.0.1,{port};Initial Catalog=TMWeb;User ID=tm;Password=x;Connect Timeout=3");

            Assert.Equal(AccessDatabaseTestResultType.Timeout, result);
        }

        [Fact]
        public async Task EditConnectionStringBuildsDefaultInputFromTheFields()
        {
            // Data Source points to the registered local SQLEXPRESS instance, so the view model is
            // expected to select it from the local list.
            var test = new TestInstallation(connectionStrings: $"<connectionStrings><add name=\"TimemasterWeb\" connectionString=\"Data Source={Environment.MachineName}\\SQLEXPRESS;Initial Catalog=TMWeb;Integrated Security=False;User ID=tm;Password=secret\" /></connectionStrings>");
            await test.Configuration.ReadConfigurationAsync();

            var viewModel = new EditConnectionStringViewModel(test.Configuration);

            Assert.Equal(ConnectionStringInputType.Default, viewModel.InputType);
            Assert.Equal(SqlServerSelectionModeType.SelectLocalInstance, viewModel.SqlServerSelectionMode);
            // The selected instance carries the rating from its registered version 16.
            Assert.Equal(SqlServerVersionCompatibilityType.ProbablyTooNew, viewModel.SelectedLocalSqlServerInstance.Compatibility);
            viewModel.InitialCatalog = "Other";
            viewModel.IntegratedSecurity = true;

            // as EditConnectionStringCommand builds it
            var builder = new SqlConnectionStringBuilder();
            // Only the keys allowed for the current input type are copied into the builder, so the
            // new connection string holds nothing else.
            foreach (KeyValuePair<ConnectionStringKeyType, object> entry in viewModel.GetConfiguredConfigurationStringAsDictionary()
                .Where(entry => ConnectionStringKeyTypeUtils.GetAllowedKeyTypesForInputType(viewModel.InputType).Contains(entry.Key)))
            {
                builder[ConnectionStringKeyUtils.ToString(entry.Key)] = entry.Value;
            }

            // Setting ConnectionString again is expected to parse it back into the configuration's
            // separate properties.
            test.Configuration.DatabaseConfiguration.ConnectionStringConfiguration.ConnectionString = builder.ConnectionString;
            var configuration = test.Configuration.DatabaseConfiguration.ConnectionStringConfiguration;
            Assert.Equal(Environment.MachineName + @"\SQLEXPRESS", configuration.DataSource);
            Assert.Equal("Other", configuration.InitialCatalog);
            Assert.True(configuration.IntegratedSecurity);
            // With integrated security switched on, the user id is expected to be dropped from the
            // rebuilt string.
            Assert.Null(configuration.UserId);
        }

        /// <summary>
        /// Registers one instance the way the code under test looks it up: the name mapped to the
        /// instance id under Instance Names\SQL, a LoginMode DWORD under the id's MSSQLServer key,
        /// and a Version string under its Setup key.
        /// </summary>
        private static void Register(string instanceName, string instanceId, int loginMode, string version)
        {
            using (var names = Registry.LocalMachine.CreateSubKey(SqlServerKey + @"\Instance Names\SQL"))
            using (var server = Registry.LocalMachine.CreateSubKey($@"{SqlServerKey}\{instanceId}\MSSQLServer"))
            using (var setup = Registry.LocalMachine.CreateSubKey($@"{SqlServerKey}\{instanceId}\Setup"))
            {
                names.SetValue(instanceName, instanceId);
                server.SetValue("LoginMode", loginMode, RegistryValueKind.DWord);
                setup.SetValue("Version", version);
            }
        }
    }
}
