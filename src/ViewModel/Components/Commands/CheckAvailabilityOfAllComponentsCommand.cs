/*
 * Starts the frontend and backend availability checks of the components view model together and
 * completes once both have finished, so the two checks run at the same time rather than one after
 * the other.
 */
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
	public class CheckAvailabilityOfAllComponentsCommand : BaseAsyncCommand
	{
		readonly ComponentsViewModel componentsViewModel;

		public CheckAvailabilityOfAllComponentsCommand(ComponentsViewModel componentsViewModel)
		{
			this.componentsViewModel = componentsViewModel;
		}

		public override async Task AsyncExecution(object parameter)
		{
			Task checkFrontendAvailabilityTask = componentsViewModel.CheckFrontendAvailabilityCommand.ExecuteAsync(null);
			Task checkBackendAvailabilityTask = componentsViewModel.CheckBackendAvailabilityCommand.ExecuteAsync(null);

			// If either check throws, awaiting WhenAll rethrows that exception.
			await Task.WhenAll(checkFrontendAvailabilityTask, checkBackendAvailabilityTask);
		}
	}
}
