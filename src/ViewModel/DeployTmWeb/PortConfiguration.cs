/*
 * Carries a candidate port and the ports already considered taken into DeployPortValidationRule.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb
{
    using System.Collections.Generic;

    public class PortConfiguration
    {
        public int Port
        {
            get;
            set;
        }

        public IEnumerable<int> ForbiddenPorts
        {
            get;
            set;
        }
    }
}
