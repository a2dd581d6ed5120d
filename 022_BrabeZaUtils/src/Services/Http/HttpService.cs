/*
 * Fetches remote content over HTTP: file downloads that either block for a few seconds or run
 * asynchronously with progress and cancellation, string downloads, and HTML pages fetched with
 * manual redirect handling. GetRemoteHtml calls GetValidWebResponse, which calls GetWebResponse
 * once per hop with automatic redirects off, so each 301 or 302 is checked before it is followed.
 * The accepted response's stream is then decoded and handed to the HTML download service to read.
 * DownloadFile and CancelDownloadFile share _runningDownloads, a thread-safe map from a
 * caller-chosen id to the active WebClient, so another thread can cancel a blocking download by
 * its id.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Utils.Services.Http
{
    public class HttpService : IHttpService
    {
        private static readonly ILog Log = LogManager.GetLogger<HttpService>();

        private readonly IDiskIOService _diskIOService;
        private readonly IHtmlDownloadService _htmlDownloadService;
        /// <summary>
        /// Holds a client only while it is inside DownloadFile: the entry is added before the
        /// transfer starts and removed after the wait, so cancelling an unknown or finished id does
        /// nothing. TryAdd keeps an existing entry, so when two downloads share an id (the default
        /// empty one included), only the first is registered.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<string, System.Net.WebClient> _runningDownloads =
            new System.Collections.Concurrent.ConcurrentDictionary<string, System.Net.WebClient>();

        public HttpService(IHtmlDownloadService htmlDownloadService, IDiskIOService diskIOService)
        {
            _htmlDownloadService = htmlDownloadService ?? throw new ArgumentNullException(nameof(htmlDownloadService));
            _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
        }

        public string GetDomainOfTheUrl(string url)
        {
            return url
                .Replace("https://", "")
                .Replace("http://", "")
                .Split('/')
                .First();
        }

        /// <summary>
        /// Blocks the caller until the completion handler fires or five seconds pass. Returns true
        /// only if the handler saw no error and no cancellation and the file then exists at the
        /// destination; a timeout leaves isSuccess false before the client is disposed.
        /// </summary>
        public bool DownloadFile(string url, DiskLocation destinationFilePath,string uniqueId = "")
        {
            var isSuccess = false;
            var wCli = new WebClient();
            var waiter = new AutoResetEvent(false);
            try
            {
                wCli.DownloadFileCompleted += new AsyncCompletedEventHandler((s, e) =>
                {
                    if (!e.Cancelled && e.Error == null)
                    {
                        isSuccess = true;
                    }
                    // Signalled in every completion case, failed or cancelled included, so a
                    // cancellation releases the waiting thread without waiting out the full five
                    // seconds.
                    waiter.Set();
                });
                _runningDownloads.TryAdd(uniqueId, wCli);
                wCli.DownloadFileAsync(new Uri(url), destinationFilePath.ToString());
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Couldn't download fav icon for url : {0} , error is {1}", url, ex.ToString());
                isSuccess = false;
            }

            waiter.WaitOne(5000);
            wCli.Dispose();
            WebClient outWb;
            _runningDownloads.TryRemove(uniqueId,out outWb);
            return isSuccess && _diskIOService.IsFileExists(destinationFilePath);
        }

        public void CancelDownloadFile(string uniqueId)
        {
            System.Net.WebClient wCli = null;
            if (_runningDownloads.TryGetValue(uniqueId, out wCli) && wCli != null)
            {
                wCli.CancelAsync();
            }
        }

        /// <summary>
        /// Returns the decoded page text, or an empty string when no acceptable response arrives,
        /// the final status is not 200, or reading throws. Quotes are stripped from the declared
        /// charset, so a value of "\"utf-8\"" is looked up as "utf-8"; without a charset the reader
        /// falls back to StreamReader's default decoding.
        /// </summary>
        public string GetRemoteHtml(string url, int acceptableRedirectCount, bool onlyAcceptRedictionsToSubDomains, int maxDataSizeAsKB = 0, bool onlyReadHeadBlock = true)
        {
            var remoteHtml = string.Empty;
            var remoteWebResponse = GetValidWebResponse(url, acceptableRedirectCount, onlyAcceptRedictionsToSubDomains);

            if (remoteWebResponse != null && remoteWebResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var remoteResponseRawData = remoteWebResponse.GetResponseStream();
                    System.IO.StreamReader remoteResponseStreamReader = null;
                    if (remoteWebResponse.CharacterSet != null)
                    {
                        remoteResponseStreamReader = new System.IO.StreamReader(remoteResponseRawData, Encoding.GetEncoding(remoteWebResponse.CharacterSet.Replace("\"", "")));
                    }
                    else
                    {
                        remoteResponseStreamReader = new System.IO.StreamReader(remoteResponseRawData);

                    }
                    remoteHtml = _htmlDownloadService.Read(remoteResponseStreamReader, maxDataSizeAsKB, onlyReadHeadBlock);
                    remoteWebResponse.Close();
                    remoteResponseStreamReader.Close();
                }
                catch (Exception exception)
                {
                    Log.ErrorFormat("GetRemoteHtml has error; {0}", exception.ToString());
                }

            }
            remoteWebResponse?.Close();
            return remoteHtml;
        }

        /// <summary>
        /// The registration cancels the running WebClient when the token fires; the explicit check
        /// beforehand handles a token that is already cancelled, since there is no request to
        /// cancel yet.
        /// </summary>
        public async Task<string> DownloadStringAsync(Uri url, CancellationToken cancelToken = default)
        {
            using (var client = new WebClient())
            using (cancelToken.Register(client.CancelAsync))
            {
                cancelToken.ThrowIfCancellationRequested();
                return await client.DownloadStringTaskAsync(url);
            }
        }

        public async Task DownloadFileAsync(Uri url, DiskLocation path, IProgress<DownloadProgress> progress, CancellationToken cancelToken = default)
        {
            // Given the file's location, the disk service checks and creates the folder that holds it.
            if (!_diskIOService.IsDirectoryExists(path))
            {
                _diskIOService.CreateDirectory(path);
            }

            using (var client = new WebClient())
            using (cancelToken.Register(client.CancelAsync))
            {
                if (progress != null)
                {
                    // WebClient reports TotalBytesToReceive as -1 when the server sends no length,
                    // and that value is passed on unchanged.
                    client.DownloadProgressChanged += (s, e) => progress.Report(new DownloadProgress(e.TotalBytesToReceive, e.BytesReceived));
                }

                cancelToken.ThrowIfCancellationRequested();
                await client.DownloadFileTaskAsync(url, path.ToString());
            }
        }

        /// <summary>
        /// Issues at most acceptableRedirectCount requests, so with a count of 3 at most two
        /// redirects are followed: a 301 or 302 on the third attempt drops the response and returns
        /// null. A count of 0 or less returns null without any request. The loop stops on a null
        /// response or one whose content type contains "html"; any other response repeats the
        /// request for the current URL until attempts run out. The caller must close the returned
        /// response.
        /// </summary>
        private HttpWebResponse GetValidWebResponse(string url, int acceptableRedirectCount, bool onlyAcceptRedictionsToSubDomains )
        {
            var originalUrl = url;
            HttpWebResponse remoteWebResponse = null;

            for (int i = 0; i < acceptableRedirectCount; i++)
            {
                remoteWebResponse?.Close();
                remoteWebResponse = GetWebResponse(originalUrl);
                if (remoteWebResponse != null)
                {
                    if (remoteWebResponse.StatusCode == HttpStatusCode.Found
                        || remoteWebResponse.StatusCode == HttpStatusCode.Moved
                        || remoteWebResponse.StatusCode == HttpStatusCode.MovedPermanently)
                    {
                        if (i == acceptableRedirectCount - 1)
                        {
                            remoteWebResponse.Close();
                            remoteWebResponse = null;
                            continue;
                        }
                        var redirectLocation = remoteWebResponse.GetResponseHeader("Location");
                        originalUrl = Uri.TryCreate(new Uri(originalUrl), redirectLocation, out var location) ? location.AbsoluteUri : redirectLocation;

                        // The domain comparison accepts the first URL's domain and its
                        // sub-domains, so "sub.example.com" passes for "example.com".
                        if (onlyAcceptRedictionsToSubDomains)
                        {
                            // The reference domain comes from the caller's first URL, not from the
                            // previous hop, so every hop in a chain is judged against the same
                            // starting domain.
                            string oldDomain = GetDomainOfTheUrl(url);
                            string newDomain = GetDomainOfTheUrl(originalUrl);
                            if (newDomain != oldDomain && !newDomain.EndsWith("." + oldDomain))
                            {
                                remoteWebResponse.Close();
                                remoteWebResponse = null;
                                break;
                            }
                        }

                        continue;

                    }
                }

                if (remoteWebResponse == null || remoteWebResponse.ContentType.Contains("html"))
                {
                    break;
                }
            }
            return remoteWebResponse;
        }

        /// <summary>
        /// Redirects are turned off so that GetValidWebResponse sees each 3xx itself. GetResponse
        /// throws on 4xx and 5xx statuses and on network errors; these are logged and become null,
        /// which the caller treats as no response.
        /// </summary>
        private HttpWebResponse GetWebResponse(string url)
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                var webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.AllowAutoRedirect = false;

                return (HttpWebResponse)webRequest.GetResponse();

            }
            catch (Exception exception)
            {
                Log.WarnFormat("Couldn't get web response for url : {0} , error is {1}", url, exception.ToString());
            }
            return null;

        }
    }
}
