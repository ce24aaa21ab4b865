using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using IXSALIA.TMWeb.Shared.Installation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration
{
    /// <summary>
    /// The configuration of one installation, read from and written to its files: the frontend's
    /// config.json holds the backend address, the backend's User.config the frontend address and
    /// the PLUS 6 and PLUS 7 settings, its ConnectionStrings.config the database connection.
    /// </summary>
    public class FullConfiguration
    {
        /// <summary>
        /// The IIS applications' paths, shared by the deployment and the addresses built here.
        /// </summary>
        public const string FrontendApplicationPath = "/TimemasterWeb";
        public const string BackendApplicationPath = "/TimemasterWebBackend";

        private const string BackendUrlKey = "backendUrl";
        private const string FrontendUrlKey = "FrontendUrl";
        private const string Plus6SyncEnabledKey = "Plus6SyncEnabled";
        private const string Plus7ApiKeyKey = "Plus7ApiKey";
        private const string ConnectionStringName = "TimemasterWeb";
        private const string ConfigJsFileName = "config.js";

        public FullConfiguration(TimeMasterWebInstallation timemasterWebInstallation)
        {
            TimemasterWebInstallation = timemasterWebInstallation;
        }

        public TimeMasterWebInstallation TimemasterWebInstallation { get; }

        public UrlConfiguration UrlConfiguration { get; } = new UrlConfiguration();

        public DatabaseConfiguration DatabaseConfiguration { get; } = new DatabaseConfiguration();

        public Plus6SyncConfiguration Plus6SyncConfiguration { get; } = new Plus6SyncConfiguration();

        public Plus7SyncConfiguration Plus7SyncConfiguration { get; } = new Plus7SyncConfiguration();

        private FileInfo ConfigJsFile => new FileInfo(Path.Combine(TimemasterWebInstallation.FrontendInstallationPath.FullName, ConfigJsFileName));

        /// <summary>
        /// Reads the files that exist; values of missing files stay unset.
        /// </summary>
        public Task ReadConfigurationAsync()
        {
            return Task.Run(() =>
            {
                if (TimemasterWebInstallation.ConfigJson.Exists)
                {
                    UrlConfiguration.BackendUri = ParseUri(ReadConfigJson()[BackendUrlKey]?.ToString());
                }

                if (TimemasterWebInstallation.UserConfig.Exists)
                {
                    var appSettings = XDocument.Load(TimemasterWebInstallation.UserConfig.FullName).Root;
                    UrlConfiguration.FrontendUri = ParseUri(GetAppSetting(appSettings, FrontendUrlKey));
                    Plus6SyncConfiguration.IsPlus6SyncEnabled = bool.TryParse(GetAppSetting(appSettings, Plus6SyncEnabledKey), out bool enabled) && enabled;
                    Plus7SyncConfiguration.ApiKey = GetAppSetting(appSettings, Plus7ApiKeyKey);
                }

                if (TimemasterWebInstallation.ConnectionStringsConfig.Exists)
                {
                    var entry = XDocument.Load(TimemasterWebInstallation.ConnectionStringsConfig.FullName).Root?.Element("add");
                    DatabaseConfiguration.ConnectionStringConfiguration.ConnectionString = (string)entry?.Attribute("connectionString");
                }
            });
        }

        /// <summary>
        /// Up to 1.9 the frontend held "var config = { ... };" in config.js; its object becomes
        /// config.json when that is missing.
        /// </summary>
        public Task HandleConfigJsMigrationAsync()
        {
            return Task.Run(() =>
            {
                if (TimemasterWebInstallation.ConfigJson.Exists || !ConfigJsFile.Exists)
                {
                    return;
                }

                string script = File.ReadAllText(ConfigJsFile.FullName);
                int start = script.IndexOf('{');
                int end = script.LastIndexOf('}');
                var configuration = JObject.Parse(script.Substring(start, end - start + 1));

                WriteConfigJson(configuration);
                UrlConfiguration.BackendUri = ParseUri(configuration[BackendUrlKey]?.ToString());
            });
        }

        /// <summary>
        /// The 1.9 uninstallation deletes config.json; when the frontend address is known, the
        /// backend lies beside it on the same site.
        /// </summary>
        public Task RestoreDeletedConfigJsonAfter1Dot9DeinstallationAsync()
        {
            return Task.Run(() =>
            {
                var frontendUri = UrlConfiguration.FrontendUri;
                if (TimemasterWebInstallation.ConfigJson.Exists || frontendUri == null)
                {
                    return;
                }

                UrlConfiguration.BackendUri = new UriBuilder(frontendUri.Scheme, frontendUri.Host, frontendUri.Port, BackendApplicationPath + "/").Uri;
                WriteConfigJson(new JObject { [BackendUrlKey] = UrlConfiguration.BackendUri.AbsoluteUri });
            });
        }

        /// <summary>
        /// The 1.10 setup does not create config.json; an empty backend address is written.
        /// </summary>
        public Task EnsureExistingConfigJson()
        {
            return Task.Run(() =>
            {
                if (TimemasterWebInstallation.ConfigJson.Exists)
                {
                    return;
                }

                UrlConfiguration.BackendUri = null;
                WriteConfigJson(new JObject { [BackendUrlKey] = string.Empty });
            });
        }

        /// <summary>
        /// Writes the frontend address and the PLUS 6 and PLUS 7 settings; other entries are kept.
        /// </summary>
        public Task WriteUserConfigAsync()
        {
            return Task.Run(() =>
            {
                var file = TimemasterWebInstallation.UserConfig;
                var document = file.Exists ? XDocument.Load(file.FullName) : new XDocument(new XElement("appSettings"));

                SetAppSetting(document.Root, FrontendUrlKey, UrlConfiguration.FrontendUri?.AbsoluteUri ?? string.Empty);
                SetAppSetting(document.Root, Plus6SyncEnabledKey, Plus6SyncConfiguration.IsPlus6SyncEnabled ? "true" : "false");
                SetAppSetting(document.Root, Plus7ApiKeyKey, Plus7SyncConfiguration.ApiKey ?? string.Empty);

                document.Save(file.FullName);
            });
        }

        /// <summary>
        /// Writes the backend address; other keys are kept.
        /// </summary>
        public Task WriteConfigJsonAsync()
        {
            return Task.Run(() =>
            {
                var configuration = TimemasterWebInstallation.ConfigJson.Exists ? ReadConfigJson() : new JObject();
                configuration[BackendUrlKey] = UrlConfiguration.BackendUri?.AbsoluteUri ?? string.Empty;

                WriteConfigJson(configuration);
            });
        }

        public Task WriteConnectionStringsConfigAsync()
        {
            return Task.Run(() =>
            {
                var file = TimemasterWebInstallation.ConnectionStringsConfig;
                var document = file.Exists ? XDocument.Load(file.FullName) : new XDocument(new XElement("connectionStrings"));

                var entry = document.Root.Element("add");
                if (entry == null)
                {
                    entry = new XElement("add", new XAttribute("name", ConnectionStringName), new XAttribute("providerName", "System.Data.SqlClient"));
                    document.Root.Add(entry);
                }

                entry.SetAttributeValue("connectionString", DatabaseConfiguration.ConnectionStringConfiguration.ConnectionString);
                document.Save(file.FullName);
            });
        }

        /// <summary>
        /// Sets both addresses after a deployment, protocol://domain:port/path/, and writes them.
        /// </summary>
        public async Task ConfigureComponentPathsAsync(string domain, string backendProtocol, int backendPort, string frontendProtocol, int frontendPort)
        {
            UrlConfiguration.FrontendUri = new UriBuilder(frontendProtocol, domain, frontendPort, FrontendApplicationPath + "/").Uri;
            UrlConfiguration.BackendUri = new UriBuilder(backendProtocol, domain, backendPort, BackendApplicationPath + "/").Uri;

            await WriteUserConfigAsync();
            await WriteConfigJsonAsync();
        }

        private JObject ReadConfigJson()
        {
            return JObject.Parse(File.ReadAllText(TimemasterWebInstallation.ConfigJson.FullName));
        }

        private void WriteConfigJson(JObject configuration)
        {
            File.WriteAllText(TimemasterWebInstallation.ConfigJson.FullName, configuration.ToString(Formatting.Indented));
        }

        private static string GetAppSetting(XElement appSettings, string key)
        {
            return (string)appSettings?.Elements("add").FirstOrDefault(add => (string)add.Attribute("key") == key)?.Attribute("value");
        }

        private static void SetAppSetting(XElement appSettings, string key, string value)
        {
            var entry = appSettings.Elements("add").FirstOrDefault(add => (string)add.Attribute("key") == key);
            if (entry == null)
            {
                appSettings.Add(new XElement("add", new XAttribute("key", key), new XAttribute("value", value)));
            }
            else
            {
                entry.SetAttributeValue("value", value);
            }
        }

        private static Uri ParseUri(string text)
        {
            return Uri.TryCreate(text, UriKind.Absolute, out var uri) ? uri : null;
        }
    }
}
