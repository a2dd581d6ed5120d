using System.Security.AccessControl;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Common.Permissions
{
    /// <summary>
    /// Windows file permissions (ACLs) of the files the services write.
    /// </summary>
    public interface IFileAccessControl
    {
        FileSecurity GetFileAccessControl(DiskLocation file);
        void SetFileAccessControl(DiskLocation file, FileSecurity security);
        void CreateFileWithPermissions(DiskLocation file, string sddlPermissions);
    }
}
