/*
 * Bump screen with only Download and Close actions.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public interface IPasswordManagerBumpViewModel : IScreen
    {
        void Download();
        void Close();
    }
}
