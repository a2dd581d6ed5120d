namespace BrabeZa.Client.Installer.Interfaces
{
    /// <summary>
    /// What each verb of the installer program does; every action returns the program's exit code:
    /// 0 when done, 1 when what was to be removed is still there or what was to be set up is not.
    /// </summary>
    public interface IInstallerActions
    {
        int Install();
        int Uninstall();
        int RemoveForUpgrade();
        int UninstallTAP();
        int UninstallWinTun();
        int UninstallST();
        int UninstallEngine();
        int Migrate();
        int InstallAndMigrate();
        int FailToInstallEngine();
        int FailToInstallWinTun();
        int FailToInstallTAP();
        int FailToInstallSplitTunnel();
        int ShowFailureFlags();
        int ClearFailureFlags();
        int Status();
        int Start();
        int EnableLogging();
        int DisableLogging();
    }
}
