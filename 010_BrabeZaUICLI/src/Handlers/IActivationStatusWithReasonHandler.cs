using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "activation_status_reason" verb.
    /// </summary>
    public interface IActivationStatusWithReasonHandler
    {
        Task<int> Handle();
    }
}
