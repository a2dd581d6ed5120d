using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "network_lock" verb. The parameter name binds the "value" argument.
    /// </summary>
    public interface INetworkLockHandler
    {
        Task<int> Handle(string value);
    }
}
