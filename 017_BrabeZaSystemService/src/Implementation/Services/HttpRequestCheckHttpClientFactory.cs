/*
 * Builds a new HttpClient on each call, with default headers that ask servers to close the
 * connection and not serve cached content.
 */
using System.Net.Http;

namespace BrabeZa.SystemService.Implementation.Services
{
    public class HttpRequestCheckHttpClientFactory : IHttpRequestCheckHttpClientFactory, IHttpClientFactory
    {
        /// <summary>
        /// The name argument is not used, so every name gets the same kind of client.
        /// </summary>
        public HttpClient CreateClient(string name)
        {
            return new HttpClient()
            {
                DefaultRequestHeaders =
                {
                    {"Connection", "close"},
                    {"Cache-Control", "no-cache"}
                }
            };
        }
    }
}
