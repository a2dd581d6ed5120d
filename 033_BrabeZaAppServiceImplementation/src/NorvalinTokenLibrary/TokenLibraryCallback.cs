/*
 * Implements the callbacks the token library calls into. It sends the library's HTTP requests
 * synchronously through one shared HttpClient. It keeps the library's key-value data as a JSON
 * dictionary encrypted in a single file, and routes the library's state reports and log lines to
 * this service's logger. Storage calls load and rewrite the whole file under a lock, so concurrent
 * stores through the same instance don't lose each other's keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using BrabeZa.AppService.Implementation.Encryption;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using uniffi.dalnelor_configuration;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    /// <summary>
    /// Performs the token library's HTTP requests (adding the mock servers' headers where configured), keeps its data
    /// in one encrypted file and writes its log to the service log.
    /// </summary>
    internal class TokenLibraryCallback : ITokenLibraryCallback
    {
        /// <summary>
        /// Static, so every instance sends through one client and its connection pool.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();
        private static readonly DiskLocation _storageFile = new DiskLocation(DiskArea.WindowsCommonResources, "TokenLib", "TokenLibData");

        private readonly ILogger<TokenLibraryCallback> _logger;
        private readonly IEncryptionService _encryptionService;
        private readonly IDiskIOService _diskIOService;
        private readonly ITokenApiHeadersFactory _headersFactory;
        /// <summary>
        /// Serialises the load-modify-save of StoreData and the reads of RetrieveData within one
        /// instance; it doesn't coordinate other instances or processes.
        /// </summary>
        private readonly object _storageLock = new object();

        public TokenLibraryCallback(ILogger<TokenLibraryCallback> logger, IEncryptionService encryptionService, IDiskIOService diskIOService, ITokenApiHeadersFactory headersFactory)
        {
            _logger = logger;
            _encryptionService = encryptionService;
            _diskIOService = diskIOService;
            _headersFactory = headersFactory;
        }

        public HttpCallbackResponse MakeRequest(string method, string url, Dictionary<string, string> headers, string body)
        {
            using var request = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null)
            {
                request.Content = new StringContent(body);
            }

            var extraHeaders = _headersFactory.GetHeaders();
            // The library's headers come first and the mock headers for this exact URL are
            // appended after them. The URL is normalised through Uri before the lookup, so the
            // factory's keys must be in that form. A null headers dictionary counts as empty.
            var allHeaders = (headers ?? new Dictionary<string, string>())
                .Concat(extraHeaders.TryGetValue(new Uri(url).ToString(), out var mockHeaders) ? mockHeaders : new Dictionary<string, string>());
            foreach (var header in allHeaders)
            {
                // Headers the request collection refuses, such as content headers, are tried on
                // the content instead; with no body there is no content, and such a header is
                // dropped.
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            // Send and the blocking read below make the call synchronous, so the whole response
            // exists when the method returns.
            using var response = _httpClient.Send(request);
            var responseBody = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            // Response and content headers are merged, and repeated names are joined with commas:
            // two Vary headers "a" and "b" become "a,b".
            var responseHeaders = response.Headers.Concat(response.Content.Headers)
                .GroupBy(h => h.Key)
                .ToDictionary(h => h.Key, h => string.Join(",", h.SelectMany(x => x.Value)));
            return new HttpCallbackResponse((ushort)response.StatusCode, responseHeaders, responseBody);
        }

        public void ProcessState(string state)
        {
            _logger.LogInformation("Token library state: {State}", state);
        }

        public void StoreData(string key, string value)
        {
            lock (_storageLock)
            {
                var data = Load();
                // An existing key is overwritten, and the whole dictionary is encrypted and
                // written to the file on every store.
                data[key] = value;
                _encryptionService.EncryptToFile(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)), _storageFile);
            }
        }

        public string RetrieveData(string key)
        {
            lock (_storageLock)
            {
                // Returns null when the key or the whole file is absent.
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Log(CallbackLogLevel level, string message)
        {
            // Levels outside the four listed fall to Trace.
            var logLevel = level switch
            {
                CallbackLogLevel.Error => LogLevel.Error,
                CallbackLogLevel.Warn => LogLevel.Warning,
                CallbackLogLevel.Info => LogLevel.Information,
                CallbackLogLevel.Debug => LogLevel.Debug,
                _ => LogLevel.Trace
            };
            _logger.Log(logLevel, "[TokenLib] {Message}", message);
        }

        private Dictionary<string, string> Load()
        {
            if (!_diskIOService.IsFileExists(_storageFile))
            {
                return new Dictionary<string, string>();
            }

            var json = System.Text.Encoding.UTF8.GetString(_encryptionService.DecryptFromFile(_storageFile));
            // A file holding JSON null yields an empty dictionary instead of null, so callers can
            // index it directly.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
        }
    }
}
