/*
 * Read-only handshake reply describing the app build and platform; Connected is fixed to true, so
 * every handshake reports a live connection, and the caller chooses the protocol number.
 */
namespace BrabeZa.BrowserHelper.Handlers.Handshake;

public class Handshake
{
    public Handshake(string appVersion, bool isBeta, string platform, string platformVersion,
        int browserHelperProtocol)
    {
        AppVersion = appVersion;
        IsBeta = isBeta;
        Platform = platform;
        PlatformVersion = platformVersion;
        BrowserHelperProtocol = browserHelperProtocol;
    }

    public bool Connected => true;
    public string AppVersion { get; }
    public bool IsBeta { get; }
    public string Platform { get; }
    public string PlatformVersion { get; }
    public int BrowserHelperProtocol { get; }
}
