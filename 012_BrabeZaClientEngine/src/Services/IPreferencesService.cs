/*
 * Exposes the current preferences and keyed custom storage, with SetPreferences to replace the
 * preferences and change notification.
 */
using System.ComponentModel;

namespace BrabeZa.Client.Engine.Services
{
    public interface IPreferencesService : INotifyPropertyChanged
    {
        Preferences Preferences { get; }

        ICustomPreferencesService Custom { get; }

        void SetPreferences(Preferences prefs);
    }
}
