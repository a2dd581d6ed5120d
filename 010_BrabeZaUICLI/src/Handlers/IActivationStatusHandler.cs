using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "activation_status" verb.
    /// </summary>
    public interface IActivationStatusHandler
    {
        Task<int> Handle();
    }
}
