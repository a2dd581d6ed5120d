/*
 * Checks that the OpenVPN config sanitizer returns valid configs unchanged, including Windows line
 * ends and doubled spaces, and throws when a file option points outside the config folder.
 */
using BrabeZa.VpnService.Implementation.OpenVPN;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// The sanitizer keeps the valid lines of a server's OpenVPN config.
/// </summary>
public class OpenVPNConfigSanitizerTests
{
    private readonly OpenVPNConfigSanitizer _sanitizer = new(NullLogger<OpenVPNConfigSanitizer>.Instance);

    [Fact]
    public void FlagLineWithAWindowsLineEndIsKept()
    {
        // The whole output must equal the input, so the CRLF line ends have to survive.
        Assert.Equal("remote 192.0.2.10 443\r\nnobind\r\n", _sanitizer.SanitizeConfig("remote 192.0.2.10 443\r\nnobind\r\n"));
    }

    [Fact]
    public void RemoteWithTwoSpacesBeforeThePortIsKept()
    {
        Assert.Equal("remote 192.0.2.10  443\n", _sanitizer.SanitizeConfig("remote 192.0.2.10  443\n"));
    }

    [Fact]
    public void FileOptionKeepsAFileInTheConfigFolderAndRefusesAPathOutsideIt()
    {
        Assert.Equal("remote 192.0.2.10 443\nreplay-persist replay.txt\n",
            _sanitizer.SanitizeConfig("remote 192.0.2.10 443\nreplay-persist replay.txt\n"));

        // The test expects the temp folder to lie outside the config folder the sanitizer allows.
        var outside = Path.Combine(Path.GetTempPath(), "replay.txt");
        // Assert.Throws passes only on exactly Exception, not on a subclass of it.
        Assert.Throws<Exception>(() => _sanitizer.SanitizeConfig($"remote 192.0.2.10 443\nreplay-persist {outside}\n"));
    }
}
