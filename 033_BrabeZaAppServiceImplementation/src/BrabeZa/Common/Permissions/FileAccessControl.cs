/*
 * Reads, writes and creates files with Windows access control, converting each DiskLocation to a
 * path string for FileInfo. CreateFileWithPermissions deletes an existing reparse point, creates
 * an empty file, then applies an SDDL descriptor only when one is given.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Common.Permissions
{
    public class FileAccessControl : IFileAccessControl
    {
        public FileSecurity GetFileAccessControl(DiskLocation file)
        {
            return new FileInfo(file.ToString()).GetAccessControl();
        }

        public void SetFileAccessControl(DiskLocation file, FileSecurity security)
        {
            new FileInfo(file.ToString()).SetAccessControl(security);
        }

        public void CreateFileWithPermissions(DiskLocation file, string sddlPermissions)
        {
            var filePath = file.ToString();
            if (File.Exists(filePath) && IsSymbolic(filePath))
            {
                // if file is symbolic link, need to delete so it doesn't implicitly write to original file location (FX-30403)
                File.Delete(filePath);
            }

            // Creates the file, or truncates an existing one to zero length, and closes the handle
            // before the descriptor is applied.
            File.Create(filePath).Dispose();

            if (!String.IsNullOrWhiteSpace(sddlPermissions))
            {
                var sanitizedFileSecurityDescriptor = new FileSecurity();
                // A malformed SDDL string throws here, after the empty file already exists.
                sanitizedFileSecurityDescriptor.SetSecurityDescriptorSddlForm(sddlPermissions, AccessControlSections.All);

                new FileInfo(filePath).SetAccessControl(sanitizedFileSecurityDescriptor);
            }
        }

        private bool IsSymbolic(string path)
        {
            FileInfo fileInfo = new FileInfo(path);

            // Both symbolic links and junctions carry this attribute, so any reparse point counts.
            return fileInfo.Attributes.HasFlag(FileAttributes.ReparsePoint);
        }
    }
}
