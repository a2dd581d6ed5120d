using System.Collections.Generic;
using System.ComponentModel;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    /// <summary>
    /// Holds every registered command; ConnectionCommand is kept separately as the transition-based
    /// one.
    /// </summary>
    public interface ICommandManager<TStatus>:INotifyPropertyChanged
    {
        TransitionBasedCommand<TStatus> ConnectionCommand { get; set; }
        IList<IOurCommand<TStatus>> AllCommands { get; }
        /// <summary>
        /// Adds a command to AllCommands so it takes part in later status updates.
        /// </summary>
        void RegisterCommand(IOurCommand<TStatus> x);
    }

    /// <summary>
    /// The tray's command manager, keyed on the application status.
    /// </summary>
    public interface ICommandManager : ICommandManager<ApplicationStatus>
    {
    }
}
