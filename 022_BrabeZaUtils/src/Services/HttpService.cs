/*
 * Downloads files and fetches remote HTML. DownloadFile starts an asynchronous WebClient download
 * but blocks on an AutoResetEvent until it completes or five seconds pass. While it waits, the
 * client is registered under the caller's id so CancelDownloadFile can abort it. GetRemoteHtml
 * gets a final response from GetValidWebResponse, which follows redirects by hand through
 * GetWebResponse with a hop limit and an optional domain rule. Only a 200 response is decoded with
 * its declared charset and handed to the injected IHtmlDownloadService; every other outcome yields
 * an empty string.
 */
using System;
using System.Linq;
using System.Net;
using Common.Logging;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Collections.Concurrent;
using System.Security.Policy;
using System.Runtime.CompilerServices;

namespace BrabeZa.Utils.Services
{
    public class HttpService : IHttpService
    {
        private static readonly ILog Log = LogManager.GetLogger<HttpService>();
        private readonly IHtmlDownloadService _htmlDownloadService;
        /// <summary>
        /// Maps each download id to its active WebClient. DownloadFile and CancelDownloadFile share
        /// this map and may run on different threads.
        /// </summary>
        private ConcurrentDictionary<string, WebClient> _runningDownloads = new ConcurrentDictionary<string, WebClient>();

        public HttpService(IHtmlDownloadService htmlDownloadService)
        {
            _htmlDownloadService = htmlDownloadService ?? throw new ArgumentNullException(nameof(htmlDownloadService));
        }

        public string GetDomainOfTheUrl(string url)
        {
            string[] splittedStr = url.Replace("https://", "").Replace("http://", "").Split('/');
            string fullDomain = splittedStr.First();
            return fullDomain;
        }

        public bool DownloadFile(string url, string destinationFilePath, string uniqueId = "")
        {
            bool isSuccess = false;
            WebClient downloader = new WebClient();
            AutoResetEvent waiter = new AutoResetEvent(false);
            try
            {
                // Runs on completion and writes the captured isSuccess before signalling the
                // waiter, so the waiting thread reads the final value.
                downloader.DownloadFileCompleted += new AsyncCompletedEventHandler((s, e) =>
                {
                    if (!e.Cancelled && e.Error == null)
                    {
                        // An error reported through e.Error counts as failure, as does
                        // cancellation.
                        isSuccess = true;
                    }
                    waiter.Set();
                });

                // If the id is already present, TryAdd keeps the existing entry and this download
                // can't be reached by CancelDownloadFile.
                _runningDownloads.TryAdd(uniqueId, downloader);
                downloader.DownloadFileAsync(new Uri(url), destinationFilePath);
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Couldn't download fav icon for url : {0} , error is {1}", url, ex.ToString());
                isSuccess = false;
            }

            // Waits up to five seconds for the handler. If it hasn't signalled, isSuccess is still
            // false and the client is disposed below.
            waiter.WaitOne(5000);
            downloader.Dispose();
            WebClient removed = null;
            // Unregisters the id so a later CancelDownloadFile with it does nothing.
            _runningDownloads.TryRemove(uniqueId, out removed);
            return isSuccess;
        }

        /// <summary>
        /// Cancelling makes the completion handler see e.Cancelled, so the blocked DownloadFile
        /// returns false. An unknown id is ignored.
        /// </summary>
        public void CancelDownloadFile(string uniqueId)
        {
            WebClient downloader = null;
            if (_runningDownloads.TryGetValue(uniqueId, out downloader))
            {
                if(downloader != null)
                {
                    downloader.CancelAsync();
                }
            }

        }

