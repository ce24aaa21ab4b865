/*
 * Carries a progress fraction from feature activation to listeners. Despite the property name, the
 * activation sends fractions such as 0.25, not percentages, and the value is passed on unchecked.
 */
using System;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double progressInPercent)
        {
            ProgressInPercent = progressInPercent;
        }

        /// <summary>
        /// The share done, from 0 to 1.
        /// </summary>
        public double ProgressInPercent { get; }
    }
}
