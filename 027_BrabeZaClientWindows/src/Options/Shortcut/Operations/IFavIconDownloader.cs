/*
 * Declares fetching a site's favicon, optionally tagged with the uniqueId that CancelGetFavIcon
 * also takes, and resolving the favicon's disk path. The state enum keeps CancelRequested separate
 * from Cancelled.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public interface IFavIconDownloader
    {
        bool GetFavIcon(string urlAddress, string uniqueId = "");
        DiskLocation GetFavIconFullPath(string urlAddress);
        void CancelGetFavIcon(string uniqueId);
    }

    public enum FavIconDownloadState
    {
        None,
        Running,
        Completed,
        CancelRequested,
        Cancelled
    }
}
