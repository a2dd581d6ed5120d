using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "logout" verb.
    /// </summary>
    public interface ISignOutHandler
    {
        Task<int> Handle();
    }
}
