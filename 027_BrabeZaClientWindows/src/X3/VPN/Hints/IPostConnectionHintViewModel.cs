using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    /// <summary>
    /// The members of PostConnectionHintViewModel that its callers use through the container.
    /// </summary>
    public interface IPostConnectionHintViewModel : IScreen
    {
    }
}
