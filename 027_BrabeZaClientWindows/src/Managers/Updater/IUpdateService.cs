/*
 * Exposes update state as change-notifying properties: current version, file version string,
 * whether a newer version exists, and a manual download address.
 */
using System;
using System.ComponentModel;

namespace BrabeZa.Client.Windows.Managers.Updater
{
    public interface IUpdateService:INotifyPropertyChanged
    {
        Version CurrentVersion { get; }
        string FileVersion { get; }
        Uri ManuallyDownloadUri { get; }
        bool HasAvailableVersion { get; }
    }
}
