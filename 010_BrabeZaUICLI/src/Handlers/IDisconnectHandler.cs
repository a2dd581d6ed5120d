using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "disconnect" verb.
    /// </summary>
    public interface IDisconnectHandler
    {
        Task<int> Handle();
    }
}
