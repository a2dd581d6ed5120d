/*
 * Error view for an offline server, with Ok and ContactSupport actions.
 */
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.Managers.Urls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public interface IDipServerOfflineViewModel
    {
        void Ok();
        void ContactSupport();
    }
}
