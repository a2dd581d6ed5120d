using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "set_lightway_turbo" verb. The parameter name binds the "value" argument.
    /// </summary>
    public interface ILightwayTurboHandler
    {
        Task<int> Handle(string value);
    }
}
