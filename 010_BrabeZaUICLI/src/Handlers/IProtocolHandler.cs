using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "protocol" verb. The parameter name binds the "protocol" argument.
    /// </summary>
    public interface IProtocolHandler
    {
        Task<int> Handle(string protocol);
    }
}
