/*
 * Turns a site's state into its localized label from the DeployTmWeb resources: Started and
 * Stopped each have a text, and any other state throws NotImplementedException. Converting back is
 * not supported. It covers the same two states as SiteStateTypeToBrushConverter.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

    public class SiteStateTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CastUtils.CheckIsOfType<SiteStateType>(value);

            switch ((SiteStateType)value)
            {
                case SiteStateType.Started:
                    return DeployTmWeb.WebsiteStateStarted;
                case SiteStateType.Stopped:
                    return DeployTmWeb.WebsiteStateStopped;
                default:
                    throw new NotImplementedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
