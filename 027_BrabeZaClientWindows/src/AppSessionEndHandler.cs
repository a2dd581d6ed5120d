/*
 * Implements the session-end handler with an empty method that ignores the reason.
 */
using System.Windows;

namespace BrabeZa.Client.Windows
{
    public class AppSessionEndHandler : IAppSessionEndHandler
    {
        public void HandleAppSessionEnd(ReasonSessionEnding reason)
        {
        }
    }
}
