using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "diagnostics" verb.
    /// </summary>
    public interface IDiagnosticsHandler
    {
        Task<int> Handle();
    }
}
