/*
 * MEF-exported contract with an observable active flag, an asynchronous GetPasswordManager and
 * Close. IPwmPromoManager declares the same three members.
 */
using System.ComponentModel.Composition;
using System;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    [InheritedExport]
    public interface IPwmBumpManager
    {
        IObservable<bool> IsActive { get; }
        Task GetPasswordManager();
        void Close();
    }
}
