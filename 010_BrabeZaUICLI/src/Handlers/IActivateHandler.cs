using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "activate" verb. The parameter name binds the "activationCode" argument.
    /// </summary>
    public interface IActivateHandler
    {
        Task<int> Handle(string activationCode);
    }
}
