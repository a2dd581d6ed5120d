/*
 * Builds per-URL request headers that tell a mock server which stored response to return. For each
 * configured API domain, it joins the base URL with each response path and pairs the full URL with
 * the mock-response header name and the configured response name. Entries from all domains are
 * merged into one map from URL to header dictionary. Production settings or missing mocks yield an
 * empty map.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Options;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    internal class PostmanMockHeadersFactory : ITokenApiHeadersFactory
    {
        private const string _postmanHeaderName = "x-mock-response-name";
        private readonly IOptions<TokenLibrarySettings> _settings;

        public PostmanMockHeadersFactory(IOptions<TokenLibrarySettings> settings)
        {
            _settings = settings;
        }

        public IDictionary<string, IDictionary<string, string>> GetHeaders()
        {
            var mocks = _settings.Value.Mocks;
            // Production takes priority: even with mocks configured, no headers are sent.
            if (_settings.Value.Environment == TokenLibraryEnvironment.Production || mocks == null)
            {
                return new Dictionary<string, IDictionary<string, string>>();
            }
            
            // Union compares whole URL and header entries, so an identical entry from two domains
            // appears once; GroupBy then gathers the remaining entries for each URL.
            return GetPostmanHeaders(mocks.BtsApiDomain)
                .Union(GetPostmanHeaders(mocks.JwksApiDomain))
                .Union(GetPostmanHeaders(mocks.PcrsApiDomain))
                .Union(GetPostmanHeaders(mocks.CatApiDomain))
                .Union(GetPostmanHeaders(mocks.SrsApiDomain))
                .Union(GetPostmanHeaders(mocks.DbsApiDomain))
                .Union(GetPostmanHeaders(mocks.DtsApiDomain))
                .Union(GetPostmanHeaders(mocks.SmsApiDomain))
                .GroupBy(x => x.Key)
                .ToDictionary(x => x.Key, x =>
                {
                    var headers = x.Select(y => y.Value).ToList();
                    IDictionary<string, string> dictionary = new Dictionary<string, string>();
                    // All entries share one header name, so if two domains give the same URL
                    // different response names, Add throws ArgumentException on the second.
                    foreach (var (key, value) in headers)
                    {
                        dictionary.Add(key, value);
                    }

                    return dictionary;
                });
        }

        private IDictionary<string, KeyValuePair<string, string>> GetPostmanHeaders(MockApiDomain? domain)
        {
            // A domain is skipped when it is null, has no responses or has a blank URL.
            if (domain?.Responses?.Any() != true || string.IsNullOrWhiteSpace(domain.Url))
            {
                return new Dictionary<string, KeyValuePair<string, string>>();
            }
            
            return domain
                .Responses
                .ToDictionary(x => BuildUri(domain.Url, x.Key), x => new KeyValuePair<string, string>(_postmanHeaderName, x.Value));
        }

        /// <summary>
        /// All trailing slashes on the base and all leading slashes on the path are removed before
        /// exactly one slash is inserted, so a base ending in "api//" and a path "/v1" join as
        /// "api/v1". UriBuilder throws UriFormatException if the joined text is not a valid URI.
        /// </summary>
        private string BuildUri(string baseUrl, string path)
        {
            baseUrl = baseUrl.TrimEnd('/');
            path = path.TrimStart('/');

            // Append but handle the build so it normalizes slashes (/)
            var builder = new UriBuilder(baseUrl + '/' + path);

            return builder.Uri.ToString();
        }
    }
}
