/*
 * Declares downloading files to a DiskLocation, cancelled by the uniqueId given to DownloadFile,
 * and reading remote HTML with redirect and size limits.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Utils.Services.Http
{
    public interface IHttpService
    {
        bool DownloadFile(string url, DiskLocation destinationFilePath, string uniqueId = "");
        string GetRemoteHtml(string url, int acceptableRedirectCount, bool onlyAcceptRedictionsToSubDomains, int maxDataSizeAsKB = 0, bool onlyReadHeadBlock = true);
        void CancelDownloadFile(string uniqueId);
    }
}
