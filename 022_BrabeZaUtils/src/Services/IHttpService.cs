/*
 * Contract for blocking file downloads that can be cancelled by id, and for fetching HTML through
 * a limited redirect chain that can be restricted by domain.
 */
namespace BrabeZa.Utils.Services
{
    public interface IHttpService
    {
        bool DownloadFile(string url, string destinationFilePath, string uniqueId = "");
        string GetRemoteHtml(string url, int acceptableRedirectCount, bool onlyAcceptRedictionsToSubDomains, int maxDataSizeAsKB = 0, bool onlyReadHeadBlock = true);
        void CancelDownloadFile(string uniqueId);
    }
}
