/*
 * Builds a zip file of diagnosis data in the folder chosen on GenerateDiagnosisDataViewModel, then
 * closes the dialog. AsyncExecution marks the view model as busy and passes settings taken from
 * the view model and the shared configuration to TMWebDiagnosisDataGenerator. On success it can
 * open the file in Explorer, then shows a success message, stores the chosen path and closes. Any
 * failure shows an error and leaves the window open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.Shared.DiagnosisData;
using IXSALIA.TMWeb.Shared.DiagnosisData.Model;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ZipLogFiles.Commands {
    public class GenerateDiagnosisDataCommand : BaseAsyncCommand {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<GenerateDiagnosisDataCommand>();

        /// <summary>
        /// Time after which the token passed to the generator is cancelled.
        /// </summary>
        private static readonly TimeSpan generationTimeout = TimeSpan.FromSeconds(60.0);

        private readonly GenerateDiagnosisDataViewModel viewModel;
        private readonly FullConfiguration fullConfiguration;

        public GenerateDiagnosisDataCommand(GenerateDiagnosisDataViewModel viewModel,
            FullConfiguration fullConfiguration) {
            // Both dependencies are required, so a null value fails at construction rather than
            // during a later run.
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            this.fullConfiguration = fullConfiguration ??
                                     throw new ArgumentNullException(nameof(fullConfiguration));
        }

        public override async Task AsyncExecution(object parameter) {
            FileInfo zipFile = null;

            try {
                viewModel.IsGenerationRunning = true;
                zipFile = await CreateZipFileAsync();
            } catch (Exception e) {
                MessageBoxUtils.ShowError(GenerateDiagnosisDataView.CouldNotGenerateDiagnosisData);
                logger.Error("could not create zip file with log files", e);
                return;
            } finally {
                viewModel.IsGenerationRunning = false;
            }

            // zipFile is not null here, because every failure to create it has already returned
            // above.
            if (viewModel.IsOpeningNewDiagnosisDataFileInWindowsExplorer) {
                viewModel.OpenFileInWindowsExplorerCommand.Execute(zipFile.FullName);
            }

            MessageBoxUtils.ShowInformation(GenerateDiagnosisDataView.DiagnosisDataGenerationSuccessful);

            CloseWindow();
        }

        private async Task<FileInfo> CreateZipFileAsync() {
            // Uses local time to the second, with hyphens instead of colons because colons are not
            // allowed in Windows file names; two runs within the same second produce the same
            // name.
            string fileName = $"Timemaster Log Files {DateTime.Now:yyyy-MM-dd HH-mm-ss}.zip";
            var zipFile = new FileInfo(Path.Combine(viewModel.SelectedDiagnosisDataDirectory, fileName));
            ITMWebDiagnosisDataGenerator diagnosisDataGenerator = new TMWebDiagnosisDataGenerator();

            // The token source is disposed only after the await completes, so its timer covers the
            // whole generation.
            using (var cancelTokenSource = new CancellationTokenSource(generationTimeout)) {
                // Database sample and system information follow the view model's flags, HTTP
                // response logs are always added, and the connection string is read
                // null-conditionally, so a missing database configuration passes null instead of
                // throwing.
                await diagnosisDataGenerator.GenerateDiagnosisDataZipFileAsync(new DiagnosisDataZipFileGenerationSettingsDto() {
                    ZipFilePath = zipFile,
                    IsAddingDatabaseSample = viewModel.IsGeneratingDatabaseSample,
                    IsAddingSystemInformation = viewModel.IsGeneratingSystemInformation,
                    IsAddingHttpResponseLogs = true,
                    DateFilter = viewModel.DateFilter,
                    SqlConnectionStringForBackendDatabase = fullConfiguration.DatabaseConfiguration?.ConnectionStringConfiguration?.ConnectionString,
                    BackendPath = fullConfiguration.TimemasterWebInstallation.BackendInstallationPath,
                    TimemasterWebInstallationPath = fullConfiguration.TimemasterWebInstallation
                        .TimemasterConfigurationToolInstallationPath,
                }, cancelTokenSource.Token);
            }

            return zipFile;
        }

        private void CloseWindow() {
            // Runs only on the success path, so the chosen directory is stored before the window
            // closes.
            viewModel.SaveSelectedLogFileZipPath();

            Application.Current.Dispatcher.Invoke(() => { viewModel.CloseWindowCommand.Execute(null); });
        }
    }
}
