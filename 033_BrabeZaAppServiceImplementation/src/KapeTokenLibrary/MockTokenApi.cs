/*
 * Implements the token API contract in a class excluded from coverage measurement, holding the
 * injected token library settings in a field.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Options;
using uniffi.dalnelor_subscriptions;
using uniffi.kp_token_lib;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    [ExcludeFromCodeCoverage]
    internal class MockTokenApi : ITokenApi
    {
        private readonly IOptions<TokenLibrarySettings> _options;

        /// <summary>
        /// Only the options wrapper is stored; Value is not read here, so settings are not resolved
        /// when the object is constructed.
        /// </summary>
        public MockTokenApi(IOptions<TokenLibrarySettings> options)
        {
            _options = options;
        }

        public SmsListSubscriptionsResponse ListSubscriptions()
        {
            throw new NotImplementedException();
        }

        public List<TokenSearchResult> EnumerateTokens(bool forceRefresh)
        {
            throw new NotImplementedException();
        }

        public TokenSearchResult FetchTokenByType(TokenNames tokenType, TokenSearchOptions advancedSearchOptions)
        {
            throw new NotImplementedException();
        }
    }
}
