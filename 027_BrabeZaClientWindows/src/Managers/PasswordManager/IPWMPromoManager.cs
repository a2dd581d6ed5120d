/*
 * MEF-exported contract with the same shape as IPwmBumpManager: an observable active flag, an
 * asynchronous GetPasswordManager and Close.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    [InheritedExport]
    public interface IPwmPromoManager
    {
        IObservable<bool> IsActive { get; }
        Task GetPasswordManager();
        void Close();
    }
}
