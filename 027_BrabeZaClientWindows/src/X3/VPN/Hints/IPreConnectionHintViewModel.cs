using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    /// <summary>
    /// The members of PreConnectionHintViewModel, as its callers use them.
    /// </summary>
    public interface IPreConnectionHintViewModel : IScreen
    {
        bool CancelAnimation { get; set; }
        bool IsEnabled { get; set; }
        void Show();
        void Hide();
    }
}
