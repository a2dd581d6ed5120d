/*
 * Contracts around the uniffi-generated SDK types. Configuration flows from an environment to
 * domains through GetDomains, then to an IConfiguration through GetConfiguration, which
 * INorvalinSdkFactory turns into an ISdkManager. INorvalinSdk hands out the token, subscription,
 * Dip and instance-discovery APIs. ITokenApiCaller wraps token and entitlement lookups, and
 * VpnInstanceCache relies on its SearchEntitlement and FetchTokenByType.
 */
using System.Collections.Generic;
using uniffi.dalnelor_configuration;
using uniffi.dalnelor_dip;
using uniffi.dalnelor_instance_discovery;
using dalnelor_manager;
using uniffi.dalnelor_subscriptions;
using uniffi.kp_token_lib;
using Environment = uniffi.dalnelor_configuration.Environment;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    public interface INorvalinSdk
    {
        ITokenApi GetApiToken();

        ISubscriptions GetSubscriptions();

        IDipApi GetDipApi();

        IInstanceDiscovery GetInstanceDiscovery();

        void ResetSdk();
    }

    internal interface INorvalinSdkConfigurationFactory
    {
        IConfiguration GetConfiguration(IDomains domains);

        /// <summary>
        /// Environment here is the SDK configuration enum aliased above, not System.Environment.
        /// </summary>
        IDomains GetDomains(Environment environment);
    }

    internal interface INorvalinSdkConfigurationManager
    {
        IConfiguration NewConfiguration();

        /// <summary>
        /// Dispose is a plain method: the interface does not extend IDisposable, so a using
        /// statement cannot call it.
        /// </summary>
        void Dispose();
    }

    internal interface INorvalinSdkFactory
    {
        ISdkManager GetSdk(IConfiguration tokenApiConfiguration);
    }

    internal interface ITokenApiCaller
    {
        string ExtractXvSubscriptionKrn(string tokenData);

        string GetSubscriptionEntitlements(string childSubscriptionId);
        
        List<string> ListEntitlementNames(string subscriptionId);
        
        List<string> SearchEntitlement(string entitlementName);
        
        KpMessagesPaymentsCommonV1Subscription GetSubscriptionDetails(string childSubscriptionId);

        List<TokenSearchResult> EnumerateTokens(bool forceRefresh);

        TokenSearchResult FetchTokenByType(TokenNames tokenType, TokenSearchOptions advancedSearchOptions);
    }

    internal interface ITokenApiHeadersFactory
    {
        IDictionary<string, IDictionary<string, string>> GetHeaders();
    }
}
