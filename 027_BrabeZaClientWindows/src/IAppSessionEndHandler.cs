using System.Windows;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// The members of AppSessionEndHandler that its callers use through the container.
    /// </summary>
    public interface IAppSessionEndHandler
    {
        void HandleAppSessionEnd(ReasonSessionEnding reason);
    }
}
