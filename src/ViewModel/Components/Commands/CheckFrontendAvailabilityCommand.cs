/*
 * Probes the configured frontend URI and writes the resulting availability, error details and
 * certificate validation result onto the frontend entry of the components view model. Before
 * probing, it marks the entry as Discovering and clears the details so the view shows a check in
 * progress. Runs can overlap, so a static counter numbers each run. Only a run whose number is
 * still the latest when its probe finishes writes its result; older runs only log theirs.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Frontend;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
    public class CheckFrontendAvailabilityCommand : BaseAsyncCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CheckFrontendAvailabilityCommand>();

        /// <summary>
        /// The counter is static, so it is shared by all instances of this command, and two command
        /// objects also suppress each other's stale results.
        /// </summary>
        private static int latestExecutionNumber = 0;
        private static readonly object latestExecutionNumberLocker = new object();

        private readonly ComponentsViewModel componentsViewModel;
        private readonly FullConfiguration fullConfiguration;

        public CheckFrontendAvailabilityCommand(ComponentsViewModel componentsViewModel, FullConfiguration fullConfiguration)
        {
            this.componentsViewModel = componentsViewModel;
            this.fullConfiguration = fullConfiguration;
        }

        public override async Task AsyncExecution(object parameter)
        {
            int executionNumber;
            // The increment and the copy happen under the lock, so two runs starting together get
            // distinct numbers. For example, runs 1 and 2 start and run 1 finishes last: it sees a
            // latest number of 2 against its own 1 and discards its result.
            lock (latestExecutionNumberLocker)
            {
                latestExecutionNumber = latestExecutionNumber + 1;
                executionNumber = latestExecutionNumber;
            }

            componentsViewModel.FrontendComponentEntry.Availability = ComponentAvailabilityType.Discovering;
            componentsViewModel.FrontendComponentEntry.AvailabilityDetails = string.Empty;

            var frontendUri = fullConfiguration.UrlConfiguration.FrontendUri;
            FrontendAvailabilityDto frontendAvailability;
            // Without a configured URI no probe is made and the result is Unknown.
            if (frontendUri != null)
            {
                frontendAvailability = await FrontendAvailabilityChecker.GetFrontendAvailability(frontendUri);
            }
            else
            {
                frontendAvailability = new FrontendAvailabilityDto
                {
                    AvailabilityType = FrontendAvailabilityType.Unknown
                };
            }

            logger.Info($"detected frontend availability: {frontendAvailability}");

            // This read is outside the lock and compares against whichever run started most
            // recently.
            if (executionNumber == latestExecutionNumber)
            {
                ImportAvailabilityToViewModel(frontendAvailability);
            }
        }

        private void ImportAvailabilityToViewModel(FrontendAvailabilityDto frontendAvailability)
        {
            CheckUtils.EnsureNotNull(frontendAvailability);

            // Maps each frontend result onto the shared component availability states. Any value
            // not listed throws NotImplementedException, so every new FrontendAvailabilityType
            // needs a case here.
            ComponentAvailabilityType componentAvailabilityType = frontendAvailability.AvailabilityType switch
            {
                FrontendAvailabilityType.OnlineAndComponent => ComponentAvailabilityType.Available,
                FrontendAvailabilityType.Offline => ComponentAvailabilityType.Unavailable,
                FrontendAvailabilityType.OnlineButNotComponent => ComponentAvailabilityType.ReceiverAvailableButNotComponent,
                FrontendAvailabilityType.Unknown => ComponentAvailabilityType.Unknown,
                FrontendAvailabilityType.Timeout => ComponentAvailabilityType.Timeout,
                FrontendAvailabilityType.InvalidCertificate => ComponentAvailabilityType.InvalidCertificate,
                _ => throw new NotImplementedException(),
            };

            componentsViewModel.FrontendComponentEntry.Availability = componentAvailabilityType;
            // A missing CheckError becomes an empty string rather than null, matching the reset
            // done before the probe.
            componentsViewModel.FrontendComponentEntry.AvailabilityDetails = frontendAvailability.CheckError?.ToString() ?? string.Empty;
            componentsViewModel.FrontendComponentEntry.LatestServerCertificateValidationResult = frontendAvailability.ServerCertificateValidationResult;
        }
    }
}
