/*
 * Screen contract adding one read-only enabled flag to IScreen.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface IStillActivatingHintViewModel : IScreen
    {
        bool IsEnabled { get; }
    }
}
