/*
 * Answers preference requests from a one-slot replay buffer that the constructor subscribes to the
 * proxy's Preferences stream. Each request sends the latest buffered preferences as a
 * "preferences" response; unlike locations, no refresh is requested first.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.BrowserHelper.Services.Adapter.Prefs;
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.Prefs;

public class PreferencesHandler : ICommandHandler<GetPreferencesCommand>
{
    private readonly IBrowserClient _browserClient;
    private readonly IPreferencesProxy _preferencesProxy;

    private readonly ReplaySubject<Preferences> _preferences;

    public PreferencesHandler(IBrowserClient browserClient, IPreferencesProxy preferencesProxy)
    {
        _browserClient = browserClient;
        _preferencesProxy = preferencesProxy;
        _preferences = Bind();
    }

    public async Task HandleAsync(GetPreferencesCommand command, CancellationToken cancelToken = default)
    {
        // Completes at once when a value is buffered; before the proxy first emits, it waits until
        // a value arrives.
        var preferences = await _preferences.FirstAsync();

        var response = new Response<Preferences>("preferences", ResponseType.Method, preferences);
        await _browserClient.SendAsync(response, cancelToken);
    }

    private ReplaySubject<Preferences> Bind()
    {
        // A buffer size of 1 keeps only the newest preferences, so each emission replaces the
        // previous one.
        var preferencesChanged = new ReplaySubject<Preferences>(1);
        _preferencesProxy.Preferences.Subscribe(preferencesChanged);
        return preferencesChanged;
    }
}
