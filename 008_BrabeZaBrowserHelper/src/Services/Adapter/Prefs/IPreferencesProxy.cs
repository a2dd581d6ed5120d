/*
 * An observable stream of Preferences, the type IConverter.GetPreferences returns.
 */
using System;

namespace BrabeZa.BrowserHelper.Services.Adapter.Prefs
{
    public interface IPreferencesProxy
    {
        IObservable<Preferences> Preferences { get; }
    }
}
