/*
 * Exposes a settable visibility flag for each connection-related hint, a CustomTimer tied to the
 * still-connecting hint, and one method that hides the connecting hints together.
 */
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.Platform
{
    public interface IHintsManager
    {
        bool IsPostConnectionHintVisible { get; set; }
        bool IsPreConnectionHintVisible { get; set; }
        bool IsStillConnectingHintVisible { get; set; }
        bool IsReconnectingHintVisible { get; set; }
        CustomTimer StillConnectingTimer { get; set; }
        bool IsStillActivatingHintVisible { get; set; }
        bool IsNoInternetConnectionHintVisible { get; set; }
        void MakeUnvisibleConnectingHints();
    }
}
