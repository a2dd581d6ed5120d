using System.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Commands;

namespace BrabeZa.Client.Windows.Platform
{
    /// <summary>
    /// Runs a jump list entry: the entry's argument is the Key of one of the tray commands, and the
    /// command runs when its current status allows it.
    /// </summary>
    public class JumlplistHelper
    {
        public void HandleJumpCommand(string command)
        {
            var target = IoC.Get<ICommandManager>().AllCommands.FirstOrDefault(x => x.Key == command);
            if (target != null && target.CanExecute(null))
            {
                target.Execute(null);
            }
        }
    }
}