        /// <summary>
        /// Returns an empty string unless the final response is 200 OK. maxDataSizeAsKB and
        /// onlyReadHeadBlock are passed straight to the HTML reader.
        /// </summary>
        public string GetRemoteHtml(string url, int acceptableRedirectCount, bool onlyAcceptRedictionsToSubDomains, int maxDataSizeAsKB = 0, bool onlyReadHeadBlock = true)
        {
            string html = string.Empty;
            HttpWebResponse response = GetValidWebResponse(url, acceptableRedirectCount, onlyAcceptRedictionsToSubDomains);
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    Stream stream = response.GetResponseStream();
                    StreamReader reader = null;
                    if (response.CharacterSet == null)
                    {
                        reader = new StreamReader(stream);
                    }
                    else
                    {
                        // Removes quotes from the charset, so "\"utf-8\"" becomes utf-8. An
                        // unrecognised name throws here, is logged below, and html stays empty.
                        reader = new StreamReader(stream, Encoding.GetEncoding(response.CharacterSet.Replace("\"", "")));
                    }

                    html = _htmlDownloadService.Read(reader, maxDataSizeAsKB, onlyReadHeadBlock);
                    response.Close();
                    reader.Close();
                }

                catch (Exception responseEx)
                {
                    Log.ErrorFormat("GetRemoteHtml has error; {0}", responseEx.ToString());
                }
            }
            // Closes the response for non-OK statuses and after a caught error as well.
            if (response != null)
            {
                response.Close();
            }
            return html;
        }

        /// <summary>
        /// Makes at most acceptableRedirectCount requests, so at most one fewer redirect is
        /// followed. With 3: request 1 redirects, request 2 redirects, and a redirect on request 3
        /// yields null. A count of zero or less makes no request and returns null.
        /// </summary>
        private HttpWebResponse GetValidWebResponse(string url, int acceptableRedirectCount, bool onlyAcceptRedictionsToSubDomains)
        {
            string loopUrl = url;
            HttpWebResponse webResponse = null;
            for (int i = 0; i < acceptableRedirectCount; i++)
            {
                if (webResponse != null)
                {
                    webResponse.Close();
                }
                webResponse = GetWebResponse(loopUrl);
                if (webResponse != null)
                {
                    // Only 302 Found and 301 MovedPermanently count as redirects; any other status
                    // falls through to the content-type check.
                    if (webResponse.StatusCode == HttpStatusCode.Found || webResponse.StatusCode == HttpStatusCode.MovedPermanently || webResponse.StatusCode == HttpStatusCode.MovedPermanently)
                    {
                        if (i == acceptableRedirectCount - 1)
                        {
                            webResponse.Close();
                            webResponse = null;
                            continue;
                        }
                        else
                        {
                            loopUrl = Uri.TryCreate(new Uri(loopUrl), webResponse.Headers["Location"], out Uri location) ? location.AbsoluteUri : webResponse.Headers["Location"];
                            if (onlyAcceptRedictionsToSubDomains)
                            {
                                string oldDomain = GetDomainOfTheUrl(url);
                                string newDomain = GetDomainOfTheUrl(loopUrl);
                                if (newDomain != oldDomain && !newDomain.EndsWith("." + oldDomain))
                                {
                                    webResponse.Close();
                                    webResponse = null;
                                    break;
                                }
                            }
                            continue;
                        }
                    }
                }
                // A non-redirect response whose content type lacks "html" doesn't end the loop.
                // The next pass closes it and requests the same URL again, and after the last pass
                // that response is returned.
                if (webResponse == null || webResponse.ContentType.Contains("html"))
                {
                    break;
                }
            }
            return webResponse;
        }

        /// <summary>
        /// Returns null on any exception. This includes the WebException that GetResponse throws
        /// for 4xx and 5xx statuses.
        /// </summary>
        private HttpWebResponse GetWebResponse(string url)
        {
            try
            {
                // These ServicePointManager settings are process-wide, so each call also changes
                // them for every other request in the process.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // Redirects come back as responses so GetValidWebResponse can check the hop count
                // and the domain itself.
                request.AllowAutoRedirect = false;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                return response;
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Couldn't get web response for url : {0} , error is {1}", url, ex.ToString());
            }
            return null;
        }

    }
}
