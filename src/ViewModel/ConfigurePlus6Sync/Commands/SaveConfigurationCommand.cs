/*
 * Saves the Plus6 sync page. It copies the enabled flag from the view model into the
 * FullConfiguration resolved from the Unity container, writes the user config, and closes the
 * window on success. A failed write is logged and reported in an error box, and the window stays
 * open.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus6Sync.Commands
{
    public class SaveConfigurationCommand : BaseAsyncCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SaveConfigurationCommand>();

        private readonly ConfigurePlus6SyncViewModel viewModel;
        private readonly FullConfiguration fullConfiguration;

        public SaveConfigurationCommand(ConfigurePlus6SyncViewModel viewModel)
        {
            this.viewModel = viewModel;

            // Resolved once at construction, so every execution writes to the same configuration
            // instance.
            fullConfiguration = UnityConfig.Resolve<FullConfiguration>();
        }

        public override bool CanExecute(object parameter)
        {
            // Always executable, whatever the parameter.
            return true;
        }

        public override async Task AsyncExecution(object parameter)
        {
            // The flag is copied before writing, so if the write fails the in-memory configuration
            // still holds the new value.
            ExportViewModelToFullConfiguration();

            try
            {
                await fullConfiguration.WriteUserConfigAsync();
            }
            catch (Exception e)
            {
                logger.Error("plus6 sync settings cannot be saved", e);
                MessageBoxUtils.ShowError(ConfigurePlus6SyncView.Plus6SyncSettingsCannotBeSaved);
                return;
            }

            CloseWindow();
        }

        private void ExportViewModelToFullConfiguration()
        {
            fullConfiguration.Plus6SyncConfiguration.IsPlus6SyncEnabled = viewModel.IsPlus6SyncEnabled;
        }

        private void CloseWindow()
        {
            // Dispatcher.Invoke runs the close on the UI thread, whichever thread the code after
            // the await resumes on.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.CloseWindowCommand.Execute(null);
            });
        }
    }
}
