/*
 * Screen with two actions that accept or decline the help-improve option.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface IHelpImproveViewModel : IScreen
    {
        void AllowHelpImprove();
        void DontAllowHelpImprove();
    }
}
