/*
 * Binds a group of radio buttons to AddCertificateType: the ConverterParameter names the enum
 * member a button stands for. Convert checks a button when the current value equals its member;
 * for example, value Import with parameter "Generate" gives false. ConvertBack returns that member
 * when the button becomes checked. Unchecking returns Binding.DoNothing, so the button being
 * deselected does not overwrite the value set by the newly checked one. Parameters other than
 * "Generate" or "Import" throw NotImplementedException in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.AddCertificate.Converter;

public class AddCertificateTypeToRadioButtonBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        CastUtils.CheckIsOfType<AddCertificateType>(value);
        CastUtils.CheckIsOfType<string>(parameter);

        var addCertificateType = (AddCertificateType)value;
        var parameterAsString = (string)parameter;

        switch (parameterAsString)
        {
            // nameof yields the member names "Generate" and "Import", so the XAML parameter must
            // match them exactly, including case.
            case nameof(AddCertificateType.Generate):
                return addCertificateType == AddCertificateType.Generate;
            case nameof(AddCertificateType.Import):
                return addCertificateType == AddCertificateType.Import;
            default:
                throw new NotImplementedException();
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        CastUtils.CheckIsOfType<bool>(value);
        CastUtils.CheckIsOfType<string>(parameter);

        var wasChecked = (bool)value;
        var parameterAsString = (string)parameter;

        // Only a checked button writes back.
        if (!wasChecked)
            return Binding.DoNothing;

        switch (parameterAsString)
        {
            case nameof(AddCertificateType.Generate):
                return AddCertificateType.Generate;
            case nameof(AddCertificateType.Import):
                return AddCertificateType.Import;
            default:
                throw new NotImplementedException();
        }
    }
}
