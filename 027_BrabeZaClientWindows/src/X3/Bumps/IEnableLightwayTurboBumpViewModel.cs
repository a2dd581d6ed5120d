/*
 * Bump screen offering EnableLightwayTurbo, GoToProtocols and Close, plus a
 * CanShowEnableLightwayTurbo flag.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public interface IEnableLightwayTurboBumpViewModel : IScreen
    {
        void EnableLightwayTurbo();
        void GoToProtocols();
        void Close();

        bool CanShowEnableLightwayTurbo { get; }
    }
}
