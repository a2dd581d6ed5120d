namespace BrabeZa.Utils.Services.Platform
{
    /// <summary>
    /// Windows versions the client tells apart, oldest first.
    /// </summary>
    public enum OSVersion
    {
        Win7,
        Win8,
        Win81,
        Win10,
        // The clients compare against this spelling.
        Windows10 = Win10
    }

    public interface IPlatformServices
    {
        OSVersion OSVersion { get; }
        void RebootMachine();
        bool IsWindowsHigherThan(int version);
        bool IsWindows11();
        string GetMicrosoftEdgeFilePath();
        string GetIExplorerFilePath();
        string GetInstalledPathForGivenAppName(string exeName);
        bool RepairApp();
        string GetDefaultBrowserPath();
        string GetDefaultMailtoPath();
    }
}
