/*
 * Silently removes an installed MSI product, identified by an upgrade code passed as the first
 * argument, and records each step in the Windows Application event log. Main turns the upgrade
 * code into a product code with GetMSIProductCode, checks that the product is installed with
 * GetMSIProduct, then calls UninstallMSIProduct. That method runs GetMSIProduct again afterwards
 * to check that the product is gone. The process exits with 1 on a missing argument, a failed
 * removal or an exception, and with 0 otherwise, including when there was nothing to remove.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;

namespace BrabeZa.Client.Uninstaller
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string EventSource = "BrabeZa Uninstaller";
            string EventMessage = "";
            string ProductCode = null;
            // The source is registered under the Application log if it is missing, so the
            // WriteEntry calls that follow can use it; each method repeats this check.
            if (!EventLog.SourceExists(EventSource))
            {
                EventLog.CreateEventSource(EventSource, "Application");
            }

            // Without an argument this logs an error and exits with 1 before args[0] is read.
            if (args == null || args.Length == 0)
            {
                EventMessage = string.Format("Uninstaller requires UpgradeCode (GUID) as an command line argument of MSI installer to remove.");
                EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Error, 200);
                System.Environment.Exit(1);
            }

            string UpgradeCode = args[0];

            try
            {
                ProductCode = GetMSIProductCode(UpgradeCode);
            }
            catch
            {
                EventMessage = string.Format("{0} UpgradeCode was not found, exiting.", UpgradeCode);
                EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Information, 200);
                System.Environment.Exit(1);
            }

            // GetMSIProductCode returns null when no related product exists. The else branch then
            // formats null as an empty string, so the log reads " product was not found, exiting."
            if (ProductCode != null && GetMSIProduct(ProductCode))
            {
                EventMessage = string.Format("{0} product was found, trying to remove.", ProductCode);
                EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Information, 200);
                UninstallMSIProduct(ProductCode);
            }
            else
            {
                EventMessage = string.Format("{0} product was not found, exiting.", ProductCode);
                EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Information, 200);
            }

            // Also reached when the product was not found, so that case counts as success.
            System.Environment.Exit(0);
        }

        public static string GetMSIProductCode(string upgradeCode)
        {
            string EventSource = "BrabeZa Uninstaller";

            if (!EventLog.SourceExists(EventSource))
            {
                EventLog.CreateEventSource(EventSource, "Application");
            }

            string EventMessage;

            System.Collections.Generic.IEnumerable<ProductInstallation> ProductsInstallations = null;

            try
            {
                // ToList enumerates inside the try, so lookup errors are logged here. The list
                // then stays null, and the method returns null.
                ProductsInstallations = ProductInstallation.GetRelatedProducts(upgradeCode).ToList();
            }
            catch (Exception e)
            {
                EventMessage = string.Format("During checking {0} product an error occured: {1}", upgradeCode, e);
                EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Error, 200);
            }
            
            if (ProductsInstallations != null)
            {
                // The loop returns on its first item, so when several products share the upgrade
                // code, only the first product code is used.
                foreach (ProductInstallation product in ProductsInstallations)
                {
                    EventMessage = string.Format("During checking product with upgradeCode: {0}, found ProductCode: {1}", upgradeCode, product.ProductCode);
                    EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Information, 200);
                    return product.ProductCode;
                }
            }
            return null;
        }

        public static bool GetMSIProduct(string productCode)
        {
            string EventSource = "BrabeZa Uninstaller";

            if (!EventLog.SourceExists(EventSource))
            {
                EventLog.CreateEventSource(EventSource, "Application");
            }

            string EventMessage;

            System.Collections.Generic.IEnumerable<ProductInstallation> ProductsInstallations = null;

            try
            {
                // The SID "s-1-1-0" together with UserContexts.All searches every user and install
                // context, not just the current user's.
                ProductsInstallations = ProductInstallation.GetProducts(productCode, "s-1-1-0", UserContexts.All).ToList();
            }
            catch (Exception e)
            {
                EventMessage = string.Format("During cheking {0} product an error occured: {1}", productCode, e);
                EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Error, 200);
            }

            if (ProductsInstallations != null)
            {
                // True as soon as one installation is listed; an empty list or a failed lookup
                // gives false.
                foreach (ProductInstallation product in ProductsInstallations)
                {
                    return true;
                }
            }
            return false;
        }

        public static void UninstallMSIProduct(string productCode)
        {
            string EventSource = "BrabeZa Uninstaller";

            if (!EventLog.SourceExists(EventSource))
            {
                EventLog.CreateEventSource(EventSource, "Application");
            }

            string EventMessage;

            // For a product code P, the log path is %TEMP%\Uninstall_P.txt.
            string LogFile = string.Format("{0}\\Uninstall_{1}.txt", System.Environment.GetEnvironmentVariable("temp"), productCode);

            Installer.SetInternalUI(InstallUIOptions.Silent);

            // Logging is turned on before ConfigureProduct so that the removal itself is written
            // verbosely to LogFile.
            Installer.EnableLog(InstallLogModes.Verbose, LogFile);

            try
            {
                // InstallState.Absent removes the product, and REBOOT=ReallySuppress stops the
                // installer from restarting the machine.
                Installer.ConfigureProduct(productCode, 0, InstallState.Absent, "REBOOT=ReallySuppress");

                // The product is queried again; if it is still listed, the removal is treated as
                // failed.
                if (GetMSIProduct(productCode))
                {
                    EventMessage = string.Format("{0} product was not uninstalled , log file located at: {1}", productCode, LogFile);
                    EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Error, 200);
                    // Environment.Exit ends the process without throwing, so the catch below does
                    // not run for this path.
                    System.Environment.Exit(1);
                }
                else
                {
                    EventMessage = string.Format("{0} product uninstalled, log file located at: {1}", productCode, LogFile);
                    EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Information, 200);
                }
            }
            catch (Exception e)
            {
                // Any exception from the removal or the check is logged and ends the process with
                // exit code 1.
                EventMessage = string.Format("During uninstalling {0} product an error occured: {1}", productCode, e);
                EventLog.WriteEntry(EventSource, EventMessage, EventLogEntryType.Error, 200);
                System.Environment.Exit(1);
            }
        }
    }
}
