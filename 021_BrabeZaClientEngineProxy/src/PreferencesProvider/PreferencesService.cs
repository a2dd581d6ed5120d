/*
 * Keeps a Preferences object in step with the application's activation status. It loads
 * preferences through a fixed chain of providers when the application becomes active, and clears
 * them when it stops being active. Values passed to SetPreferences enter the same pipeline through
 * a subject, so both loaded and set values reach ApplyPreferences. ApplyPreferences publishes the
 * value through the Preferences property and, in the main client instance only, saves dirty values
 * back through the providers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services;

namespace BrabeZa.Client.EngineProxy.PreferencesProvider
{
    public class PreferencesService : NotifyPropertyChangedBase, IPreferencesService
    {
        private readonly IApplicationCoreService _coreService;
        private readonly IJsonRpcEngineService _engineService;
        private readonly IBuildService _buildService;
        
        private static readonly ILog Log = LogManager.GetLogger<PreferencesService>();

        private readonly List<IPreferencesProvider> _preferencesProviders;
        private readonly Subject<Preferences> _prefsUpdateSubject;

        private Preferences _preferences;

        public PreferencesService(
            IJsonRpcEngineService engineService,
            IApplicationCoreService coreService,
            ICustomPreferencesService custom,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            IBuildService buildService)
        {
            _coreService = coreService;
            _engineService = engineService;
            Custom = custom;
            _buildService = buildService;
            // Order matters: LoadPreferences feeds each provider's result into the next, so later
            // providers can override earlier values, and saving walks the same order.
            _preferencesProviders = new List<IPreferencesProvider>
            {
                new CustomPreferencesProvider(custom),
                new EnginePreferencesProvider(),
                new SideStoragePreferencesProvider(sideStorage)
            };
            _prefsUpdateSubject = new Subject<Preferences>();

            // Active is true for Activated or any status where IsActive holds, and
            // DistinctUntilChanged passes only flips of that flag. So Activated followed by
            // another active status causes no reload. The active stream starts with a fresh load,
            // applying defaults only when the status is exactly Activated, while the inactive
            // stream yields a single null.
            coreService.StatusChanges
                .Select(x => new
                {
                    Active = x.Status == ApplicationStatus.Activated || x.Status.IsActive(),
                    AfterActivation = x.Status == ApplicationStatus.Activated
                })
                .DistinctUntilChanged(x => x.Active)
                .SwitchTo(status => status.Active
                    ? _prefsUpdateSubject.StartWith(LoadPreferences(status.AfterActivation))
                    : Observable.Never<Preferences>().StartWith(default(Preferences)))
                .Subscribe(ApplyPreferences);
        }

        public Preferences Preferences
        {
            get => _preferences;
            private set => this.SetProperty(ref _preferences, value);
        }

        public ICustomPreferencesService Custom { get; }

        public void SetPreferences(Preferences prefs)
        {
            // Null is dropped here, so null reaches ApplyPreferences only from the inactive
            // branch.
            if (prefs == null)
            {
                return;
            }

            // Marking the value dirty makes ApplyPreferences save it through the providers.
            prefs.IsDirty = true;
            _prefsUpdateSubject.OnNext(prefs);
        }

        public Preferences LoadPreferences()
        {
            // This public overload never applies the pre-release defaults.
            return LoadPreferences(false);
        }

        private Preferences LoadPreferences(bool setDefaults)
        {
            Log.Debug("Loading preferences");

            var preferences = new Preferences();
            // A throwing provider stops the chain, but the object built by the earlier providers
            // is still returned.
            try
            {
                foreach (var provider in _preferencesProviders)
                {
                    preferences = provider.LoadPreferences(preferences, _engineService);
                    Log.Debug($"Preferences loaded from {provider}. LaunchOnStartup = {preferences.LaunchOnStartup}");
                }
            }
            catch (Exception e)
            {
                Log.Warn($"Failed to load engine or side preferences", e);
            }

            // Defaults apply only for the load on the Activated status in a pre-release build, and
            // IsDirty makes ApplyPreferences persist them.
            if (setDefaults && _buildService.IsPreReleaseBuild)
            {
                preferences.Protocol = VpnProtocol.Lightway;
                preferences.LightwayCipher = LightwayCipher.ChaChaForMiddleboxCompatibility;
                preferences.IsDirty = true;
            }

            return preferences;
        }

        private void ApplyPreferences(Preferences preferences)
        {
            Log.Debug("Setting Preferences");

            // The value is published even in instances that are not the main client, which return
            // before saving.
            Preferences = preferences;

            if (!_coreService.IsMainClientAppInstance())
            {
                return;
            }

            if (preferences?.IsDirty == true)
            {
                Log.Debug("Saving preferences");

                try
                {
                    foreach (var provider in _preferencesProviders)
                    {
                        provider.SavePreferences(_preferences, _engineService);
                        Log.Debug($"Preferences saved to {provider}");
                    }

                    // The flag is cleared only after every provider has saved; if any provider
                    // throws, the flag stays set.
                    _preferences.IsDirty = false;
                }
                catch (Exception e)
                {
                    Log.Info($"SaveActivePreferences: failed, keeping isDirty flag", e);
                }
            }
        }
    }
}
