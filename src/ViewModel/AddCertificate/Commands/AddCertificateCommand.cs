/*
 * Imports a certificate file into the store with the password from AddCertificateViewModel, then
 * marks the dialog successful and closes it. Only the Import type is handled; Generate and any
 * other type throw NotImplementedException. A null file name is logged and the command returns
 * without closing. A failing load is logged and shown as an error, and it also leaves the window
 * open. The load is a static call made inside the using block of a new TimeMasterIisConfigurator,
 * whose instance is disposed when the block ends.
 */
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.Library.Utils.Logging;
using System;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.AddCertificate.Commands;

public class AddCertificateCommand : BaseCommand
{
    private static readonly ILogger logger = LoggingFactory.CreateLogger<AddCertificateCommand>();

    private readonly AddCertificateViewModel addCertificateViewModel;

    public AddCertificateCommand(AddCertificateViewModel addCertificateViewModel)
    {
        this.addCertificateViewModel = addCertificateViewModel;
    }

    public override void Execute(object parameter)
    {
        switch (addCertificateViewModel.AddCertificateType)
        {
            case AddCertificateType.Generate:
                throw new NotImplementedException();

            case AddCertificateType.Import:
                var passwordForCertificateFile = addCertificateViewModel.CertificatePasswordForImport;
                var filenameOfCertificate = addCertificateViewModel.CertificateFileNameForImport;

                // Only null is checked here; an empty string goes on to the load and fails there,
                // if at all.
                if (filenameOfCertificate == null)
                {
                    logger.Warn(
                        "Filename of certificate was null. Import command was not successfully executed.");
                    return;
                }

                using (new TimeMasterIisConfigurator())
                {
                    try
                    {
                        // Null is passed on as the password when none was entered.
                        TimeMasterIisConfigurator.LoadCertificateFileIntoStore(filenameOfCertificate, passwordForCertificateFile);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Cannot load certificate with filename \"" + filenameOfCertificate +
                                     "\" into the store.", ex);
                        MessageBoxUtils.ShowError(Properties.DeployTmWeb.CannotLoadCertificateIntoStore);

                        // Returning here skips the success flag, so WasAddingCertificateSuccessful
                        // stays false.
                        return;
                    }

                    // break leaves the switch from inside the using block; the configurator is
                    // disposed first, then the success steps below run.
                    break;
                }
            default:
                throw new NotImplementedException();
        }

        // Reached only from the Import case after a load without exception.
        addCertificateViewModel.WasAddingCertificateSuccessful = true;
        addCertificateViewModel.CloseWindowCommand.Execute(null);
    }
}
