/*
 * Turns a component type into its localized display name, Frontend or Backend, taken from the
 * General resources, for one-way WPF bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Converter
{
	public class ComponentTypeToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A value that is not a ComponentType, null included, throws ArgumentException. A new
			// enum member without a case throws NotImplementedException.
			if (!(value is ComponentType))
			{
				throw new ArgumentException("value is not " + typeof(ComponentType).Name);
			}

			switch ((ComponentType) value)
			{
				case ComponentType.Frontend:
					return Properties.General.Frontend;

				case ComponentType.Backend:
					return Properties.General.Backend;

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
