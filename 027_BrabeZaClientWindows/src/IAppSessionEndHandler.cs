using System.Windows;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// The members of AppSessionEndHandler, as its callers use them.
    /// </summary>
    public interface IAppSessionEndHandler
    {
        void HandleAppSessionEnd(ReasonSessionEnding reason);
    }
}
