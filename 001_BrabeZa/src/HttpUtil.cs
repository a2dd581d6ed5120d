/*
 * Builds form-encoded HTTP POST and query-string GET requests from name/value pairs collected on
 * an instance, sends them with HttpWebRequest, and returns the response or its UTF-8 body. A
 * caller adds parameters, then calls ExecutePost, ExecutePostAsync or ExecuteGet. Each of these
 * creates a fresh request in the shared _request field and applies the timeout, decompression,
 * optional proxy and test-mode certificate callback before GetResponse or GetResponseAsync sends
 * it. The test-mode flag and the proxy detector are static, so they apply to every instance.
 * GetResponseBody stands apart and reads any response into a string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using AppUtils;

namespace BrabeZa
{
    /// <summary>
    /// Utility class for dealing with HTTP.
    /// </summary>
    public class HttpUtil
    {
        /// <summary>
        /// Pairs stay for the life of the instance and are never cleared, so each Execute call
        /// sends every pair added so far.
        /// </summary>
        private readonly IDictionary<string, string> _parameters = new Dictionary<string, string>();
        private readonly string _url;
        /// <summary>
        /// Static, so SetTestUrlMode affects every instance, but only for requests created after
        /// the call.
        /// </summary>
        private static bool _testUrlMode = false;

        /// <summary>
        /// Replaced by each SetPostRequest or SetGetRequest call, and GetResponse and
        /// GetResponseAsync read whichever request was created last, so the set-up step must come
        /// first.
        /// </summary>
        private HttpWebRequest _request;

        /// <summary>
        /// A single detector is shared by all instances and by the static GetProxy.
        /// </summary>
        private static readonly ProxyDetector ProxyDetector = new ProxyDetector();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url"></param>
        public HttpUtil(string url)
        {
            _url = url;
            VpnConnected = false;
        }

        /// <summary>
        /// True if the connection is via the VPN.
        /// False if not.
        /// </summary>
        public bool VpnConnected { get; set; }

        /// <summary>
        /// Sets active connection url to default or test
        /// </summary>
        /// <param name="mode"></param>
        public static void SetTestUrlMode(bool mode)
        {
            _testUrlMode = mode;
        }

        /// <summary>
        /// Adds a name value pair to the parameters string to be posted.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddParameter(string name, string value)
        {
            // Dictionary.Add throws ArgumentException if the name was already added, for example
            // adding "id" twice.
            _parameters.Add(name, value);
        }

        /// <summary>
        /// Posts the http request and returns the response.
        /// </summary>
        /// <returns>HttpWebResponse</returns>
        public HttpWebResponse ExecutePost(int timeout = 100000)
        {
            // The body is written during set-up, so the data has already been sent before
            // GetResponse runs. The timeout is in milliseconds, so 100000 is 100 seconds.
            SetPostRequest(timeout);
            return GetResponse();
        }

        /// <summary>
        /// Posts the http request in async mode
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public IAsyncResult ExecutePostAsync(AsyncCallback callback, int timeout = 100000)
        {
            SetPostRequest(timeout);
            // Returns null when BeginGetResponse throws a WebException, so callers must check for
            // null.
            return GetResponseAsync(callback);
        }

        /// <summary>
        /// Gets the HTTP Web response.
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public HttpWebResponse ExecuteGet(int timeout = 100000)
        {
            SetGetRequest(timeout);
            return GetResponse();
        }

        /// <summary>
        /// Reads the web response stream and returns the body string.
        /// </summary>
        /// <param name="response"></param>
        /// <returns>String</returns>
        public static string GetResponseBody(HttpWebResponse response)
        {
            // Returns an empty string for no response, no stream, a failed read or an empty body,
            // and callers cannot tell these cases apart.
            if (response == null)
                return string.Empty;
            try
            {
                var received = response.GetResponseStream();
                if (received == null)
                {
                    return string.Empty;
                }
                // Disposing the reader also closes the response stream.
                using (var reader = new StreamReader(received, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed rather than rethrown.
                AppUtils.LogManager.TraceMessage(string.Format("Exception catched while get web response stream: {0}",
                    ex.Message));
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets a proxy for specified url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static WebProxy GetProxy(string url)
        {
            return ProxyDetector.GetProxy(url);
        }

        /// <summary>
        /// Creates and initializes post http request.
        /// </summary>
        /// <param name="timeout"></param>
        private void SetPostRequest(int timeout)
        {
            _request = (HttpWebRequest) WebRequest.Create(_url);
            // In test mode the callback accepts the server certificate only when
            // SslPolicyErrors.None is reported.
            if (_testUrlMode)
            {
                _request.ServerCertificateValidationCallback = (s, cert, chain, ssl) => ssl == SslPolicyErrors.None;
            }
            _request.Method = "POST";
            _request.ContentType = "application/x-www-form-urlencoded";
            _request.KeepAlive = false;
            _request.Headers.Add("Accept-Encoding", "gzip, deflate");
            _request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // The proxy is looked up only when not on the VPN and the DetectProxy setting is on;
            // otherwise the request keeps its default proxy.
            if (!VpnConnected && Properties.Settings.Default.DetectProxy)
            {
                _request.Proxy = ProxyDetector.GetProxy(_url);
            }

            var encoding = new UTF8Encoding();
            var sb = new StringBuilder();
            // Joins "name=value" pairs with "&". Values are escaped by Uri.EscapeDataString but
            // names are appended as given, so a="x y", b="1" gives "a=x%20y&b=1". A null value
            // makes EscapeDataString throw ArgumentNullException.
            for (var i = 0; i < _parameters.Count; i++)
            {
                KeyValuePair<string, string> element = _parameters.ElementAt(i);
                if (i != 0)
                {
                    sb.Append("&");
                }
                string escapedValue = Uri.EscapeDataString(element.Value);
                sb.Append(string.Format("{0}={1}", element.Key, escapedValue));
            }
            var postData = encoding.GetBytes(sb.ToString());
            // ContentLength must be set before GetRequestStream and counts bytes, not characters,
            // so "é" counts as two.
            _request.ContentLength = postData.Length;
            _request.Timeout = timeout;
            Stream postStream = null;
            try
            {
                // Opening the request stream connects to the server, and it is bounded by the
                // Timeout set just above.
                postStream = _request.GetRequestStream();
                postStream.Write(postData, 0, postData.Length);
                postStream.Close();
            }
            catch (WebException)
            {
                // Only a WebException is handled here; the stream is closed and the original
                // exception is rethrown to the caller.
                if (postStream != null)
                {
                    postStream.Close();
                }
                throw;
            }
        }

        private void SetGetRequest(int timeout)
        {
            var parameters = new StringBuilder();
            for (int i = 0; i < _parameters.Count; i++)
            {
                KeyValuePair<string, string> element = _parameters.ElementAt(i);
                if (i != 0)
                {
                    parameters.Append("&");
                }
                string escapedValue = Uri.EscapeDataString(element.Value);
                parameters.Append(string.Format("{0}={1}", element.Key, escapedValue));
            }

            _request = (HttpWebRequest) WebRequest.Create(string.Format("{0}?{1}", _url, parameters));
            if (_testUrlMode)
            {
                _request.ServerCertificateValidationCallback = (s, cert, chain, ssl) => ssl == SslPolicyErrors.None;
            }
            _request.Method = "GET";
            _request.KeepAlive = false;
            _request.Timeout = timeout;
            _request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (!VpnConnected && Properties.Settings.Default.DetectProxy)
            {
                // The proxy is chosen for the base _url, not for the URL with the query appended.
                _request.Proxy = ProxyDetector.GetProxy(_url);
            }
        }

        /// <summary>
        /// Gets the http response
        /// </summary>
        /// <returns></returns>
        private HttpWebResponse GetResponse()
        {
            try
            {
                var response = _request.GetResponse();
                return (HttpWebResponse) response;
            }
            catch (WebException wex)
            {
                // Error statuses such as 404 or 500 arrive as a WebException that carries the
                // response, which is returned so the caller can read its status and body.
                if (wex.Response != null)
                {
                    return (HttpWebResponse) wex.Response;
                }
                // With no response, as on a timeout or name lookup failure, the error is wrapped
                // in an ApplicationException that names the method, for example "post", and keeps
                // the WebException as its inner exception.
                throw new ApplicationException(string.Format("Web exception catched while http {0}: {1}",
                    _request.Method.ToLower(), wex.Message), wex);
            }
            catch (Exception e)
            {
                // Any other exception becomes an ApplicationException carrying only its message.
                throw new ApplicationException(e.Message);
            }
        }

        /// <summary>
        /// Gets the http response in async mode
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        private IAsyncResult GetResponseAsync(AsyncCallback callback)
        {
            try
            {
                // The request is passed as the state object, so the callback can cast AsyncState
                // to HttpWebRequest and call EndGetResponse on it.
                return _request.BeginGetResponse(callback, _request);
            }
            catch (WebException wex)
            {
                // The error is logged and null is returned instead of an exception.
                AppUtils.LogManager.TraceMessage(string.Format(
                    "Web exception catched while async call of http {0}: {1}, response is: {2}",
                    _request.Method.ToLower(), wex.Message, wex.Response));
                return null;                
            }
        }
    }
}
