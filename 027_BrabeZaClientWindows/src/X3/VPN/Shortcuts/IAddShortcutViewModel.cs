using System;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    /// The members of AddShortcutViewModel, as its callers use them.
    /// </summary>
    public interface IAddShortcutViewModel : IShortcutViewModelBase
    {
        void Open();
    }
}
