using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using Common.Logging;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    /// The members of ShortcutViewModel, as its callers use them.
    /// </summary>
    public interface IShortcutViewModel : IShortcutViewModelBase
    {
        string Name { get; set; }
        string Icon { get; set; }
        bool CanShowName { get; set; }
        string AppPathOrWebLink { get; set; }
        void Open();
    }
}
