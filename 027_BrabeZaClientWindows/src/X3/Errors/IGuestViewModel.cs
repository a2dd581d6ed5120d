/*
 * Guest screen whose only action is Quit.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public interface IGuestViewModel : IScreen
    {
        void Quit();
    }
}
