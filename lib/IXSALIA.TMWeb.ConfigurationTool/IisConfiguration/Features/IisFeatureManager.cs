/*
 * Finds out whether the Windows features needed for IIS hosting are enabled and enables the
 * missing ones. Each check and change starts dism.exe from the 64-bit system folder with English
 * output. GetFeatureStatesAsync makes one run per feature and parses its State line, and Aggregate
 * folds the per-feature states into one, worst first. ActivateAllIisFeaturesAsync reads the
 * states, enables each missing feature, reports progress through ProgressChanged and reads the
 * states again for its result. A static semaphore lets only one dism process started here run at a
 * time, across instances and static callers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features
{
    /// <summary>
    /// Reads and enables the Windows features IIS needs for TimeMaster WEB, one dism.exe run per
    /// feature; the runs of the process are serialized.
    /// </summary>
    public class IisFeatureManager
    {
        /// <summary>
        /// Public so that IisManagerStarter can query this one feature on its own.
        /// </summary>
        public const string ManagementConsoleFeature = "IIS-ManagementConsole";

        /// <summary>
        /// Every feature in this list feeds the aggregate state and is enabled when missing; there
        /// are twelve, so a full read means twelve dism runs.
        /// </summary>
        private static readonly string[] requiredFeatures =
        {
            "IIS-WebServerRole", "IIS-WebServer", "IIS-CommonHttpFeatures", "IIS-StaticContent", "IIS-DefaultDocument",
            "IIS-HttpErrors", "IIS-RequestFiltering", "IIS-ISAPIExtensions", "IIS-ISAPIFilter", "IIS-NetFxExtensibility45",
            "IIS-ASPNET45", ManagementConsoleFeature
        };

        /// <summary>
        /// With a count of 1, a second caller waits in RunDismAsync until the running process has
        /// exited and its output has been read.
        /// </summary>
        private static readonly SemaphoreSlim dismLock = new SemaphoreSlim(1);

        /// <summary>
        /// Raised from ActivateAllIisFeaturesAsync, whose awaits keep the caller's context, so a UI
        /// caller receives the event on its own thread.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Progress is reported after each feature.
        /// </summary>
        public static bool IsProgressAvailable => true;

        /// <summary>
        /// The 64-bit system folder; a 32-bit process on a 64-bit Windows reaches it through
        /// Sysnative.
        /// </summary>
        internal static string SystemDirectory => Environment.Is64BitProcess || !Environment.Is64BitOperatingSystem
            ? Environment.SystemDirectory
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Sysnative");

        public static async Task<DismFeatureActivationStateType> GetWindowsFeaturesActivationStateAsync()
        {
            // A Win32Exception from a dism.exe that cannot be started is not caught here, unlike
            // in ActivateAllIisFeaturesAsync.
            return Aggregate(await GetFeatureStatesAsync(requiredFeatures));
        }

        /// <summary>
        /// Enables every feature that is not enabled yet, with its parents and without restart.
        /// </summary>
        public async Task<DismFeatureActivationResultType> ActivateAllIisFeaturesAsync()
        {
            IDictionary<string, DismFeatureActivationStateType> states;
            // Only this first read is guarded: when dism.exe cannot be started at all, the caller
            // gets DismCouldNotBeInitialized instead of an exception.
            try
            {
                states = await GetFeatureStatesAsync(requiredFeatures);
            }
            catch (Win32Exception)
            {
                return DismFeatureActivationResultType.DismCouldNotBeInitialized;
            }

            // Enable Pending counts as done, so a feature that is already switched on but awaits a
            // restart is not enabled a second time.
            var missingFeatures = states
                .Where(state => state.Value != DismFeatureActivationStateType.Enabled && state.Value != DismFeatureActivationStateType.EnabledWithPendingRestart)
                .Select(state => state.Key)
                .ToList();

            for (int i = 0; i < missingFeatures.Count; i++)
            {
                // /All also enables the parent features the named one depends on, and /NoRestart
                // leaves restarting to the user. The outcome is judged by the state read at the
                // end, not run by run.
                await RunDismAsync($"/Online /Enable-Feature /FeatureName:{missingFeatures[i]} /All /NoRestart");
                // This is the share done after each run: with 4 missing features, the events carry
                // 0.25, 0.5, 0.75 and 1.
                ProgressChanged?.Invoke(this, new ProgressEventArgs((i + 1) / (double)missingFeatures.Count));
            }

            // With nothing to enable, the loop raised no event, so one completion event is sent to
            // finish the progress display.
            if (missingFeatures.Count == 0)
            {
                ProgressChanged?.Invoke(this, new ProgressEventArgs(1));
            }

            // Every state is read again. All features enabled gives Success. Enable Pending with
            // nothing worse gives the restart result. Any error or disabled feature gives Fail.
            switch (Aggregate(await GetFeatureStatesAsync(requiredFeatures)))
            {
                case DismFeatureActivationStateType.Enabled:
                    return DismFeatureActivationResultType.Success;
                case DismFeatureActivationStateType.EnabledWithPendingRestart:
                    return DismFeatureActivationResultType.SuccessButRestartIsRequired;
                default:
                    return DismFeatureActivationResultType.Fail;
            }
        }

        /// <summary>
        /// Runs without the caller's context, so a synchronous caller on the UI thread cannot
        /// block it.
        /// </summary>
        internal static async Task<IDictionary<string, DismFeatureActivationStateType>> GetFeatureStatesAsync(IEnumerable<string> features)
        {
            var states = new Dictionary<string, DismFeatureActivationStateType>();
            foreach (string feature in features)
            {
                // ConfigureAwait(false) lets the loop continue on a pool thread. IisManagerStarter
                // relies on this, because it blocks on this task.
                var (exitCode, output) = await RunDismAsync($"/Online /Get-FeatureInfo /FeatureName:{feature}").ConfigureAwait(false);
                // The first line that starts with State and has a colon gives its text after the
                // colon, trimmed, so "State : Enabled" gives "Enabled" and a trailing carriage
                // return is removed. When no line matches, the result is null.
                string state = output.Split('\n')
                    .Where(line => line.TrimStart().StartsWith("State", StringComparison.OrdinalIgnoreCase) && line.Contains(':'))
                    .Select(line => line.Substring(line.IndexOf(':') + 1).Trim())
                    .FirstOrDefault();

                // A run with a nonzero exit code marks the feature Error whatever its output says.
                // A missing or unknown State text also becomes Error, through ParseState. A
                // repeated feature name overwrites the earlier entry.
                states[feature] = exitCode != 0 ? DismFeatureActivationStateType.Error : ParseState(state);
            }

            return states;
        }

        private static DismFeatureActivationStateType ParseState(string state)
        {
            // The texts are matched exactly and case-sensitively against the English wording that
            // the /English switch requests. Disable Pending counts as Disabled.
            switch (state)
            {
                case "Enabled":
                    return DismFeatureActivationStateType.Enabled;
                case "Enable Pending":
                    return DismFeatureActivationStateType.EnabledWithPendingRestart;
                case "Disabled with Payload Removed":
                    return DismFeatureActivationStateType.DisabledWithPayloadRemoved;
                case "Disabled":
                case "Disable Pending":
                    return DismFeatureActivationStateType.Disabled;
                default:
                    return DismFeatureActivationStateType.Error;
            }
        }

        private static DismFeatureActivationStateType Aggregate(IDictionary<string, DismFeatureActivationStateType> states)
        {
            // The first state in this list that any feature has wins, worst first: one Disabled
            // and one Enable Pending give Disabled. An empty dictionary gives Enabled.
            foreach (var state in new[] { DismFeatureActivationStateType.Error, DismFeatureActivationStateType.DisabledWithPayloadRemoved, DismFeatureActivationStateType.Disabled, DismFeatureActivationStateType.EnabledWithPendingRestart })
            {
                if (states.Values.Contains(state))
                {
                    return state;
                }
            }

            return DismFeatureActivationStateType.Enabled;
        }

        /// <summary>
        /// Throws a Win32Exception when dism.exe cannot be started.
        /// </summary>
        private static async Task<(int ExitCode, string Output)> RunDismAsync(string arguments)
        {
            // English output, whatever the language of Windows
            var startInfo = new ProcessStartInfo(Path.Combine(SystemDirectory, "dism.exe"), "/English " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            };

            // The lock is taken before the process starts, so a second run cannot begin until this
            // one's output is read.
            await dismLock.WaitAsync().ConfigureAwait(false);
            try
            {
                using (var process = Process.Start(startInfo))
                {
                    // The output is read to the end before WaitForExit, so a process that fills
                    // the redirected pipe is not left waiting for a reader.
                    string output = await process.StandardOutput.ReadToEndAsync().ConfigureAwait(false);
                    process.WaitForExit();
                    return (process.ExitCode, output);
                }
            }
            finally
            {
                // Released in finally, so a failed start or a failed read does not leave later
                // callers waiting forever.
                dismLock.Release();
            }
        }
    }
}
