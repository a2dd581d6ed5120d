using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "status" verb.
    /// </summary>
    public interface IStatusHandler
    {
        Task<int> Handle();
    }
}
