/*
 * Lets the user browse for one of three installation directories, named by the command parameter.
 * The directory currently stored in the shared DTO is preselected in a folder dialog. A confirmed
 * choice is written into the DTO and into the view model's matching path string. The DTO is then
 * stored through ConfigurationProvider.
 */
using System.IO;
using System.Windows.Forms;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto;
using Directory = System.IO.Directory;
using DialogResult = System.Windows.Forms.DialogResult;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths.Commands
{
    public class SelectDirectoryCommand : BaseCommand
    {
        private readonly SelectPathsViewModel viewModel;
        /// <summary>
        /// This is the same DTO instance that SelectPathsViewModel holds, so changes made here are
        /// visible to it without copying.
        /// </summary>
        private readonly SelectedTimeMasterWebInstallationDto selectedTimeMasterWebInstallation;

        public SelectDirectoryCommand(SelectPathsViewModel selectPathsViewModel,
            SelectedTimeMasterWebInstallationDto selectedTimeMasterWebInstallation)
        {
            CheckUtils.EnsureNotNull(selectPathsViewModel);
            CheckUtils.EnsureNotNull(selectedTimeMasterWebInstallation);
            viewModel = selectPathsViewModel;
            this.selectedTimeMasterWebInstallation = selectedTimeMasterWebInstallation;
        }

        public override void Execute(object parameter)
        {
            // The parameter's text must name an InstallationPathType member, for example
            // "Frontend". A null parameter throws on ToString before any parsing happens.
            InstallationPathType installationPathType = GetInstallationPathType(parameter.ToString());
            DirectoryInfo currentSelectedDirectory;
            switch (installationPathType)
            {
                case InstallationPathType.Setup:
                    currentSelectedDirectory = selectedTimeMasterWebInstallation.SetupInstallationPath;
                    break;
                case InstallationPathType.Frontend:
                    currentSelectedDirectory = selectedTimeMasterWebInstallation.FrontendInstallationPath;
                    break;
                case InstallationPathType.Backend:
                    currentSelectedDirectory = selectedTimeMasterWebInstallation.BackendInstallationPath;
                    break;
                default:
                    throw new System.NotImplementedException();
            }

            // Null means the dialog was not confirmed with OK; the command then returns, leaving
            // the DTO and the view model untouched.
            DirectoryInfo selectedDirectory = GetSelectedDirectory(currentSelectedDirectory);
            if (selectedDirectory == null)
                return;

            switch (installationPathType)
            {
                case InstallationPathType.Setup:
                    selectedTimeMasterWebInstallation.SetupInstallationPath = selectedDirectory;
                    // The setup setter does not write the DTO, so the line above does. For
                    // frontend and backend, the view-model setters also write and store the DTO,
                    // and this command stores it again afterwards.
                    viewModel.SetupInstallationPath = selectedDirectory.FullName;
                    break;
                case InstallationPathType.Frontend:
                    selectedTimeMasterWebInstallation.FrontendInstallationPath = selectedDirectory;
                    viewModel.FrontendInstallationPath = selectedDirectory.FullName;
                    break;
                case InstallationPathType.Backend:
                    selectedTimeMasterWebInstallation.BackendInstallationPath = selectedDirectory;
                    viewModel.BackendInstallationPath = selectedDirectory.FullName;
                    break;
                default:
                    throw new System.NotImplementedException();
            }
            ConfigurationProvider.SelectedTimeMasterWebInstallation = selectedTimeMasterWebInstallation;
        }

        private InstallationPathType GetInstallationPathType(string tag)
        {
            return EnumUtils.Parse<InstallationPathType>(tag);
        }

        private DirectoryInfo GetSelectedDirectory(DirectoryInfo preselectedDirectory)
        {
            using (FolderBrowserDialog browser = new FolderBrowserDialog())
            {
                // With no directory stored yet, SelectedPath is set to null and the dialog opens
                // without a preselected folder.
                browser.SelectedPath = preselectedDirectory?.FullName;
                if (browser.ShowDialog() == DialogResult.OK)
                {
                    return new DirectoryInfo(browser.SelectedPath);
                }
                return null;
            }
        }
    }
}
