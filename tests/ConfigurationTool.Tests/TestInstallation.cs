/*
 * Builds a throwaway setup installation for the tests: a unique temp root with Frontend and
 * Backend subfolders, the three configuration files, and a TimeMasterWebInstallation and
 * FullConfiguration built from that root. Optional arguments supply file contents, and passing
 * null for one leaves that file out, so tests can check how missing files are reported.
 */
using System;
using System.IO;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.Shared.Installation;

namespace ConfigurationTool.Tests
{
    /// <summary>
    /// A setup installation in a fresh temp folder: Frontend\ and Backend\ with the files asked for.
    /// </summary>
    internal sealed class TestInstallation
    {
        /// <summary>
        /// The defaults give a complete, valid installation: a frontend config.json with
        /// backendUrl, a User.config with several appSettings and a connection string named
        /// TimemasterWeb.
        /// </summary>
        public TestInstallation(string configJson = "{ \"backendUrl\": \"http://localhost:8080/TimemasterWebBackend/\", \"title\": \"TM\" }",
            string userConfig = "<appSettings><add key=\"FrontendUrl\" value=\"http://localhost:8080/TimemasterWeb/\" /><add key=\"Plus6SyncEnabled\" value=\"true\" /><add key=\"Plus7ApiKey\" value=\"key-7\" /><add key=\"Other\" value=\"kept\" /></appSettings>",
            string connectionStrings = "<connectionStrings><add name=\"TimemasterWeb\" connectionString=\"Data Source=SQL01;Initial Catalog=TMWeb;User ID=tm;Password=secret\" providerName=\"System.Data.SqlClient\" /></connectionStrings>")
        {
            // The "N" format writes the GUID as 32 hex digits with no hyphens, which gives each
            // instance its own folder.
            Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tmweb-" + Guid.NewGuid().ToString("N")));
            Frontend = Root.CreateSubdirectory("Frontend");
            Backend = Root.CreateSubdirectory("Backend");
            Write(Frontend, "config.json", configJson);
            Write(Backend, "User.config", userConfig);
            Write(Backend, "ConnectionStrings.config", connectionStrings);
            // The installation is built from Root alone, so it has to locate Frontend and Backend
            // itself, as it does for a setup installation.
            Installation = new TimeMasterWebInstallation(Root);
            Configuration = new FullConfiguration(Installation);
        }

        public DirectoryInfo Root { get; }

        public DirectoryInfo Frontend { get; }

        public DirectoryInfo Backend { get; }

        public TimeMasterWebInstallation Installation { get; }

        public FullConfiguration Configuration { get; }

        /// <summary>
        /// The file is read again on each access, so tests see what the configuration code wrote to
        /// disk.
        /// </summary>
        public string ConfigJson => File.ReadAllText(Path.Combine(Frontend.FullName, "config.json"));

        public string UserConfig => File.ReadAllText(Path.Combine(Backend.FullName, "User.config"));

        private static void Write(DirectoryInfo directory, string name, string content)
        {
            // Null content means the file is not created at all.
            if (content != null)
            {
                File.WriteAllText(Path.Combine(directory.FullName, name), content);
            }
        }
    }
}
