/*
 * The three configuration file kinds: JSON config, user config, connection strings config.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SeeConfigurationFiles
{
    public enum ConfigurationFileType
    {
        ConfigJson = 1,
        UserConfig = 2,
        ConnectionStringsConfig = 3
    }
}
