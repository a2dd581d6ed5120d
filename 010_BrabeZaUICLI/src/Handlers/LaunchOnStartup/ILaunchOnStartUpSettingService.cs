using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers.LaunchOnStartup
{
    /// <summary>
    /// The launch-on-startup preference the App Service keeps for the UI.
    /// </summary>
    public interface ILaunchOnStartUpSettingService
    {
        Task<bool> Get();

        Task Set(bool value);
    }
}
