using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "list" verb.
    /// </summary>
    public interface IListHandler
    {
        Task<int> Handle();
    }
}
