/*
 * Runs the configuration's read, write, migration and restore steps against the files of a
 * TestInstallation and checks the results both in memory and in the files. Most tests first call
 * ReadConfigurationAsync, then change values or call one write or repair step. They then read the
 * file text back through the installation's ConfigJson and UserConfig properties or from the
 * backend folder. Values such as localhost:8080 and SQL01 are the ones read from the default
 * installation files. The tests pass configJson: null for an installation without config.json, and
 * userConfig to supply another User.config text. The last test builds the configuration-files view
 * model without reading first.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SeeConfigurationFiles;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class FullConfigurationTests
    {
        [Fact]
        public async Task ReadFillsAddressesPlusSettingsAndConnectionString()
        {
            var test = new TestInstallation();

            await test.Configuration.ReadConfigurationAsync();

            Assert.Equal(new Uri("http://localhost:8080/TimemasterWeb/"), test.Configuration.UrlConfiguration.FrontendUri);
            Assert.Equal(new Uri("http://localhost:8080/TimemasterWebBackend/"), test.Configuration.UrlConfiguration.BackendUri);
            Assert.True(test.Configuration.Plus6SyncConfiguration.IsPlus6SyncEnabled);
            Assert.Equal("key-7", test.Configuration.Plus7SyncConfiguration.ApiKey);
            var connectionString = test.Configuration.DatabaseConfiguration.ConnectionStringConfiguration;
            Assert.Equal("SQL01", connectionString.DataSource);
            Assert.Equal("TMWeb", connectionString.InitialCatalog);
            Assert.Equal("tm", connectionString.UserId);
            Assert.False(connectionString.IntegratedSecurity);
            // Checks the key order as well as the names: the entries enumerate as Data Source,
            // Initial Catalog, User ID, Password.
            Assert.Equal(new[] { "Data Source", "Initial Catalog", "User ID", "Password" }, connectionString.Select(entry => entry.Key));
        }

        [Fact]
        public async Task UserConfigWriteKeepsUnknownEntriesAndReadsBack()
        {
            var test = new TestInstallation();
            await test.Configuration.ReadConfigurationAsync();
            test.Configuration.Plus6SyncConfiguration.IsPlus6SyncEnabled = false;
            test.Configuration.Plus7SyncConfiguration.ApiKey = "new-key";
            test.Configuration.UrlConfiguration.FrontendUri = new Uri("https://tm.example.org/TimemasterWeb/");

            await test.Configuration.WriteUserConfigAsync();

            // Collects every add element of User.config into key/value pairs; ToDictionary would
            // throw on a key written twice, so the write must not duplicate entries. "Other" is a
            // key that the test expects to survive the write unchanged.
            var settings = XDocument.Parse(test.UserConfig).Root.Elements("add").ToDictionary(add => (string)add.Attribute("key"), add => (string)add.Attribute("value"));
            Assert.Equal("kept", settings["Other"]);
            Assert.Equal("false", settings["Plus6SyncEnabled"]);
            // A second installation built from the written text proves that the values come back
            // from the file and not from memory.
            var reread = new TestInstallation(userConfig: test.UserConfig).Configuration;
            await reread.ReadConfigurationAsync();
            Assert.False(reread.Plus6SyncConfiguration.IsPlus6SyncEnabled);
            Assert.Equal("new-key", reread.Plus7SyncConfiguration.ApiKey);
            Assert.Equal(new Uri("https://tm.example.org/TimemasterWeb/"), reread.UrlConfiguration.FrontendUri);
        }

        [Fact]
        public async Task ConfigJsOnlyFrontendIsMigrated()
        {
            var test = new TestInstallation(configJson: null);
            // An older JavaScript config with single-quoted values and no config.json; the
            // migration must take backendUrl from it and keep other keys such as language.
            File.WriteAllText(Path.Combine(test.Frontend.FullName, "config.js"), "var config = {\n  backendUrl: 'http://old:80/TimemasterWebBackend/',\n  language: 'de'\n};\n");
            await test.Configuration.ReadConfigurationAsync();

            await test.Configuration.HandleConfigJsMigrationAsync();

            Assert.Equal(new Uri("http://old:80/TimemasterWebBackend/"), test.Configuration.UrlConfiguration.BackendUri);
            var configJson = JObject.Parse(test.ConfigJson);
            Assert.Equal("de", (string)configJson["language"]);
            Assert.Equal("http://old:80/TimemasterWebBackend/", (string)configJson["backendUrl"]);
        }

        [Fact]
        public async Task MissingConfigJsonIsRestoredFromTheFrontendAddress()
        {
            var test = new TestInstallation(configJson: null);
            await test.Configuration.ReadConfigurationAsync();

            await test.Configuration.HandleConfigJsMigrationAsync();
            await test.Configuration.RestoreDeletedConfigJsonAfter1Dot9DeinstallationAsync();
            await test.Configuration.EnsureExistingConfigJson();

            Assert.Equal(new Uri("http://localhost:8080/TimemasterWebBackend/"), test.Configuration.UrlConfiguration.BackendUri);
            Assert.Equal("http://localhost:8080/TimemasterWebBackend/", (string)JObject.Parse(test.ConfigJson)["backendUrl"]);
            Assert.True(test.Installation.IsValid);
        }

        [Fact]
        public async Task MissingConfigJsonWithoutFrontendAddressIsCreatedEmpty()
        {
            // An empty appSettings leaves no frontend address to derive from; the stale BackendUri
            // set next must be cleared and must not be written to config.json.
            var test = new TestInstallation(configJson: null, userConfig: "<appSettings />");
            await test.Configuration.ReadConfigurationAsync();
            test.Configuration.UrlConfiguration.BackendUri = new Uri("http://stale/");

            await test.Configuration.RestoreDeletedConfigJsonAfter1Dot9DeinstallationAsync();
            await test.Configuration.EnsureExistingConfigJson();

            Assert.Null(test.Configuration.UrlConfiguration.BackendUri);
            Assert.Equal("", (string)JObject.Parse(test.ConfigJson)["backendUrl"]);
        }

        [Fact]
        public async Task ConfigureComponentPathsWritesBothFiles()
        {
            var test = new TestInstallation();
            await test.Configuration.ReadConfigurationAsync();

            // The arguments are the host, the backend scheme and port, then the frontend scheme
            // and port: https and 8443 end up in backendUrl, and http and 8080 end up in
            // User.config.
            await test.Configuration.ConfigureComponentPathsAsync("tm.example.org", "https", 8443, "http", 8080);

            Assert.Equal("https://tm.example.org:8443/TimemasterWebBackend/", (string)JObject.Parse(test.ConfigJson)["backendUrl"]);
            // Other config.json keys, here title, are kept.
            Assert.Equal("TM", (string)JObject.Parse(test.ConfigJson)["title"]);
            Assert.Contains("value=\"http://tm.example.org:8080/TimemasterWeb/\"", test.UserConfig);
            Assert.Equal(new Uri("http://tm.example.org:8080/TimemasterWeb/"), test.Configuration.UrlConfiguration.FrontendUri);
        }

        [Fact]
        public async Task UnparsableConnectionStringIsRefusedAndFileStaysUnchanged()
        {
            var test = new TestInstallation();
            await test.Configuration.ReadConfigurationAsync();
            var configuration = test.Configuration.DatabaseConfiguration.ConnectionStringConfiguration;
            string file = Path.Combine(test.Backend.FullName, "ConnectionStrings.config");
            string before = File.ReadAllText(file);

            // Initial Catalog has no '=', so parsing fails; the setter must leave both the parsed
            // values and the file untouched.
            Assert.ThrowsAny<ArgumentException>(() => configuration.ConnectionString = "Data Source=SQL02;Initial Catalog");

            Assert.Equal("SQL01", configuration.DataSource);
            Assert.Equal(before, File.ReadAllText(file));
        }

        [Fact]
        public async Task ConnectionStringWriteReplacesTheEntry()
        {
            var test = new TestInstallation();
            await test.Configuration.ReadConfigurationAsync();

            // Setting the string only changes memory; WriteConnectionStringsConfigAsync writes it
            // to the file, and the add element keeps the name TimemasterWeb.
            test.Configuration.DatabaseConfiguration.ConnectionStringConfiguration.ConnectionString = "Data Source=SQL02;Initial Catalog=Other;Integrated Security=True";
            await test.Configuration.WriteConnectionStringsConfigAsync();

            var entry = XDocument.Load(Path.Combine(test.Backend.FullName, "ConnectionStrings.config")).Root.Element("add");
            Assert.Equal("TimemasterWeb", (string)entry.Attribute("name"));
            Assert.Equal("Data Source=SQL02;Initial Catalog=Other;Integrated Security=True", (string)entry.Attribute("connectionString"));
        }

        [Fact]
        public void SeeConfigurationFilesListsTheThreeFilesInOrder()
        {
            var test = new TestInstallation();

            // No ReadConfigurationAsync is needed to list the files.
            var viewModel = new SeeConfigurationFilesViewModel(test.Configuration);

            Assert.Equal(new[] { "config.json", "User.config", "ConnectionStrings.config" }, viewModel.ConfigurationFiles.Select(file => file.Name));
            Assert.Equal(new[] { ConfigurationFileType.ConfigJson, ConfigurationFileType.UserConfig, ConfigurationFileType.ConnectionStringsConfig }, viewModel.ConfigurationFiles.Select(file => file.ConfigurationFileType).ToArray());
            // The first file, config.json, is selected initially.
            Assert.Same(viewModel.ConfigurationFiles.First(), viewModel.SelectedConfigurationFile);
        }
    }
}
