/*
 * Defines the command-line verbs that the CommandLineParser library recognises, one empty class
 * per verb. Parsing produces an instance of whichever class matches the verb given, and the action
 * to run is picked from that instance's type. None of the classes has properties, so no verb takes
 * options or values.
 */
using CommandLine;
using CommandLine.Text;
using BrabeZa.Client.Installer.ActionsFactoryLib;
using BrabeZa.Client.Installer.Interfaces;
using BrabeZa.Client.Installer.Logging.Logging;

namespace BrabeZa.Client.Installer.CLI
{
    /// <summary>
    /// The user types the verb string, not the class name, so renaming a class leaves the command
    /// line unchanged while editing the string changes it.
    /// </summary>
    [Verb("Uninstall", HelpText = "Uninstalls the TAP driver, Split Tunneling driver and the Engine")]
    internal class UninstallVerb
    {
    }

    /// <summary>
    /// This verb has the same help text as Uninstall, so only its name and class type set the two
    /// apart.
    /// </summary>
    [Verb("RemoveForUpgrade", HelpText = "Uninstalls the TAP driver, Split Tunneling driver and the Engine")]
    internal class RemoveForUpgradeVerb
    {
    }

    [Verb("UninstallTAP", HelpText = "Uninstalls the TAP driver")]
    internal class UninstallTAPVerb
    {
    }

    [Verb("UninstallWinTun", HelpText = "Uninstalls the WinTun driver")]
    internal class UninstallWinTunVerb
    {
    }

    [Verb("UninstallST", HelpText = "Uninstalls the Split Tunneling driver")]
    internal class UninstallSTVerb
    {
    }

    [Verb("UninstallEngine", HelpText = "Uninstalls Engine")]
    internal class UninstallEngineVerb
    {
    }

    [Verb("Install", HelpText = "Installs the TAP driver, Split Tunneling driver and the Engine")]
    internal class InstallVerb
    {
    }

    [Verb("Migrate", HelpText = "Tries to Migrate")]
    internal class MigrateVerb
    {
    }

    [Verb("InstallAndMigrate", HelpText = "Installs the TAP driver, Split Tunneling driver and the Engine and then tries to Migrate")]
    internal class InstallAndMigrateVerb
    {
    }

    /// <summary>
    /// The four FailToInstall verbs carry no arguments, so the component whose failure flag is set
    /// is known only from which verb was chosen.
    /// </summary>
    [Verb("FailToInstallEngine", HelpText = "Sets a flag so that attempts to install the Engine will fail.")]
    internal class FailToInstallEngineVerb
    {
    }

    [Verb("FailToInstallWinTun", HelpText = "Sets a flag so that attempts to install the WinTun driver will fail.")]
    internal class FailToInstallWinTunVerb
    {
    }

    [Verb("FailToInstallTAP", HelpText = "Sets a flag so that attempts to install the TAP driver will fail.")]
    internal class FailToInstallTAPVerb
    {
    }

    [Verb("FailToInstallSplitTunnel", HelpText = "Sets a flag so that attempts to install the Split Tunneling driver will fail.")]
    internal class FailToInstallSplitTunnelVerb
    {
    }

    [Verb("ShowFailureFlags", HelpText = "Shows which failure flags have been set")]
    internal class ShowFailureFlagsVerb
    {
    }

    [Verb("ClearFailureFlags", HelpText = "Clears the failure flags")]
    internal class ClearFailureFlagsVerb
    {
    }

    [Verb("Status", HelpText = "Shows the installation status")]
    internal class StatusVerb
    {
    }

    [Verb("Start", HelpText = "Tries to Start")]
    internal class StartVerb
    {
    }

    [Verb("EnableLogging", HelpText = "Enables Logging")]
    internal class EnableLoggingVerb
    {
    }

    /// <summary>
    /// Giving any verb an option would mean adding a property marked with the library's Option or
    /// Value attribute to its class.
    /// </summary>
    [Verb("DisableLogging", HelpText = "Disables Logging")]
    internal class DisableLoggingVerb
    {
    }
}
