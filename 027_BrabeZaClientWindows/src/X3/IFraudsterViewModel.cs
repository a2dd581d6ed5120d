/*
 * Error view whose only action is ContactSupport.
 */
using BrabeZa.Client.Windows.Managers.Urls;
using System.Windows;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3
{
    public interface IFraudsterViewModel
    {
        void ContactSupport();
    }
}
