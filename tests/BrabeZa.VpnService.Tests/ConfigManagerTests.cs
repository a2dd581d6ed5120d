/*
 * Checks what the Lightway and OpenVPN config managers write to disk. That covers the Lightway
 * JSON fields and pruning to five files, the OpenVPN credentials layout and file mode, and where
 * OpenVPN config writing stops. The tests sit in the DataFolder collection, which xUnit runs one
 * test at a time.
 */
using System.Text.Json;
using BrabeZa.Common.Shared.IO;
using BrabeZa.VpnService.Implementation.Lightway;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using BrabeZa.VpnService.Implementation.OpenVPN;
using BrabeZa.VpnService.Platform;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.VpnService.Tests;

[Collection(TestServices.DataFolder)]
public class ConfigManagerTests
{
    /// <summary>
    /// Reads TestServices.DataRoot only for the getter's effect and discards the value.
    /// </summary>
    public ConfigManagerTests() => _ = TestServices.DataRoot;

    [Fact]
    public void LightwayConfigHoldsWhatTheClientReadsAndOnlyTheNewestFiveStay()
    {
        var manager = new LightwayConfigManager(NullLogger<LightwayConfigManager>.Instance, TestServices.Disk,
            new ConfigEncryptionServiceStandIn(), TestServices.Build);
        var config = new LightwayConfig
        {
            Server = "127.0.0.1", ServerDN = "dn", Port = 443, Username = "user", Password = "secret",
            Protocol = "tcp", Cipher = "chacha20", Description = "Test Location", KeepAlive = 10
        };

        DiskLocation file = null;
        // Makes seven saves, of which only the newest five files may remain.
        for (var i = 0; i < 7; i++)
        {
            file = manager.Save(config);
        }

        using var json = JsonDocument.Parse(File.ReadAllText(file.ToString()));
        var root = json.RootElement;
        Assert.Equal("127.0.0.1", root.GetProperty("server").GetString());
        Assert.Equal(443, root.GetProperty("port").GetInt32());
        Assert.Equal("user", root.GetProperty("username").GetString());
        Assert.Equal("secret", root.GetProperty("password").GetString());
        Assert.Equal("tcp", root.GetProperty("protocol").GetString());
        Assert.Equal("chacha20", root.GetProperty("cipher").GetString());
        // An option the config leaves unset, initial_packet_timeout, is not written at all.
        Assert.False(root.TryGetProperty("initial_packet_timeout", out _));
        // Description is not written to the client file.
        Assert.DoesNotContain("Test Location", json.RootElement.GetRawText());
        // Counts the *.config files in the folder of the last save.
        Assert.Equal(5, Directory.GetFiles(file.Directory, "*.config").Length);
    }

    [Fact]
    public void OpenVpnCredentialsAreUserThenPasswordInAnOwnerOnlyFile()
    {
        var manager = OpenVpnConfigManager();

        var file = manager.SaveCredentials("user", "secret");

        // The file holds the user, a single newline, then the password, with no trailing newline.
        Assert.Equal("user\nsecret", File.ReadAllText(file.ToString()));
        // Only the owner may read and write the file.
        Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(file.ToString()));
    }

    [Fact]
    public void OpenVpnConfigStopsAtTheTlsAuthPlaceholder()
    {
        var manager = OpenVpnConfigManager();

        // The tls-auth, client certificate and key constants are placeholders, not base64: every OpenVPN
        // connect ends here until the real material is put in.
        Assert.Throws<FormatException>(() => manager.SaveConfig("client\ndev tun\nproto udp\nremote 127.0.0.1 1194\n", false, false));
    }

    /// <summary>
    /// Builds the OpenVPN manager with a null logger, the shared disk service and a real sanitizer.
    /// </summary>
    private static OpenVPNConfigManager OpenVpnConfigManager() =>
        new(NullLogger<OpenVPNConfigManager>.Instance, TestServices.Disk,
            new OpenVPNConfigSanitizer(NullLogger<OpenVPNConfigSanitizer>.Instance), new FileAccessControlStandIn());
}
