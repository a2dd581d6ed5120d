/*
 * Gives the current preferences as an observable value and accepts replacements.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IPreferencesProxy
    {
        IValueObservable<Preferences> Preferences { get; }
        void SetPreferences(Preferences preferences);
    }
}
