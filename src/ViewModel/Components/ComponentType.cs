using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components
{
    /// <summary>
    /// Two component kinds, frontend and backend, numbered from one.
    /// </summary>
    public enum ComponentType
    {
        Frontend = 1,
        Backend = 2
    }
}
