using Caliburn.Micro;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    /// The members of ShortcutsHintViewModel, as its callers use them.
    /// </summary>
    public interface IShortcutsHintViewModel : IScreen
    {
        void Close();
    }
}
