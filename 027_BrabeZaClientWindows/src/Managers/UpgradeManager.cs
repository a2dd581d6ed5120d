using System;
using System.Reactive;
using System.Reactive.Subjects;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// Compares this version with the versions stored by the previous run. The stored versions are
    /// read once, at construction, so every question asked during this run gets the same answer even
    /// after Upgrade has written the current version back.
    /// </summary>
    public class UpgradeManager : IUpgradeManager
    {
        private readonly ISettingsService _settingsService;
        private readonly Subject<Unit> _upgraded = new Subject<Unit>();

        public UpgradeManager(ISettingsService settingsService)
        {
            _settingsService = settingsService;
            CurrentVersion = settingsService.CurrentVersion;
            LastRunVersion = settingsService.LastRunVersion;
            LastActivatedVersion = settingsService.LastActivatedVersion;
        }

        public Version CurrentVersion { get; }
        public Version LastRunVersion { get; }
        public Version LastActivatedVersion { get; }

        public bool IsFirstRun => LastRunVersion == null;
        public bool IsFirstActivation => LastActivatedVersion == null;
        public bool IsFirstRunAfterUpgrade => LastRunVersion != null && LastRunVersion < CurrentVersion;
        public bool IsFirstActivationAfterUpgrade => LastActivatedVersion != null && LastActivatedVersion < CurrentVersion;

        public IObservable<Unit> Upgraded => _upgraded;

        /// <summary>
        /// Stores the current version as the last run and last activated one; Upgraded fires when
        /// a stored version was older.
        /// </summary>
        public void Upgrade()
        {
            _settingsService.LastRunVersion = CurrentVersion;
            _settingsService.LastActivatedVersion = CurrentVersion;

            if (IsFirstRunAfterUpgrade || IsFirstActivationAfterUpgrade)
            {
                _upgraded.OnNext(Unit.Default);
            }
        }
    }
}
