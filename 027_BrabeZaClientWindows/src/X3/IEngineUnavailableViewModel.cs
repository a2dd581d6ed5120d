/*
 * Actions for the view shown when the engine is unavailable: troubleshoot or contact us.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3
{
    public interface IEngineUnavailableViewModel
    {
        void Troubleshoot();
        void ContactUs();
    }
}
