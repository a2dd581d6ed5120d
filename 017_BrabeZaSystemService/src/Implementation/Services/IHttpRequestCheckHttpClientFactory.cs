/*
 * Creates a named HttpClient for HTTP request checks.
 */
using System.Net.Http;

namespace BrabeZa.SystemService.Implementation.Services
{
    public interface IHttpRequestCheckHttpClientFactory
    {
        HttpClient CreateClient(string name);
    }
}
