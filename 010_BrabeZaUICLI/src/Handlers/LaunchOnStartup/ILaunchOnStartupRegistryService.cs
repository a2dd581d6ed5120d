namespace BrabeZa.UI.CLI.Handlers.LaunchOnStartup
{
    /// <summary>
    /// The user's autostart entry that starts the UI at sign-in.
    /// </summary>
    public interface ILaunchOnStartupRegistryService
    {
        void Set(bool value);
    }
}
