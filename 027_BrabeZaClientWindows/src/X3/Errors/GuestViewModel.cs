/*
 * Error screen for guests whose only action, Quit, forwards to the injected shell; a null shell is
 * rejected at construction.
 */
using System;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public class GuestViewModel : Screen, IGuestViewModel
    {
        private readonly IShell _shell;

        public GuestViewModel(IShell shell)
        {
            _shell = shell ?? throw new ArgumentNullException(nameof(shell));
        }

        public void Quit()
        {
            _shell.Quit();
        }
    }
}
