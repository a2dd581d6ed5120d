using System;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    /// The members of AddShortcutViewModel that its callers use through the container.
    /// </summary>
    public interface IAddShortcutViewModel
    {
        void Open();
    }
}
