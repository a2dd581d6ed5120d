/*
 * Resolves an application from a URI scheme or a command line. The scheme's shell\open\command
 * default value is read from HKEY_CLASSES_ROOT, cut down to an executable path, and made absolute.
 * The result is then named from the file's version-info description or its file name. ToAppDetails
 * chains these steps and wraps the result in SplitTunnelingAppDetails.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace BrabeZa.Client.Windows.Framework
{
    public static class StringExtensions
    {
        public static SplitTunnelingAppDetails ToAppDetails(this string path)
        {
            var app = GetAppInfoByUri(path);
            // Null when the scheme has no open command key or that key has no default value.
            if (app == null)
                return null;
            
            // The name is derived from the absolute path produced by GetAppInfoByExecutableName.
            app.Name = GetDescriptiveName(app.Path);
            return new SplitTunnelingAppDetails { AppInfo = app };
        }

        private static SplitTunnelingApplicationInfo GetAppInfoByUri(string uri)
        {
            // For uri "mailto" this opens HKCR\mailto\shell\open\command; the empty value name
            // below reads the key's default value.
            var regPath = $"{uri}\\shell\\open\\command";
            var key = Registry.ClassesRoot.OpenSubKey(regPath);

            return key is null ? (SplitTunnelingApplicationInfo)null : key.GetValue("")?.ToString()?.GetAppInfoByExecutableName();
        }

        public static SplitTunnelingApplicationInfo GetAppInfoByExecutableName(this string executableName)
        {
            return new SplitTunnelingApplicationInfo()
            {
                Path = System.IO.Path.GetFullPath(executableName.ClearAddress())
            };
        }

        /// <summary>
        /// Trace for "C:\Program Files\App\app.exe" --url "%1" with a leading quote: ":\" is
        /// matched at index 2 and the string is cut from index 1, which drops the quote. The first
        /// "exe" is then found in app.exe, and everything after it is cut, leaving C:\Program
        /// Files\App\app.exe.
        /// </summary>
        public static string ClearAddress(this string value)
        {
            var directory = Regex.Match(value, @":\\");
            if (directory.Success)
            {
                var startOfDirectoryName = directory.Index;
                // Keeps one character before ":\", the drive letter, as the new start.
                value = value.Substring(startOfDirectoryName - 1);
            }

            // Matches the first "exe" anywhere, ignoring case, so a directory containing "exe"
            // earlier in the path cuts the path there.
            var extension = Regex.Match(value, @"exe", RegexOptions.IgnoreCase);
            // Without any "exe" the string is returned with only the prefix trimmed.
            if (!extension.Success)
            {
                return value;
            }

            var endOfDirectoryName = extension.Index;
            value = value.Substring(0, endOfDirectoryName + 3);

            return value;
        }

        public static string GetDescriptiveName(this string executablePath)
        {
            // Null or empty input is returned as is.
            if (string.IsNullOrEmpty(executablePath))
            {
                return executablePath;
            }
            // The path rewritten by GetSystem32FolderAlias is the one checked and read below.
            executablePath = executablePath.GetSystem32FolderAlias();

            if (!File.Exists(executablePath))
            {
                // For a missing file only the name is returned, so C:\Tools\app.exe gives app.exe.
                return Path.GetFileName(executablePath);
            }

            var fileVersion = FileVersionInfo.GetVersionInfo(executablePath);
            // A blank or whitespace description falls back to the file name.
            return !string.IsNullOrWhiteSpace(fileVersion.FileDescription) ? fileVersion.FileDescription : new FileInfo(executablePath).Name;
        }
    }
}
