using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Shell;
using BrabeZa.Client.Windows.Managers.Commands;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// The taskbar jump list: one task per visible, enabled command, which starts this program
    /// again with the command's key as its argument (handed on to ITaskbarManager.HandleJumpCommand).
    /// </summary>
    public class JumplistMenuProvider : IJumplistMenuProvider
    {
        private readonly ICommandManager _commandManager;

        public JumplistMenuProvider(ICommandManager commandManager)
        {
            _commandManager = commandManager;
        }

        public void RebuildMenus()
        {
            var exePath = Process.GetCurrentProcess().MainModule.FileName;
            var jumpList = new JumpList();

            foreach (var command in _commandManager.AllCommands.Where(c => c.IsVisible && c.IsEnabled && !string.IsNullOrWhiteSpace(c.Key)))
            {
                jumpList.JumpItems.Add(new JumpTask
                {
                    Title = command.Title(),
                    Arguments = command.Key,
                    ApplicationPath = exePath,
                    IconResourcePath = exePath
                });
            }

            Apply(jumpList);
        }

        public void Clear()
        {
            Apply(new JumpList());
        }

        private static void Apply(JumpList jumpList)
        {
            JumpList.SetJumpList(Application.Current, jumpList);
            jumpList.Apply();
        }
    }
}
