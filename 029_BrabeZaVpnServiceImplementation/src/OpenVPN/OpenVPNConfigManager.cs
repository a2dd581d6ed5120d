/*
 * Writes OpenVPN client config and credential files into the ProgramData OpenVPN folder and
 * removes earlier ones. SaveConfig and SaveCredentials follow the same steps. Each first deletes
 * earlier files of its own kind, then creates the folder, then creates an empty file with a fixed
 * access descriptor, then writes the content and returns the file's location. The config text is
 * the sanitized server config, then fixed client directives, then the TLS auth, CA, certificate
 * and key blocks decoded from base64. DeleteConfigFiles runs both cleanups.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Permissions;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.OpenVPN;

public class OpenVPNConfigManager : IOpenVPNConfigManager
{
	/// <summary>
	/// These base64 blocks are decoded to UTF-8 and appended verbatim with no surrounding tags,
	/// unlike the CA block, which SaveConfig wraps itself.
	/// </summary>
	private const string TlsAuth = "BASE64_TLS_AUTH_PLACEHOLDER";
	private const string Cert = "BASE64_CLIENT_CERT_PLACEHOLDER";
	private const string Key = "BASE64_CLIENT_KEY_PLACEHOLDER";
    /// <summary>
    /// This access descriptor is applied when each config and credential file is created, before
    /// any content is written.
    /// </summary>
    private const string ConfigFilePermissions = "D:PAI(A;;;;;WD)(A;;;;;BA)(A;;;;;LS)(A;;FA;;;SY)";

    private readonly ILogger<OpenVPNConfigManager> _logger;
    private readonly IDiskIOService _diskIOService;
    private readonly IOpenVPNConfigSanitizer _openVPNConfigSanitizer;
    private readonly IFileAccessControl _fileAccessControl;
    /// <summary>
    /// Both kinds of file share this one folder, so the cleanups tell them apart by name: the .ovpn
    /// suffix against the credentials prefix.
    /// </summary>
    private readonly DiskFolder _configDir = new(DiskArea.ProgramData, "OpenVPN");

    public OpenVPNConfigManager(ILogger<OpenVPNConfigManager> logger, IDiskIOService diskIOService, IOpenVPNConfigSanitizer configSanitizer, IFileAccessControl fileAccessControl)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
        _openVPNConfigSanitizer = configSanitizer ?? throw new ArgumentNullException(nameof(configSanitizer));
        _fileAccessControl = fileAccessControl ?? throw new ArgumentNullException(nameof(fileAccessControl));
    }

    public DiskLocation SaveConfig(string ovpnConfig, bool tcpProtocol, bool useDco)
    {
        // Deleting every .ovpn file first leaves only the newest config in the folder; cleanup
        // errors are logged and not thrown, so saving still goes on.
        CleanUpVpnConfigFiles();
        DiskFile diskFile = _configDir.CombineFile($"config_{DateTime.Now:yyyyMMdd_hhmmss_fffff}.ovpn");
        _logger.LogDebug($"Saving OpenVPN config to path: {diskFile}");
        // CreateDirectory is given the file location, and the folder must exist before the file
        // can be created with its permissions.
        _diskIOService.CreateDirectory(diskFile);
        // The file is created empty with its access descriptor here and only filled later by
        // WriteAllBytes.
        _fileAccessControl.CreateFileWithPermissions(diskFile, ConfigFilePermissions);

        // Sanitizing depends on useDco, and the result is the start of the file, ahead of every
        // appended directive.
        string config = _openVPNConfigSanitizer.SanitizeConfig(ovpnConfig, useDco);

        StringBuilder fileCreator = new StringBuilder(config);
        // The keepalive pings every 10 seconds and restarts after 22 seconds without traffic;
        // remap-usr1 SIGTERM turns such a soft restart into process termination.
        fileCreator.Append($"ping 10\n");
        fileCreator.Append($"ping-restart 22\n");
        fileCreator.Append($"remap-usr1 SIGTERM\n");
        fileCreator.Append($"tls-timeout 15\n");
        fileCreator.Append($"route-method ipapi\n");
        // script-security is 1 when DCO is used and 0 otherwise.
        fileCreator.Append($"script-security {(useDco ? "1" : "0")}\n");

        // TCP gets a single one-second retry with a 10-second connect timeout. hand-window 15 is
        // added only for UDP with DCO, because the else branch never runs for TCP.
        if (tcpProtocol)
        {
            fileCreator.Append($"connect-retry-max 1\n");
            fileCreator.Append($"connect-retry 1\n");
            fileCreator.Append($"connect-timeout 10\n");
        }
        else if (useDco)
        {
            fileCreator.Append($"hand-window 15\n");
        }

        byte[] tsl = Convert.FromBase64String(TlsAuth);
        fileCreator.Append(Encoding.UTF8.GetString(tsl));

        // The CA comes from CommonVpnProperties and is wrapped in <ca> tags with CRLF line breaks
        // around the decoded text.
        fileCreator.Append($"<ca>\r\n");
        fileCreator.Append(Encoding.UTF8.GetString(Convert.FromBase64String(CommonVpnProperties.Ca)));
        fileCreator.Append($"\r\n</ca>\r\n");

        byte[] cert = Convert.FromBase64String(Cert);
        fileCreator.Append(Encoding.UTF8.GetString(cert));

        byte[] key = Convert.FromBase64String(Key);
        fileCreator.Append(Encoding.UTF8.GetString(key));

        // The whole assembled text is encoded as UTF-8 and written in one call, replacing the
        // empty file created above.
        _diskIOService.WriteAllBytes(diskFile, Encoding.UTF8.GetBytes(fileCreator.ToString()));
        _logger.LogDebug($"Config saved in: {diskFile}");
        return diskFile;
    }

    /// <summary>
    /// Writes the username and password separated by a single \n with no trailing newline. The
    /// timestamped name has no extension, so the .ovpn cleanup leaves it alone.
    /// </summary>
    public DiskLocation SaveCredentials(string endpointUsername, string endpointPassword)
    {
        CleanUpCredentialFiles();
        string fileContent = $"{endpointUsername}\n{endpointPassword}";
        DiskFile credentialFile = _configDir.CombineFile($"credentials_{DateTime.Now:yyyyMMdd_hhmmss_fffff}");
        _diskIOService.CreateDirectory(credentialFile);
        _fileAccessControl.CreateFileWithPermissions(credentialFile, ConfigFilePermissions);
        _diskIOService.WriteAllBytes(credentialFile, Encoding.UTF8.GetBytes(fileContent));
        return credentialFile;
    }

    public void DeleteConfigFiles()
    {
        CleanUpVpnConfigFiles();
        CleanUpCredentialFiles();
    }

    private void CleanUpVpnConfigFiles()
    {
        // The whole loop sits inside the try, so a failure lists or deletes nothing further and is
        // logged instead of propagating.
        try
        {
            var diskLocation = _diskIOService.GetFileNames(_configDir);
            var files = diskLocation.Where(x => x.FileName.EndsWith(".ovpn", StringComparison.OrdinalIgnoreCase));
            foreach (var file in files)
            {
                _diskIOService.DeleteFile(file);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error cleaning up old OpenVPN config file");
        }
    }

    private void CleanUpCredentialFiles()
    {
        try
        {
            var diskLocation = _diskIOService.GetFileNames(_configDir);
            // The match is a case-insensitive prefix test, so any file whose name begins with
            // credentials is removed.
            var files = diskLocation.Where(x => x.FileName.StartsWith("credentials", StringComparison.OrdinalIgnoreCase));
            foreach (var file in files)
            {
                _diskIOService.DeleteFile(file);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error cleaning up old OpenVPN config file");
        }
    }
}
