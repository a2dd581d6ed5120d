/*
 * Declares queries about the machine and current user: guest status, first logon date, system
 * UUID, install time and a readable Windows version.
 */
using System;

namespace BrabeZa.Client.Windows.Managers
{
    public interface ISystemService
    {
        bool IsGuest();
        DateTime GetCurrentUserFirstLogonDate();
        string GetSystemUuid();
        DateTime GetBrabeZaInstalltionTime();
        string GetFriendlyWindowsVersion();
    }
}
