/*
 * Base for view models: OnPropertyChanged raises PropertyChanged with the given property name so
 * that bound views reread it; with no subscriber it does nothing.
 */
using System.ComponentModel;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
