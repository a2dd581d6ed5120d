/*
 * Saves and loads Preferences through a passed engine service; loading takes an existing
 * Preferences and returns one.
 */
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.EngineProxy.PreferencesProvider
{
    public interface IPreferencesProvider
    {
        void SavePreferences(Preferences preferences, IJsonRpcEngineService service);

        Preferences LoadPreferences(Preferences preferences, IJsonRpcEngineService service);
    }
}
