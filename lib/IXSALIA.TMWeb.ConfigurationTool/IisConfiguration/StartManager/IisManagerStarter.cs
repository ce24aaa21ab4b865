/*
 * Opens the IIS Manager after checking through dism that its management console feature is enabled
 * and that InetMgr.exe exists under inetsrv in the 64-bit system folder. Each outcome is returned
 * as a status, and any exception becomes UnknownError.
 */
using System;
using System.Diagnostics;
using System.IO;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.StartManager
{
    public static class IisManagerStarter
    {
        /// <summary>
        /// Starts the IIS Manager; never throws.
        /// </summary>
        public static StartIisManagerStatusType StartIisManager()
        {
            try
            {
                // Blocks on the async read. This does not deadlock on a UI thread, because every
                // await inside GetFeatureStatesAsync and RunDismAsync drops the captured context.
                var states = IisFeatureManager.GetFeatureStatesAsync(new[] { IisFeatureManager.ManagementConsoleFeature }).GetAwaiter().GetResult();
                var state = states[IisFeatureManager.ManagementConsoleFeature];
                if (state != DismFeatureActivationStateType.Enabled && state != DismFeatureActivationStateType.EnabledWithPendingRestart)
                {
                    return StartIisManagerStatusType.FeatureIsNotInstalled;
                }

                string executable = Path.Combine(IisFeatureManager.SystemDirectory, "inetsrv", "InetMgr.exe");
                if (!File.Exists(executable))
                {
                    return StartIisManagerStatusType.ExecutableNotFoundError;
                }

                Process.Start(new ProcessStartInfo(executable) { UseShellExecute = true });
                return StartIisManagerStatusType.Success;
            }
            catch (Exception)
            {
                return StartIisManagerStatusType.UnknownError;
            }
        }
    }
}
