// Stand-in for Windows file ACLs (SDDL security descriptors, behind IFileAccessControl): files are created as on
// Windows, and a given descriptor becomes owner-only Unix permissions.
using System.Security.AccessControl;
using BrabeZa.Common.Permissions;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.VpnService.Platform;

public class FileAccessControlStandIn : IFileAccessControl
{
    public FileSecurity GetFileAccessControl(DiskLocation file) => throw new PlatformNotSupportedException("Windows ACLs");

    public void SetFileAccessControl(DiskLocation file, FileSecurity security) => throw new PlatformNotSupportedException("Windows ACLs");

    public void CreateFileWithPermissions(DiskLocation file, string sddlPermissions)
    {
        var filePath = file.ToString();
        if (File.Exists(filePath) && new FileInfo(filePath).LinkTarget != null)
        {
            // A link is removed so the content is not written to where it points.
            File.Delete(filePath);
        }

        File.Create(filePath).Dispose();

        if (!string.IsNullOrWhiteSpace(sddlPermissions) && !OperatingSystem.IsWindows())
        {
            File.SetUnixFileMode(filePath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
        }
    }
}
