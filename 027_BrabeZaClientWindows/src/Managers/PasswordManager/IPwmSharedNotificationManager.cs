/*
 * MEF-exported contract giving an observable enabled flag and a nullable last activation time.
 */
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    [InheritedExport]
    public interface IPwmSharedNotificationManager
    {
        IObservable<bool> IsEnabled { get; }
        DateTime? LastActivated { get; }
    }
}
