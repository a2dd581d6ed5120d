/*
 * Copies a chosen set of Preferences properties between a Preferences object and some store,
 * leaving the per-key work to subclasses. The public LoadPreferences and SavePreferences first
 * store the engine service in Service, then call their protected virtual overloads, which by
 * default walk PreferencesOfConcern. Each key is wrapped with the object's property bag and its
 * current value, and passed to the abstract per-key LoadPreference or SavePreference. A save ends
 * with one call to EnableDisableSOLDAVEL.
 */
using System;
using BrabeZa.Client.Engine;
using BrabeZa.Utils;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;

namespace BrabeZa.Client.EngineProxy.PreferencesProvider
{
    public abstract class PreferencesProviderBase : IPreferencesProvider
    {
        protected IJsonRpcEngineService Service { get; set; }
        protected string[] PreferencesOfConcern { get; set; }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; to T, so a bool? property yields bool and a string property
        /// yields string, giving the concrete type that typed storage calls need.
        /// </summary>
        protected static Type GetPreferencePropertyType(PropertyBag prefsBag, string prefKey)
        {
            Type type = prefsBag.GetPropertyType(prefKey);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return type.GetGenericArguments()[0];
            }
            else
            {
                return type;
            }
        }

        protected static void ProcessPreference(Preferences preferences, string prefKey, Action<dynamic, dynamic> actualProcessor)
        {
            // The property bag is built anew for each key, and the same bag is passed to the
            // processor so it can read the property type or assign prefsBag[prefKey].
            dynamic prefsBag = ((object) preferences).ToPropertyBag();
            dynamic prefValue = prefsBag[prefKey];

            actualProcessor(prefsBag, prefValue);
        }

        protected void LoadAllPreferences(Preferences preferences, params string[] preferenceKeys)
        {
            foreach (var prefKey in preferenceKeys)
            {
                LoadPreference(preferences, prefKey);
            }
        }

        protected virtual void LoadPreferences(Preferences preferences)
        {
            // A subclass must set PreferencesOfConcern before this runs, because a null array
            // makes the foreach throw.
            LoadAllPreferences(preferences, PreferencesOfConcern);
        }

        public Preferences LoadPreferences(Preferences preferences, IJsonRpcEngineService service)
        {
            // Service is assigned before the overloads run so that per-key handlers and
            // EnableDisableSOLDAVEL can call it. It stays set after the call returns.
            Service = service;
            LoadPreferences(preferences);

            // Returns the same instance it was given, filled in place by the per-key loaders.
            return preferences;
        }

        protected void LoadPreference(Preferences preferences, string prefKey)
        {
            ProcessPreference(preferences, prefKey, (prefsBag, prefValue) => LoadPreference(preferences, prefKey, prefsBag, prefValue));
        }

        /// <summary>
        /// EnableDisableSOLDAVEL runs once after every key is saved, not per key.
        /// </summary>
        protected void SaveAllPreferences(Preferences preferences, params string[] preferenceKeys)
        {
            foreach (var prefKey in preferenceKeys)
            {
                SavePreference(preferences, prefKey);
            }
            
            EnableDisableSOLDAVEL(preferences);
        }

        protected virtual void SavePreferences(Preferences preferences)
        {
            SaveAllPreferences(preferences, PreferencesOfConcern);
        }

        public void SavePreferences(Preferences preferences, IJsonRpcEngineService service)
        {
            Service = service;
            SavePreferences(preferences);
        }

        protected void SavePreference(Preferences preferences, string prefKey)
        {
            ProcessPreference(preferences, prefKey, (prefsBag, prefValue) => SavePreference(preferences, prefKey, prefsBag, prefValue));
        }

        /// <summary>
        /// Default does nothing; overrides may react to the saved SOLDAVEL setting.
        /// </summary>
        protected virtual void EnableDisableSOLDAVEL(Preferences preferences)
        {}

        protected abstract void LoadPreference(Preferences preferences, string prefKey, dynamic prefsBag, dynamic prefValue);
        protected abstract void SavePreference(Preferences preferences, string prefKey, dynamic prefsBag, dynamic prefValue);
    }
}
