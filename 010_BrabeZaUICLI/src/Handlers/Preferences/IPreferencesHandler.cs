using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers.Preferences
{
    /// <summary>
    /// The "preferences" verb.
    /// </summary>
    public interface IPreferencesHandler
    {
        Task<int> Handle();
    }
}
