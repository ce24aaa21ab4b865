/*
 * Checks whether the configured backend URI answers and writes the outcome into the backend entry
 * of the components view model. Each run first marks the entry as Discovering, then queries
 * BackendAvailabilityChecker, or reports Unknown when no URI is configured. It logs the result and
 * maps the backend availability kind onto the component availability kind of the same name. A
 * static counter shared by all instances makes sure that, when runs overlap, only the newest run
 * publishes its result.
 */
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Backend;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
	public class CheckBackendAvailabilityCommand : BaseAsyncCommand
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<CheckBackendAvailabilityCommand>();

		private readonly ComponentsViewModel componentsViewModel;
		private readonly FullConfiguration fullConfiguration;

		/* remember the number of the latest execution in order to cancel the check
		 * if the command is executed multiple times simultaneously */
		private static int latestExecutionNumber = 0;

		/// <summary>
		/// Guards the increment-and-read of the counter so that two runs never receive the same
		/// number.
		/// </summary>
		private static readonly object latestExecutionNumberLocker = new object();

		public CheckBackendAvailabilityCommand(
			ComponentsViewModel componentsViewModel,
			FullConfiguration fullConfiguration)
		{
			this.componentsViewModel = componentsViewModel;
			this.fullConfiguration = fullConfiguration;
		}

		public override async Task AsyncExecution(object parameter)
		{
			int executionNumber;

			// Example: runs A and B start back to back and get numbers 1 and 2. When A's check
			// returns, latestExecutionNumber is already 2, so A's result is only logged and B's
			// result is the one shown.
			lock (latestExecutionNumberLocker)
			{
				latestExecutionNumber++;
				executionNumber = latestExecutionNumber;
			}

			// The entry is reset before the await, so while the check runs the entry shows
			// Discovering with no details left over from an earlier run.
			componentsViewModel.BackendComponentEntry.Availability = ComponentAvailabilityType.Discovering;
			componentsViewModel.BackendComponentEntry.AvailabilityDetails = string.Empty;

			var backendUri = fullConfiguration.UrlConfiguration.BackendUri;
			BackendAvailabilityDto backendAvailability;

			if (backendUri != null)
			{
				backendAvailability = await BackendAvailabilityChecker.GetBackendAvailability(backendUri);
			}
			else
			{
				// Without a backend URI nothing is queried, and the entry ends up Unknown.
				backendAvailability = new BackendAvailabilityDto
				{
					AvailabilityType = BackendAvailabilityType.Unknown
				};
			}

			logger.Info($"detected backend availability: {backendAvailability}");

			if (executionNumber == latestExecutionNumber)
			{
				ImportAvailabilityToViewModel(backendAvailability);
			}
		}

		private void ImportAvailabilityToViewModel(BackendAvailabilityDto backendAvailability)
		{
			CheckUtils.EnsureNotNull(backendAvailability);

			ComponentAvailabilityType availabilityType;

			// Each backend kind maps to the component kind of the same name. A kind without a case
			// here throws NotImplementedException.
			switch (backendAvailability.AvailabilityType)
			{
				case BackendAvailabilityType.Unknown:
					availabilityType = ComponentAvailabilityType.Unknown;
					break;

				case BackendAvailabilityType.Available:
					availabilityType = ComponentAvailabilityType.Available;
					break;

				case BackendAvailabilityType.Unavailable:
					availabilityType = ComponentAvailabilityType.Unavailable;
					break;

				case BackendAvailabilityType.ReceiverAvailableButNotComponent:
					availabilityType = ComponentAvailabilityType.ReceiverAvailableButNotComponent;
					break;

				case BackendAvailabilityType.ServerCannotStart:
					availabilityType = ComponentAvailabilityType.ServerCannotStart;
					break;

				case BackendAvailabilityType.Timeout:
					availabilityType = ComponentAvailabilityType.Timeout;
					break;

				case BackendAvailabilityType.InvalidCertificate:
					availabilityType = ComponentAvailabilityType.InvalidCertificate;
					break;

				default:
					throw new System.NotImplementedException();
			}

			componentsViewModel.BackendComponentEntry.Availability = availabilityType;
			// The details text prefers the check error's text, then the response body, and falls
			// back to an empty string, so it is never null.
			componentsViewModel.BackendComponentEntry.AvailabilityDetails = backendAvailability.CheckError?.ToString()
				?? backendAvailability.CheckResponseContent
				?? string.Empty;
			// The certificate result is copied even when it is null, which replaces any result
			// left by an earlier run.
			componentsViewModel.BackendComponentEntry.LatestServerCertificateValidationResult =
				backendAvailability.ServerCertificateValidationResult;
		}
	}
}
