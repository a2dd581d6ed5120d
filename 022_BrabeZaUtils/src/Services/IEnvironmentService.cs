/*
 * Puts environment facts behind one interface: OS bitness and version, both Program Files paths,
 * special-folder lookup and the command-line arguments.
 */
using System;

namespace BrabeZa.Utils.Services
{
    public interface IEnvironmentService
    {
        bool Is64BitOperatingSystem { get; }
        string ProgramFilesFolderPath { get; }
        string ProgramFilesX86FolderPath { get; }
        Version OSVersion { get; }
        int OSMajorVersion { get; }
        string GetFolderPath(Environment.SpecialFolder folder);
        string[] GetCommandLineArgs();
    }
}
