/*
 * MEF-exported contract with an observable active flag and an asynchronous GetPasswordManager. It
 * has SwitchToNext where the bump and promo managers have Close.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    [InheritedExport]
    public interface IPwmToastManager
    {
        IObservable<bool> IsActive { get; }
        Task GetPasswordManager();
        void SwitchToNext();
    }
}
