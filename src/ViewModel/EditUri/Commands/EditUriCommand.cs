/*
 * Saves the URI entered in an EditUrlViewModel into the shared configuration and closes the
 * dialog. AsyncExecution reads the URI and component type, updates the matching URL setting,
 * writes the file for that component, marks the view model as edited and then closes the window
 * through the application dispatcher. FullConfiguration is resolved from the Unity container when
 * the command is built, not passed in.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditUri.Commands {
    public class EditUriCommand : BaseAsyncCommand {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<EditUriCommand>();

        private readonly EditUrlViewModel editUrlViewModel;
        private readonly FullConfiguration fullConfiguration;

        public EditUriCommand(EditUrlViewModel editUrlViewModel) {
            this.editUrlViewModel = editUrlViewModel;
            // Resolution happens at construction, so the container must be able to supply
            // FullConfiguration before an EditUrlViewModel is created.
            fullConfiguration = UnityConfig.Resolve<FullConfiguration>();
        }

        public override async Task AsyncExecution(object parameter) {
            Uri uri = editUrlViewModel.Uri;
            ComponentType compType = editUrlViewModel.ComponentType;

            logger.Info($"change uri of {compType} to {uri}");

            // Frontend and Backend each update a different UrlConfiguration property; any other
            // component type throws before anything is saved or the window is closed.
            switch (editUrlViewModel.ComponentType) {
                case ComponentType.Frontend:
                    await SaveFrontendUri(uri);
                    break;
                case ComponentType.Backend:
                    await SaveBackendUri(uri);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(editUrlViewModel.ComponentType), compType, null);
            }
            // Reached after a write failure too, because both save methods report their errors in
            // a message box instead of rethrowing.
            editUrlViewModel.WasEdited = true;

            CloseWindow();
        }

        private async Task SaveFrontendUri(Uri uri) {
            // The in-memory value is set before writing, so it stays changed even if writing
            // User.config fails.
            fullConfiguration.UrlConfiguration.FrontendUri = uri;
            try {
                // The frontend address lives in User.config, the backend address in config.json, so
                // each component writes a different file.
                await fullConfiguration.WriteUserConfigAsync();
            } catch (Exception e) {
                logger.Error("cannot write configured frontend uri to User.config", e);
                MessageBoxUtils.ShowError(Properties.EditUri.UriCannotBeWrittenToFile);
            }
        }

        private async Task SaveBackendUri(Uri uri) {
            fullConfiguration.UrlConfiguration.BackendUri = uri;
            try {
                await fullConfiguration.WriteConfigJsonAsync();
            } catch (Exception e) {
                logger.Error("cannot write configured backend uri to config.json", e);
                MessageBoxUtils.ShowError(Properties.EditUri.UriCannotBeWrittenToFile);
            }
        }

        private void CloseWindow() {
            // Invoke runs the close on the UI thread and blocks until it finishes, because WPF
            // windows can only be accessed from their own thread.
            Application.Current.Dispatcher.Invoke(() => {
                new CloseWindowCommand(editUrlViewModel).Execute(null);
            });
        }
    }
}
