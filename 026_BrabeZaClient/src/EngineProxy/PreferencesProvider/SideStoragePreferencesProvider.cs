using System;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;
using Preferences = BrabeZa.Client.Engine.Preferences;

namespace BrabeZa.Client.EngineProxy.PreferencesProvider
{
    /// <summary>
    /// Keeps only EnableSoldavel in local storage and switches the diagnostics feature in the service
    /// to match.
    /// </summary>
    public class SideStoragePreferencesProvider : PreferencesProviderBase
    {
        private readonly ITypedStorage _sideStorage;

        public SideStoragePreferencesProvider(ITypedStorage sideStorage)
        {
            _sideStorage = sideStorage;
            PreferencesOfConcern = new[] { nameof(Preferences.EnableSoldavel) };
        }

        protected override void SavePreferences(Preferences preferences)
        {
            // Runs after the base save so the value is already stored before the service is told;
            // a null EnableSoldavel leaves the service untouched.
            base.SavePreferences(preferences);
            
            if (preferences.EnableSoldavel != null)
            {
                if (preferences.EnableSoldavel.Value)
                    Service.EnableSOLDAVEL();
                else
                    Service.DisableSOLDAVEL();
            }
        }
        
        protected override void LoadPreference(Preferences preferences, string prefKey, dynamic prefsBag, dynamic prefValue)
        {
            // Stored values only fill gaps: a value already present on the preferences is never
            // overwritten.
            if (prefValue == null)
            {
                Type prefType = GetPreferencePropertyType((PropertyBag)prefsBag, prefKey);
                // The store's generic Load is called with the unwrapped type, e.g. bool for a
                // bool? property.
                prefsBag[prefKey] = _sideStorage.InvokeGenericMethodWithType("Load", new object[] {prefKey}, prefType);
            }
        }
        
        protected override void SavePreference(Preferences preferences, string prefKey, dynamic prefsBag, dynamic prefValue)
        {
            // Null values are not saved, so clearing a setting leaves the old stored value in
            // place.
            if (prefValue != null)
            {
                Type prefType = GetPreferencePropertyType((PropertyBag)prefsBag, prefKey);
                _sideStorage.InvokeGenericMethodWithType("Save", new object[] { prefKey, prefValue }, prefType);
            }
        }
    }
}
