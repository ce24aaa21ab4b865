/*
 * Binds two radio buttons to one SiteDeploymentModeType, with the ConverterParameter string naming
 * the mode each button stands for. Convert checks the button whose name matches the current mode,
 * and ConvertBack turns a checked button into its mode. Only "NewSite" and "ExistingSite" are
 * accepted as parameters; any other string throws NotImplementedException in both directions, and
 * CastUtils rejects a value or parameter of the wrong type.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using IXSALIA.Library.Utils.Common;

    public class SiteDeploymentModeTypeToRadioButtonBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CastUtils.CheckIsOfType<SiteDeploymentModeType>(value);
            CastUtils.CheckIsOfType<string>(parameter);

            var curSiteDeploymentModeType = (SiteDeploymentModeType)value;

            // A switch on strings compares ordinally and with case, so the parameter must match
            // these spellings exactly.
            switch ((string)parameter)
            {
                case "NewSite":
                    return
                        curSiteDeploymentModeType ==
                        SiteDeploymentModeType.NewSite;
                case "ExistingSite":
                    return
                        curSiteDeploymentModeType ==
                        SiteDeploymentModeType.ExistingSite;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The radio button that becomes checked returns its own mode; the one that becomes
        /// unchecked writes nothing back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CastUtils.CheckIsOfType<bool>(value);
            CastUtils.CheckIsOfType<string>(parameter);
            if (false.Equals(value)) return Binding.DoNothing;

            switch ((string)parameter)
            {
                case "NewSite":
                    return SiteDeploymentModeType.NewSite;
                case "ExistingSite":
                    return SiteDeploymentModeType.ExistingSite;
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
