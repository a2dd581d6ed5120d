using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "turbo_tunnel_count" verb. The parameter name binds the "value" argument.
    /// </summary>
    public interface IPkfTunnelsHandler
    {
        Task<int> Handle(int value);
    }
}
