/*
 * Exposes the current, last-run and last-activated versions beside first-run and after-upgrade
 * flags. It also declares an Upgrade action and an Upgraded observable that signals with
 * payload-free Rx Unit values.
 */
using System;
using System.Reactive;

namespace BrabeZa.Client.Windows.Managers
{
    public interface IUpgradeManager
    {
        Version CurrentVersion { get; }
        Version LastRunVersion { get; }
        Version LastActivatedVersion { get; }

        bool IsFirstRun { get; }
        bool IsFirstActivation { get; }
        bool IsFirstRunAfterUpgrade { get; }
        bool IsFirstActivationAfterUpgrade { get; }

        IObservable<Unit> Upgraded { get; }
        void Upgrade();
    }
}
