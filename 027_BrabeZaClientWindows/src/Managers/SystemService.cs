/*
 * Reads facts about the local machine and the current Windows user: guest status, plus machine
 * UUID and OS caption through the WMI service, and two timestamps taken from folder creation
 * times.
 */
namespace BrabeZa.Client.Windows.Managers
{
    using System;
    using System.IO;
    using System.Security.Principal;
    using BrabeZa.Utils.Services.Wmi;

    public class SystemService : ISystemService
    {
        private const string BrabeZaInstalltionFolderName = "BrabeZa";

        private readonly IWmiService _wmi;

        public SystemService(IWmiService wmi)
        {
            _wmi = wmi;
        }

        public bool IsGuest() => WindowsIdentity.GetCurrent().IsGuest;

        public DateTime GetCurrentUserFirstLogonDate()
        {
            // Uses the creation time of the user profile folder as an approximation of the first
            // logon, in local time.
            return Directory.GetCreationTime(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
        }

        public string GetSystemUuid()
        {
            return _wmi.GetComputerUuid();
        }

        public DateTime GetBrabeZaInstalltionTime()
        {
            // On a 64-bit OS the folder is looked up under the 32-bit Program Files location; a
            // missing folder makes GetCreationTime return a fixed default time instead of
            // throwing.
            return Directory.GetCreationTime(
                Path.Combine(
                    Environment.Is64BitOperatingSystem ?
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) :
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    BrabeZaInstalltionFolderName));
        }

        public string GetFriendlyWindowsVersion()
        {
            // Falls back to Unknown when WMI returns no caption.
            return _wmi.GetOperatingSystemCaption() ?? "Unknown";
        }
    }
}
