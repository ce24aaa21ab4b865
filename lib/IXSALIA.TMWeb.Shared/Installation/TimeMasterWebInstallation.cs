/*
 * Locates the configuration files of an installed TimeMaster WEB from a frontend folder and a
 * backend folder, and reports which of them are missing. The setup constructor builds both folders
 * from one parent folder and chains to the two-folder constructor. It then keeps the parent only
 * so that ToString can tell the two kinds apart. Every file property builds a new FileInfo on each
 * read, so IsValid reflects the disk at the moment it is asked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace IXSALIA.TMWeb.Shared.Installation
{
    /// <summary>
    /// The folders of an installed TimeMaster WEB: a setup installation holds Frontend\ and
    /// Backend\ below its folder, a manual one names both folders. Files are checked at call time.
    /// </summary>
    public class TimeMasterWebInstallation
    {
        public const string FrontendFolderName = "Frontend";
        public const string BackendFolderName = "Backend";
        public const string ConfigJsonFileName = "config.json";
        public const string UserConfigFileName = "User.config";
        public const string ConnectionStringsConfigFileName = "ConnectionStrings.config";

        private readonly DirectoryInfo setupInstallationPath;

        public TimeMasterWebInstallation(DirectoryInfo setupInstallationPath)
            : this(new DirectoryInfo(Path.Combine(setupInstallationPath.FullName, FrontendFolderName)),
                new DirectoryInfo(Path.Combine(setupInstallationPath.FullName, BackendFolderName)))
        {
            // Set after the chained constructor has run. It stays null for an instance built from
            // two folders, which is the case ToString tests.
            this.setupInstallationPath = setupInstallationPath;
        }

        public TimeMasterWebInstallation(DirectoryInfo frontendInstallationPath, DirectoryInfo backendInstallationPath)
        {
            FrontendInstallationPath = frontendInstallationPath;
            BackendInstallationPath = backendInstallationPath;
        }

        public DirectoryInfo FrontendInstallationPath { get; }

        public DirectoryInfo BackendInstallationPath { get; }

        /// <summary>
        /// The folder of the running configuration tool.
        /// </summary>
        public DirectoryInfo TimemasterConfigurationToolInstallationPath =>
            new FileInfo((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location).Directory;

        public FileInfo ConfigJson => new FileInfo(Path.Combine(FrontendInstallationPath.FullName, ConfigJsonFileName));

        public FileInfo UserConfig => new FileInfo(Path.Combine(BackendInstallationPath.FullName, UserConfigFileName));

        public FileInfo ConnectionStringsConfig => new FileInfo(Path.Combine(BackendInstallationPath.FullName, ConnectionStringsConfigFileName));

        public IEnumerable<FileInfo> ConfigurationFiles => new[] { ConfigJson, UserConfig, ConnectionStringsConfig };

        /// <summary>
        /// Each read builds fresh FileInfo objects and filters them at once with ToList, so the
        /// list holds the files that were missing at the time of the read.
        /// </summary>
        public IEnumerable<FileInfo> NonAvailableFrontendConfigurationFiles => new[] { ConfigJson }.Where(file => !file.Exists).ToList();

        public IEnumerable<FileInfo> NonAvailableBackendConfigurationFiles => new[] { UserConfig, ConnectionStringsConfig }.Where(file => !file.Exists).ToList();

        /// <summary>
        /// True only when config.json exists in the frontend folder and User.config and
        /// ConnectionStrings.config both exist in the backend folder.
        /// </summary>
        public bool IsValid => !NonAvailableFrontendConfigurationFiles.Any() && !NonAvailableBackendConfigurationFiles.Any();

        public override string ToString()
        {
            return setupInstallationPath != null
                ? $"setup installation {setupInstallationPath.FullName}"
                : $"frontend {FrontendInstallationPath.FullName}, backend {BackendInstallationPath.FullName}";
        }
    }
}
