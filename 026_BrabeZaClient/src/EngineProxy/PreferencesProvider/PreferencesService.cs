/*
 * Publishes the current Preferences only while the application is active and clears them to null
 * otherwise. It does this by combining the core service's status stream with the proxy's
 * preferences stream in a subscription set up once in the constructor. SetPreferences sends
 * outgoing changes back through the proxy.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.Client.EngineProxy.PreferencesProvider;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;

namespace BrabeZa.Client.EngineProxy.PreferencesProvider
{
    public class PreferencesService : NotifyPropertyChangedBase, IPreferencesService
    {
        private static readonly ILog Log = LogManager.GetLogger<PreferencesService>();
        private readonly IApplicationCoreService _coreService;
        private readonly IPreferencesProxy _preferencesProxy;

        public PreferencesService(IApplicationCoreService coreService, ICustomPreferencesService custom, IPreferencesProxy preferencesProxy)
        {
            _preferencesProxy = preferencesProxy ?? throw new ArgumentNullException(nameof(preferencesProxy));
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            Custom = custom;

            Bind();
        }

        private Preferences _preferences;

        public Preferences Preferences
        {
            get { return _preferences; }
            private set { this.SetProperty(ref _preferences, value); }
        }


        public ICustomPreferencesService Custom { get; }
        public void SetPreferences(Preferences prefs)
        {
            if (prefs == null)
                return;
            
            // The incoming object is flagged dirty before it reaches the proxy, then the held copy
            // is cleared. If prefs is the same instance as _preferences, it ends with IsDirty
            // false.
            prefs.IsDirty = true;
            _preferencesProxy.SetPreferences(prefs);

            if (_preferences != null)
                _preferences.IsDirty = false;
        }

        private void Bind()
        {
            // Status becomes a bool and DistinctUntilChanged drops repeats. CombineLatest emits
            // nothing until both streams have produced a value, and it then re-emits on a change
            // from either side. For example, with an active status the latest proxy value is
            // published, and when the status becomes inactive null is published.
            _coreService.StatusChanges
                .Select(x => x.Status == ApplicationStatus.Activated || ApplicationStatusHelper.IsActive(x.Status))
                .DistinctUntilChanged()
                .CombineLatest(_preferencesProxy.Preferences, (x, y) => (x, y))
                .Select(x => x.Item1 ? x.Item2 : null)
                .Subscribe(x =>
                {
                    Preferences = x;
                });
        }
    }
}
