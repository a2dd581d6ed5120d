using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "connect" verb. The parameter name binds the "location" argument.
    /// </summary>
    public interface IConnectHandler
    {
        Task<int> Handle(string location);
    }
}
