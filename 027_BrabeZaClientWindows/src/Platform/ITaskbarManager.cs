/*
 * Change-notifying taskbar integration with a replaceable overlay status and context menu, and a
 * read-only Jumplist helper. It also handles jump commands given as strings and holds a default
 * notification-icon command.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Platform
{
    public interface ITaskbarManager : INotifyPropertyChanged
    {
        TaskbarIconOverlayStatus IconOverlayStatus { get; set; }
        ContextMenu ContextMenu { get; set; }
        JumlplistHelper Jumplist { get; }
        void HandleJumpCommand(string command);
        ICommand DefaultNotificationIconCommand { get; set; }
    }
}
