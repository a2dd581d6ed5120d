/*
 * Plain property bags with no behaviour, bound from configuration. The initialisers decide what an
 * absent section yields: the Production environment and empty lists for subscriptions and
 * locations, while Mocks stays null. The nested classes describe one mocked subscription with its
 * entitlement flags and dedicated IP status, and one mocked location with its IP counts.
 */
using System.Collections.Generic;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    /// <summary>
    /// The "TokenLibrary" settings section: which environment the token library talks to, the mock
    /// servers' domains and the subscriptions and dedicated IP locations the built-in mocks answer with.
    /// </summary>
    internal class TokenLibrarySettings
    {
        public TokenLibraryEnvironment Environment { get; set; } = TokenLibraryEnvironment.Production;

        public TokenLibraryMocksSettings Mocks { get; set; }

        public List<SubscriptionMock> Subscriptions { get; set; } = new();

        public List<DipLocationMock> DipSupportedLocations { get; set; } = new();

        public class SubscriptionMock
        {
            public string Id { get; set; }

            public EntitlementsMock Entitlements { get; set; }

            public DipStatusMock DipStatus { get; set; }
        }

        public class EntitlementsMock
        {
            public bool Dip { get; set; }

            public bool IdAlerts { get; set; }

            public bool IdTheftInsurance { get; set; }

            public bool DataRemoval { get; set; }

            public bool CreditScanner { get; set; }
        }

        public class DipStatusMock
        {
            /// <summary>
            /// The counts and PendingDipAssignment are nullable, so a value left out of the
            /// settings can be told apart from zero or false.
            /// </summary>
            public uint? TotalLicenses { get; set; }

            public uint? LicensesAssigned { get; set; }

            public uint? UnlockedLicenses { get; set; }

            public string BackupPassword { get; set; }

            public bool? PendingDipAssignment { get; set; }
        }

        public class DipLocationMock
        {
            public string Id { get; set; }

            public string Country { get; set; }

            public string Continent { get; set; }

            public string Region { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// Both counts are unsigned, so they can't hold a negative value.
            /// </summary>
            public uint AvailableIps { get; set; }

            public uint TotalIps { get; set; }
        }
    }

    /// <summary>
    /// One entry per API domain, each bound from a property of the same name; a domain left out of
    /// the section stays null.
    /// </summary>
    internal class TokenLibraryMocksSettings
    {
        public MockApiDomain BtsApiDomain { get; set; }
        public MockApiDomain JwksApiDomain { get; set; }
        public MockApiDomain PcrsApiDomain { get; set; }
        public MockApiDomain CatApiDomain { get; set; }
        public MockApiDomain SrsApiDomain { get; set; }
        public MockApiDomain DbsApiDomain { get; set; }
        public MockApiDomain DtsApiDomain { get; set; }
        public MockApiDomain SmsApiDomain { get; set; }
        public MockApiDomain IdpApiDomain { get; set; }
        public MockApiDomain EssApiDomain { get; set; }
        public MockApiDomain OtpEsimApiDomain { get; set; }
        public MockApiDomain OtpEsimPurchaseDomain { get; set; }
        public MockApiDomain OpenidApiDomain { get; set; }
        public MockApiDomain SgApiDomain { get; set; }
        public MockApiDomain InstanceDiscoveryApiDomain { get; set; }
        public MockApiDomain MetricsApiDomain { get; set; }
        public MockApiDomain ApsApiDomain { get; set; }
        public MockApiDomain SupportApiDomain { get; set; }
    }

    /// <summary>
    /// A mock server's base URL and, per request path, the name of the canned reply it should give.
    /// </summary>
    internal class MockApiDomain
    {
        public string Url { get; set; }

        /// <summary>
        /// Keyed by request path; null when the section has no Responses entry.
        /// </summary>
        public Dictionary<string, string> Responses { get; set; }
    }
}
