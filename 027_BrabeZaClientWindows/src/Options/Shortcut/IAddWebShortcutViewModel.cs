/*
 * Screen holding an entered web link and a settable flag for whether that link is valid.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework.Windows;

namespace BrabeZa.Client.Windows.Options.Shortcut
{
    public interface IAddWebShortcutViewModel : IScreen, IDetectActiveWindow
    {
        string WebLink { get; set; }
        bool IsValidWebLink { get; set; }
    }
}
