/*
 * Answers a browser handshake by reading the build flavour, app version and OS version from
 * injected helpers and sending one Handshake message through the browser client. No state is kept
 * between calls, so each HandleAsync builds and sends a new message.
 */
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.BrowserHelper.Services.Adapter.State;
using BrabeZa.BrowserHelper.Services.Browser;
using BrabeZa.Common.Management;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Services.Common;

namespace BrabeZa.BrowserHelper.Handlers.Handshake;

public class HandshakeHandler : IHandshakeHandler
{
    private readonly IBrowserClient _browserClient;
    private readonly IStatusProxy _stateProxy;
    private readonly IBuildConfigurationHelper _buildConfigurationHelper;
    private readonly IAppVersionHelper _versionHelper;
    private readonly IWindowsSystemService _systemService;

    public HandshakeHandler(IBrowserClient browserClient, IStatusProxy stateProxy,
        IBuildConfigurationHelper buildConfigurationHelper, IAppVersionHelper versionHelper,
        IWindowsSystemService systemService)
    {
        _browserClient = browserClient;
        _stateProxy = stateProxy;
        _buildConfigurationHelper = buildConfigurationHelper;
        _versionHelper = versionHelper;
        _systemService = systemService;
    }

    public async Task HandleAsync(CancellationToken cancelToken = default)
    {
        // Any prerelease flavour counts as beta, so alpha, beta and QA-beta builds all set the
        // flag.
        var isBeta = _buildConfigurationHelper.IsAlpha || _buildConfigurationHelper.IsBeta ||
                     _buildConfigurationHelper.IsQaBeta;
        var appVersion = _versionHelper.SemVer;
        // ToString(3) keeps only the first three version fields.
        var systemVersion = _systemService.GetVersion().ToString(3);
        // Platform is always "WIN", and 2 is sent as the BrowserHelperProtocol value.
        await _browserClient.SendAsync(new Handshake(appVersion, isBeta, "WIN", systemVersion, 2));
    }
}
