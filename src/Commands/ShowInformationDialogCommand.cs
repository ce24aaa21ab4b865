/*
 * Shows the command parameter as an information message box, after the cast helper checks that it
 * is a string.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public class ShowInformationDialogCommand : BaseCommand
    {
        public ShowInformationDialogCommand()
        {
        }

        public override void Execute(object parameter)
        {
            CastUtils.CheckIsOfType<string>(parameter);

            MessageBoxUtils.ShowInformation((string)parameter);
        }
    }
}
