using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    /// <summary>
    /// The "set_analytics" verb. The parameter name binds the "enabled" argument.
    /// </summary>
    public interface ISetSoldavelHandler
    {
        Task<int> Handle(bool enabled);
    }
}
