/*
 * Saves preferences as a custom property under the Preferences type's full name. On load, it
 * returns a clone of the stored value when one exists, and otherwise the preferences passed in.
 * The engine service argument is not used.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.EngineProxy.PreferencesProvider
{
    public class CustomPreferencesProvider : IPreferencesProvider
    {
        private readonly ICustomPreferencesService _customPreferencesService;

        private static readonly string Key = typeof(Preferences).FullName;

        public CustomPreferencesProvider(ICustomPreferencesService customPreferencesService)
        {
            _customPreferencesService = customPreferencesService;
        }

        public void SavePreferences(Preferences preferences, IJsonRpcEngineService service)
        {
            _customPreferencesService.SaveCustomProperty(Key, preferences);
        }

        public Preferences LoadPreferences(Preferences preferences, IJsonRpcEngineService service)
        {
            Preferences customPreferences;
            // When nothing is stored, the caller's own instance is returned uncloned.
            if (_customPreferencesService.LoadCustomProperty(Key, out customPreferences))
            {
                preferences = Preferences.CloneFrom(customPreferences);
            }
            return preferences;
        }
    }
}
