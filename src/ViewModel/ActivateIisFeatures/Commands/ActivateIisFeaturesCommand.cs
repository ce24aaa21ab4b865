/*
 * Activates the IIS-related Windows features asynchronously for ActivateIisFeaturesViewModel,
 * relays progress into it, reports the outcome in a message box and then closes the window.
 * Progress events from IisFeatureManager are passed through the WPF dispatcher before the view
 * model is updated. The progress bar mode is chosen from the static IsProgressAvailable before
 * activation starts. An exception from activation is logged and handled like a Fail result, so it
 * still ends in the error message. Closing is allowed only after the message box, and the close
 * itself runs on the UI thread through a fresh CloseWindowCommand.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ActivateIisFeatures.Commands
{
    public class ActivateIisFeaturesCommand : BaseAsyncCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ActivateIisFeaturesCommand>();

        private readonly ActivateIisFeaturesViewModel viewModel;

        public ActivateIisFeaturesCommand(ActivateIisFeaturesViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            var manager = new IisFeatureManager();
            // Subscribing before activation starts means no progress event raised during the call
            // is missed.
            manager.ProgressChanged += IisFeatureManager_ProgressChanged;
            
            var isManagerCapableOfProgress = IisFeatureManager.IsProgressAvailable;
            // Without progress reporting the bar is made indeterminate, so it does not sit at zero
            // for the whole activation.
            viewModel.IsIndeterminateProgress = !isManagerCapableOfProgress;

            DismFeatureActivationResultType dismActivationFeatureResult;

            try
            {
                dismActivationFeatureResult = await manager.ActivateAllIisFeaturesAsync();
            }
            catch (Exception ex)
            {
                // The exception is swallowed here; mapping it to Fail lets the switch below show
                // the generic activation error.
                logger.Error("could not activate Windows features related to IIS", ex);
                dismActivationFeatureResult = DismFeatureActivationResultType.Fail;
            }

            // Each known result maps to one message box; any other enum value throws
            // NotImplementedException, and then the window is neither allowed to close nor closed.
            switch (dismActivationFeatureResult)
            {
                case DismFeatureActivationResultType.Success:
                    MessageBoxUtils.ShowInformation(Properties.ActivateIisFeatures.FeatureActivationSuccessful);
                    break;

                case DismFeatureActivationResultType.SuccessButRestartIsRequired:
                    MessageBoxUtils.ShowInformation(Properties.ActivateIisFeatures.FeatureActivationSuccessfulButRestartIsRequired);
                    break;

                case DismFeatureActivationResultType.Fail:
                    MessageBoxUtils.ShowError(Properties.ActivateIisFeatures.ActivationOfIisWindowsFeaturesFailed);
                    break;

                case DismFeatureActivationResultType.DismCouldNotBeInitialized:
                    MessageBoxUtils.ShowError(Properties.ActivateIisFeatures.FeatureActivationFailedBecauseOfDismCouldNotBeInitialized);
                    break;

                default:
                    throw new NotImplementedException();
            }

            // The flag is set before CloseWindow, so it is already true when the close runs.
            viewModel.IsClosingAllowed = true;
            CloseWindow();
        }

        private void IisFeatureManager_ProgressChanged(object sender, ProgressEventArgs args)
        {
            // Invoke blocks the thread that raised the event until the UI thread has applied the
            // new value.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                viewModel.Progress = args.ProgressInPercent * 100;
            });
        }

        private void CloseWindow()
        {
            // Runs through the dispatcher so the close happens on the UI thread, whichever thread
            // the continuation after the await resumed on; a new CloseWindowCommand on the same
            // view model is used instead of viewModel.CloseWindowCommand.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                var closeWindowCommand = new CloseWindowCommand(viewModel);
                closeWindowCommand.Execute(null);
            });
        }
    }
}
