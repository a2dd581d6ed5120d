using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers.LaunchOnStartup
{
    /// <summary>
    /// The "launch_on_startup" verb. The parameter name binds the "value" argument.
    /// </summary>
    public interface ILaunchOnStartupHandler
    {
        Task<int> Handle(bool value);
    }
}
