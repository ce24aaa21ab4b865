/*
 * One row of the connection string list: a key and its value as text. Both setters compare
 * ordinally and raise PropertyChanged only when the text actually changes, so an edit that changes
 * only letter case counts as a change.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection
{
    public class ConnectionStringKeyValuePairViewModel : BaseViewModel
    {
        private string key;
        private string value;

        public string Key
        {
            get => key;
            set
            {
                if (string.Equals(key, value, System.StringComparison.Ordinal)) { return; }
                key = value;
                OnPropertyChanged(nameof(Key));
            }
        }

        public string Value
        {
            get => value;
            set
            {
                if (string.Equals(this.value, value, System.StringComparison.Ordinal)) { return; }
                this.value = value;
                OnPropertyChanged(nameof(Value));
            }
        }
    }
}
