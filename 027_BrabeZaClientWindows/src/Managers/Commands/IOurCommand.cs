/*
 * Defines a WPF ICommand that also carries display data (title and group name as string factories,
 * weight, key, visibility) and readjusts itself from a status value.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Managers.Commands {
    public interface IOurCommand<TStatus> : ICommand {
        void AdjustForStatus(TStatus applicationStatus);
        Func<string> Title { get; }
        Func<string> GroupName { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        FontWeight? FontWeight { get; set; }
        string Key { get; set; }
    }
}
