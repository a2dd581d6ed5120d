/*
 * Implements the token API so that token lookups find nothing. Enumeration gives an empty list,
 * and a fetch by type gives a result with empty token and error strings, no metadata and type
 * EtUnknown.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System.Collections.Generic;
using uniffi.dalnelor_subscriptions;
using uniffi.kp_token_lib;
using System;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    internal class NoOpTokenApi : ITokenApi
    {
        public SmsListSubscriptionsResponse ListSubscriptions()
        {
            throw new System.NotImplementedException();
        }

        public List<TokenSearchResult> EnumerateTokens(bool forceRefresh)
        {
            return new List<TokenSearchResult>();
        }

        /// <summary>
        /// Both arguments are ignored, and the requested type is not echoed back: every result
        /// reports EtUnknown.
        /// </summary>
        public TokenSearchResult FetchTokenByType(TokenNames tokenType, TokenSearchOptions advancedSearchOptions)
        {
            return new TokenSearchResult(
                tokenString: "",
                error: "",
                tokenMetaData: null,
                tokenType: TokenNames.EtUnknown
            );
        }
    }
}
