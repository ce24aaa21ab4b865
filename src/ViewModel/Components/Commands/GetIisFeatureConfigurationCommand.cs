/*
 * Reads the activation state of the Windows features that the IIS needs and stores it on the
 * components view model, translated into the view's own state type. The read goes through
 * IisFeatureManager, and a private switch converts the returned state.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using System;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
    public class GetIisFeatureConfigurationCommand : BaseAsyncCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<GetIisFeatureConfigurationCommand>();

        private readonly ComponentsViewModel viewModel;

        public GetIisFeatureConfigurationCommand(ComponentsViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            // Shown while the read runs; a failed read shows that the state could not be read.
            viewModel.IisFeaturesActivationState = IisFeaturesActivationStateType.ReadingFeatureState;
            DismFeatureActivationStateType actualWindowsFeaturesActivationState;
            try
            {
                // The exception is logged and not rethrown, so a caller awaiting this command does
                // not see it.
                actualWindowsFeaturesActivationState = await IisFeatureManager.GetWindowsFeaturesActivationStateAsync();
            }
            catch (Exception exception)
            {
                logger.Error("could not get feature configuration of the IIS", exception);
                viewModel.IisFeaturesActivationState = IisFeaturesActivationStateType.CouldNotGetActivationState;
                return;
            }
            // The mapping runs outside the try block, so an exception thrown by it reaches the
            // caller and leaves the state at ReadingFeatureState.
            viewModel.IisFeaturesActivationState = GetIisFeaturesActivationStateType(actualWindowsFeaturesActivationState);
        }

        /// <summary>
        /// Both DisabledWithPayloadRemoved and Error become CouldNotGetActivationState, and
        /// EnabledWithPendingRestart keeps a state of its own. Any other value throws
        /// NotImplementedException.
        /// </summary>
        private static IisFeaturesActivationStateType GetIisFeaturesActivationStateType(DismFeatureActivationStateType windowsFeaturesActivationState)
        {
            return windowsFeaturesActivationState switch
            {
                DismFeatureActivationStateType.Enabled => IisFeaturesActivationStateType.Enabled,
                DismFeatureActivationStateType.Disabled => IisFeaturesActivationStateType.Disabled,
                DismFeatureActivationStateType.DisabledWithPayloadRemoved or DismFeatureActivationStateType.Error => IisFeaturesActivationStateType.CouldNotGetActivationState,
                DismFeatureActivationStateType.EnabledWithPendingRestart => IisFeaturesActivationStateType.EnabledButRestartIsRequired,
                _ => throw new System.NotImplementedException(),
            };
        }
    }
}
