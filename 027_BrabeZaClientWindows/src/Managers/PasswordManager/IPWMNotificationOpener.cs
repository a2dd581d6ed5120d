/*
 * MEF-exported contract with only the asynchronous GetPasswordManager, which the bump, promo and
 * toast managers also declare.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    [InheritedExport]
    public interface IPwmNotificationOpener
    {
        Task GetPasswordManager();
    }
}
