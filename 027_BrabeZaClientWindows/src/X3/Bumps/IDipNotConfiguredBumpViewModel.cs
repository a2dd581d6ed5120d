/*
 * Bump screen with SetupDedicatedIp, MaybeLater and Close actions.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public interface IDipNotConfiguredBumpViewModel : IScreen
    {
        void SetupDedicatedIp();
        void MaybeLater();

        void Close();
    }
}
