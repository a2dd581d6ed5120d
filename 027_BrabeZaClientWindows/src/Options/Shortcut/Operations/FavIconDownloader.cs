/*
 * Finds and saves a website's icon to a per-domain file in application data. For a URL it fetches
 * the page over https and, failing that, over http. It parses the head for apple-touch-icon links,
 * then tries common touch icon file names, then icon links, and on the http pass finally
 * /favicon.ico. Every candidate is downloaded to the same file, checked as an image and deleted if
 * invalid. A map of per-id states lets CancelGetFavIcon stop a running search before its next page
 * fetch or download.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using Common.Logging;
using BrabeZa.Client.Utils;
using BrabeZa.Common.Shared.IO;
using HtmlAgilityPack;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Http;

namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public class FavIconDownloader : IFavIconDownloader
    {
        private static readonly ILog Log = LogManager.GetLogger<FavIconDownloader>();

        private readonly IShortcutConsts _shortcutConsts;
        private readonly IHttpService _httpService;
        private readonly IDiskIOService _diskIOService;
        private readonly IImageFileChecker _imageFileChecker;
        /// <summary>
        /// Limits passed on each page fetch: at most five redirects and at most 1024 KB of data.
        /// </summary>
        private const int _acceptableRedirectCount = 5;
        private const int _maxDataSizeAsKB = 1024;

        /// <summary>
        /// Tried in this order only when the page has no apple-touch-icon or
        /// apple-touch-icon-precomposed link; the first that downloads as a valid image wins.
        /// </summary>
        private string[] _preDefinedImageNames = new[] { "apple-touch-icon-180x180.png", "apple-touch-icon-167x167.png", "apple-touch-icon-152x152.png", "apple-touch-icon-120x120.png", "apple-touch-icon.png" };

        /// <summary>
        /// Maps an operation id to its state. A search moves to Running when it starts; a cancel
        /// moves only Running to CancelRequested; the end of a search moves Running to Completed or
        /// CancelRequested to Cancelled. The final state stays in the map.
        /// </summary>
        private ConcurrentDictionary<string, FavIconDownloadState> _getFavIconOperation = new ConcurrentDictionary<string, FavIconDownloadState>();

        public FavIconDownloader(IShortcutConsts shortcutConsts, IHttpService httpService, IDiskIOService diskIOService, IImageFileChecker imageFileChecker)
        {
            _shortcutConsts = shortcutConsts;
            _httpService = httpService;
            _diskIOService = diskIOService;
            _imageFileChecker = imageFileChecker;
        }

        public DiskLocation GetFavIconFullPath(string urlAddress)
        {
            return new DiskLocation(DiskArea.ApplicationData, _shortcutConsts.ShortcutImageFolderSubPath, GetDomainOfTheUrl(urlAddress) + ".ico");
        }

        public bool GetFavIcon(string urlAddress, string uniqueId = "")
        {
            if (string.IsNullOrEmpty(urlAddress))
            {
                return false;
            }
            // Each call marks its id as running, replacing any state left by an earlier call
            // with the same id.
            _getFavIconOperation[uniqueId] = FavIconDownloadState.Running;

            urlAddress = urlAddress.ToLower();

            var ioLocation = GetFavIconFullPath(urlAddress);

            // The https pass runs first; the http pass runs only if it saved nothing, and only
            // that pass falls back to /favicon.ico.
            var isDownloaded = GetFavIcon(urlAddress, ioLocation, true, uniqueId);

            if (!isDownloaded)
            {
                isDownloaded = GetFavIcon(urlAddress, ioLocation, false, uniqueId);
            }

            // Only one of these updates can apply: a search that ran undisturbed ends Completed,
            // one that was asked to stop ends Cancelled.
            _getFavIconOperation.TryUpdate(uniqueId, FavIconDownloadState.Completed, FavIconDownloadState.Running);
            _getFavIconOperation.TryUpdate(uniqueId, FavIconDownloadState.Cancelled, FavIconDownloadState.CancelRequested);
            return isDownloaded;
        }

        public void CancelGetFavIcon(string uniqueId)
        {
            // A cancel that arrives before a search starts or after it ends changes no state; the
            // pending HTTP download for the id is still asked to stop.
            _getFavIconOperation.TryUpdate(uniqueId, FavIconDownloadState.CancelRequested, FavIconDownloadState.Running);
            _httpService.CancelDownloadFile(uniqueId);
        }

        /// <summary>
        /// Runs one pass over the page at the given scheme. It returns true only if some candidate
        /// was downloaded and passed the image check, and false at once if a cancel is pending.
        /// </summary>
        private bool GetFavIcon(string urlAddress, DiskLocation ioLocation, bool ishttps, string uniqueId = "")
        {
            if (HasCancelRequestedForGetFavIcon(uniqueId))
            {
                return false;
            }

            var downloaded = false;
            var favIconUrl = string.Empty;
            
            // Any scheme in the address is stripped and replaced with this pass's scheme before
            // the page is fetched.
            var resp = _httpService.GetRemoteHtml((ishttps ? "https://" : "http://") + urlAddress.Replace("https://", "").Replace("http://", ""), _acceptableRedirectCount, true, _maxDataSizeAsKB, false);

            if (string.IsNullOrEmpty(resp))
            {
                return false;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(resp);

            // 1 - For couple of website: they are reachable, but the html file has not favicon information.
            //     So we don't have a href within the html file, and right below I added is for that websites.
            //     for example: www.bbc.com

            var favIconSelector = "/html/head/link[translate(@rel, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='{0}' and @href]";
            
            // The selector lower-cases the rel attribute and needs an exact match plus an href, so
            // rel="Apple-Touch-Icon" matches but rel="icon apple-touch-icon" does not.
            var favIconNodes = doc.DocumentNode.SelectNodes(string.Format(favIconSelector, "apple-touch-icon"));
            var favIconNodes2 = doc.DocumentNode.SelectNodes(string.Format(favIconSelector, "apple-touch-icon-precomposed"));

            // A touch icon link only chooses favIconUrl here; it is downloaded in step 4 below,
            // because the non-empty URL skips the plain-icon lookup.
            if (favIconNodes != null && favIconNodes.Count > 0)
            {
                favIconUrl = FindTheLargestFavIconUrl(favIconNodes);
            }
            else if (favIconNodes2 != null && favIconNodes2.Count > 0)
            {
                favIconUrl = FindTheLargestFavIconUrl(favIconNodes2);
            }
            else
            {
                foreach (var preDefinedImage in _preDefinedImageNames)
                {
                    var fullImageUrl = (ishttps ? "https://" : "http://") + GetDomainOfTheUrl(urlAddress) + (GetDomainOfTheUrl(urlAddress).Cast<char>().LastOrDefault().ToString() == "/" ? "" : "/") + preDefinedImage;

                    downloaded = SaveFavIcon(fullImageUrl, ioLocation, uniqueId);
                    if (downloaded)
                    {
                        break;
                    }
                }
            }

            if (downloaded)
            {
                return true;
            }

            // 2 - We checked above way, In this case we can not find icon, so might be the website has "ico" typed ico stored.
            //     Below scenario handles.
            //     for example: mail.ru

            var favIcoNodes = doc.DocumentNode.SelectNodes(string.Format(favIconSelector, "icon"));
            var favIcoNodes2 = doc.DocumentNode.SelectNodes(string.Format(favIconSelector, "shortcut icon"));

            // Icon links are looked at only when no touch icon link was found, so a touch icon URL
            // that fails to download is not followed by one from an icon link in the same pass.
            if (string.IsNullOrEmpty(favIconUrl))
            {
                if (favIcoNodes != null && favIcoNodes.Count > 0)
                {
                    favIconUrl = FindTheLargestFavIconUrl(favIcoNodes);
                }
                else if (favIcoNodes2 != null && favIcoNodes2.Count > 0)
                {
                    favIconUrl = FindTheLargestFavIconUrl(favIcoNodes2);
                }
                else if (!ishttps)
                {
                    // 3 - If there is no any way to find the ico url, maybe the website has ico in their root.
                    //     Below scenario handles this.
                    //     for example: www.youtube.com, netflix.com

                    favIconUrl = "/favicon.ico";
                }
            }

            if (!string.IsNullOrEmpty(favIconUrl))
            {
                // 4 - We need to find the way to download the ico in local, as you seen favicon url may be:
                //     a) //icons.bbci.co.uk/core/0.53.20/core/iplayer/favicon.ico --> this is always http (just in www.bbc.com website)
                //     b) /favicon.ico -->                                             this is for (only www sites with extension .com)
                //     c) http://mail.ru/favicon.ico --> this leaf is always come from website it self

                if (favIconUrl.StartsWith("//"))
                {
                    favIconUrl = (ishttps ? "https:" : "http:") + favIconUrl;
                }
                else if (favIconUrl.StartsWith("/"))
                {
                    favIconUrl = (ishttps ? "https://" : "http://") + GetDomainOfTheUrl(urlAddress) + favIconUrl;
                }
                else if (!favIconUrl.StartsWith("http://") && !favIconUrl.StartsWith("https://"))
                {
                    // Any other relative link is treated as relative to the site root, not to the
                    // page's own folder.
                    favIconUrl = (ishttps ? "https://" : "http://") + GetDomainOfTheUrl(urlAddress) + "/" + favIconUrl;
                }
                
                downloaded = SaveFavIcon(favIconUrl, ioLocation, uniqueId);
            }

            return downloaded;
        }

        /// <summary>
        /// Picks the link whose sizes value has the largest first number. For "180x180" the key is
        /// 180; a missing or unparsable value becomes 1. When two links share a key, the first one
        /// wins. Callers pass only non-empty collections, which Max needs.
        /// </summary>
        private string FindTheLargestFavIconUrl(HtmlNodeCollection htmlNodes)
        {
            var nodeHeightAndUrlDictionary = new System.Collections.Generic.Dictionary<int, string>();

            foreach (var htmlNode in htmlNodes)
            {
                var height = htmlNode.GetAttributeValue("sizes", "").Split('x')[0].Replace("\"", "").ParseInt32() ?? 1;
                var favIconUrl = htmlNode.GetAttributeValue("href", "");

                if (!nodeHeightAndUrlDictionary.ContainsKey(height))
                {
                    nodeHeightAndUrlDictionary.Add(height, favIconUrl);
                }
            }

            var biggestSize = nodeHeightAndUrlDictionary[nodeHeightAndUrlDictionary.Keys.Max()];

            return biggestSize;
        }

        private string GetDomainOfTheUrl(string url)
        {
            return url.Replace("https://", "").Replace("http://", "").Split('/').First().Split('?').First();
        }

        private bool SaveFavIcon(string imageUrl, DiskLocation ioLocation, string uniqueId)
        {
            if (HasCancelRequestedForGetFavIcon(uniqueId))
            {
                return false;
            }

            // The file counts as saved only if it downloads and then checks as a valid image.
            // Otherwise it is deleted, so a failed candidate never leaves a bad file in place of
            // the next one.
            var isSaved = _httpService.DownloadFile(imageUrl, ioLocation, "")
                && _imageFileChecker.IsValidImageFile(ioLocation);

            if (!isSaved)
            {
                _diskIOService.DeleteFile(ioLocation);
            }

            return isSaved;
        }

        //we need this method to cancel thread more properly
        private bool HasCancelRequestedForGetFavIcon(string uniqueId)
        {
            // Only CancelRequested stops the work; an unknown id, or one that is Running,
            // Completed or Cancelled, lets it go on.
            var getFavIconOperationResult = FavIconDownloadState.None;

            if (_getFavIconOperation.TryGetValue(uniqueId, out getFavIconOperationResult) && getFavIconOperationResult == FavIconDownloadState.CancelRequested)
            {
                return true;
            }

            return false;
        }
    }
}
