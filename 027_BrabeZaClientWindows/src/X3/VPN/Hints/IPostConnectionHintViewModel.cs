using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    /// <summary>
    /// The members of PostConnectionHintViewModel, as its callers use them.
    /// </summary>
    public interface IPostConnectionHintViewModel : IScreen
    {
    }
}
