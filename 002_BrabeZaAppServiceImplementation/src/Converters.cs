/*
 * Extension methods translate values between three layers: the shared-library (Xc) models, the VPN
 * and system service gRPC messages, and the app-facing gRPC messages. Most enum mappings are
 * switch expressions that throw ArgumentOutOfRangeException on a value they do not list, so a new
 * enum member on either side needs a case here. The split tunnel and network type mappings instead
 * fall back to a default, and the place conversion returns null for an unlisted type. Tree
 * conversions build nested messages bottom up: a VPN root converts its continents, each continent
 * converts its countries, and each country converts its locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using BrabeZa.AppService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Xc;
using VpnProtocol = BrabeZa.VpnService.Grpc.VpnProtocol;
using Continent = BrabeZa.AppService.Grpc.Continent;
using VpnRoot = BrabeZa.AppService.Grpc.VpnRoot;
using Location = BrabeZa.AppService.Grpc.Location;
using Country = BrabeZa.AppService.Grpc.Country;

namespace BrabeZa.AppService.Implementation
{
    public static class Converters
    {
        /// <summary>
        /// Maps the app's Lightway cipher choice onto the VPN service enum, e.g. ChaCha20Poly1305
        /// becomes Chacha20Poly1305; any value outside the three listed throws.
        /// </summary>
        public static VpnService.Grpc.VpnLightwayCipher ToVpnGrpcObject(this LightwayCipherParameter cipher)
            => cipher switch
            {
                LightwayCipherParameter.Auto => VpnService.Grpc.VpnLightwayCipher.Auto,
                LightwayCipherParameter.Aes256Gcm => VpnService.Grpc.VpnLightwayCipher.Aes256Gcm,
                LightwayCipherParameter.ChaCha20Poly1305 => VpnService.Grpc.VpnLightwayCipher.Chacha20Poly1305,
                _ => throw new ArgumentOutOfRangeException(nameof(cipher), cipher, "Invalid cipher")
            };

        /// <summary>
        /// Passes the system service's connectivity state to the app by matching name for all five
        /// states, including Captive and Backoff; an unlisted value throws rather than being
        /// reported as Unknown.
        /// </summary>
        public static AppInternetConnectivityState ToAppGrpcObject(this SystemService.Grpc.InternetConnectivityState state)
            => state switch
            {
                SystemService.Grpc.InternetConnectivityState.Online => AppInternetConnectivityState.Online,
                SystemService.Grpc.InternetConnectivityState.Offline => AppInternetConnectivityState.Offline,
                SystemService.Grpc.InternetConnectivityState.Captive => AppInternetConnectivityState.Captive,
                SystemService.Grpc.InternetConnectivityState.Backoff => AppInternetConnectivityState.Backoff,
                SystemService.Grpc.InternetConnectivityState.Unknown => AppInternetConnectivityState.Unknown,
                _ => throw new ArgumentOutOfRangeException(nameof(state), state, "Invalid state")
            };

        /// <summary>
        /// Status and reason go through the private mappings at the end of the class, because the
        /// app's enums differ from the VPN service's, e.g. Disconnected becomes NotConnected; the
        /// adapter is assigned across without conversion.
        /// </summary>
        public static ConnectionState ToAppGrpcObject(this VpnService.Grpc.ConnectionState connectionState)
        {
            var status = ToAppGrpcObject(connectionState.Status);
            var reason = ToAppGrpcObject(connectionState.Reason);
            return new ConnectionState { Status = status, Reason = reason, Adapter = connectionState.Adapter };
        }

        /// <summary>
        /// Each continent is converted with its countries and their locations, and the recommended
        /// countries are converted again on their own, so a country in both lists becomes two
        /// independent messages.
        /// </summary>
        public static VpnRoot ToGrpcObject(this IVpnRoot sharedLibVpnRoot)
        {
            var root = new VpnRoot();
            foreach (var continent in sharedLibVpnRoot.Continents)
            {
                root.Continents.Add(continent.ToGrpcObject());
            }
            foreach (var country in sharedLibVpnRoot.RecommendedCountries)
            {
                root.RecommendedCountries.Add(country.ToGrpcObject());
            }
            return root;
        }

        /// <summary>
        /// Copies four fields into a new location message; only Id needs a cast, to fit the
        /// message's uint field.
        /// </summary>
        public static Location ToGrpcObject(this ILocation sharedLibLocation)
        {
            var locationGrpc = new Location()
            {
                IconPath = sharedLibLocation.IconPath, 
                Id = (uint)sharedLibLocation.Id, 
                Name = sharedLibLocation.Name, 
                PlaceId = sharedLibLocation.PlaceId
            };
            return locationGrpc;
        }

        /// <summary>
        /// Unlike the location Id, the country Id is assigned without a cast; each location is
        /// converted through the location overload and appended in the library's order.
        /// </summary>
        public static Country ToGrpcObject(this ICountry sharedLibCountry)
        {
            var countryGrpc = new Country()
            {
                Code = sharedLibCountry.Code, 
                IconPath = sharedLibCountry.IconPath, 
                Id = sharedLibCountry.Id,
                Name = sharedLibCountry.Name, 
                PlaceId = sharedLibCountry.PlaceId
            };
            foreach (var location in sharedLibCountry.Locations)
            {
                countryGrpc.Locations.Add(location.ToGrpcObject());
            }
            return countryGrpc;
        }

        /// <summary>
        /// A continent carries only Id and Name plus its countries, each converted through the
        /// country overload in list order.
        /// </summary>
        public static Continent ToGrpcObject(this IContinent sharedLibContinent)
        {
            var continent = new Continent() {Id = sharedLibContinent.Id, Name = sharedLibContinent.Name};
            // Despite its name, the loop variable holds a country, so each call here builds a full
            // country message with its locations.
            foreach (var location in sharedLibContinent.Countries)
            {
                continent.Countries.Add(location.ToGrpcObject());
            }
            return continent;
        }

        /// <summary>
        /// Builds the VPN service's endpoint message: Port is cast to uint, protocol and
        /// credentials use their own converters, and the five optional strings start empty, since
        /// protobuf string fields do not accept null.
        /// </summary>
        public static VpnService.Grpc.VpnEndpoint ToGrpcObject(this IVpnEndpoint sharedLibEndpoint)
        {
            var endpoint = new VpnService.Grpc.VpnEndpoint
            {
                Ip = sharedLibEndpoint.IP,
                Port = (uint)sharedLibEndpoint.Port,
                Protocol = sharedLibEndpoint.Protocol.ToGrpcObject(),
                ServerDn = string.Empty,
                Credentials = sharedLibEndpoint.Credentials.ToGrpcObject(),
                LocationName = sharedLibEndpoint.LocationName,
                FmInput = string.Empty,
                FmServer = string.Empty,
                ObfsMethodName = string.Empty,
                OpenvpnConfig = string.Empty
            };
            // GetOption can return null when the option is absent; the fallback to an empty string
            // gives Split a string to work on and leaves ServerDn empty.
            var dnValue = sharedLibEndpoint.GetOption("verify_x509_name") ?? string.Empty;
            // verify_x509_name has format such as "serverDn ...anything", so we only need the first part.
            var dn = dnValue.Split(' ');
            // For "abc def ghi" the split yields three parts and ServerDn becomes "abc"; an empty
            // option yields one empty part, so ServerDn stays empty.
            if (dn.Length > 0)
            {
                endpoint.ServerDn = dn[0];
            }
            if (sharedLibEndpoint.ObfsMethodName != null) {
                endpoint.ObfsMethodName = sharedLibEndpoint.ObfsMethodName;
                endpoint.FmInput = sharedLibEndpoint.GetOption("fm_input") ?? string.Empty;
                endpoint.FmServer = sharedLibEndpoint.GetOption("fm_server") ?? string.Empty;
            }
            // A null Config leaves OpenvpnConfig as the empty string set above.
            if (sharedLibEndpoint.Config != null)
            {
                endpoint.OpenvpnConfig = sharedLibEndpoint.Config;
            }
            return endpoint;
        }
        
        /// <summary>
        /// None maps to the VPN service's Auto. Any other value, including Xc.VpnProtocol.Automatic and
        /// the plain (auto) Lightway, throws.
        /// </summary>
        public static VpnProtocol ToGrpcObject(this Xc.VpnProtocol sharedLibVpnProtocol)
            => sharedLibVpnProtocol switch
            {
                Xc.VpnProtocol.None => VpnProtocol.Auto,
                Xc.VpnProtocol.Lightwayudp => VpnProtocol.LightwayUdp,
                Xc.VpnProtocol.HeliumTcp => VpnProtocol.LightwayTcp,
                Xc.VpnProtocol.OpenVpnUdp => VpnProtocol.UdpOpenVpn,
                Xc.VpnProtocol.OpenVpnTcp => VpnProtocol.TcpOpenVpn,
                Xc.VpnProtocol.WireGuard => VpnProtocol.WireGuard,
                _ => throw new ArgumentOutOfRangeException(nameof(sharedLibVpnProtocol), sharedLibVpnProtocol, null)
            };

        /// <summary>
        /// Not the inverse of the mapping above: Auto maps to Xc Automatic here, while in the other
        /// direction Xc None maps to gRPC Auto.
        /// </summary>
        public static Xc.VpnProtocol ToXcObject(this Protocol grpcProtocol)
            => grpcProtocol switch
            {
                Protocol.Auto => Xc.VpnProtocol.Automatic,
                Protocol.Lightway => Xc.VpnProtocol.Lightway,
                Protocol.LightwayUdp => Xc.VpnProtocol.Lightwayudp,
                Protocol.LightwayTcp => Xc.VpnProtocol.HeliumTcp,
                Protocol.UdpOpenVpn => Xc.VpnProtocol.OpenVpnUdp,
                Protocol.TcpOpenVpn => Xc.VpnProtocol.OpenVpnTcp,
                Protocol.Wireguard => Xc.VpnProtocol.WireGuard,
                _ => throw new ArgumentOutOfRangeException(nameof(grpcProtocol), grpcProtocol, null),
            };

        /// <summary>
        /// The selected protocols as one set of shared-library protocol flags.
        /// </summary>
        public static Xc.VpnProtocol ToXcObject(this IEnumerable<Protocol> grpcProtocols)
            => grpcProtocols.Aggregate(Xc.VpnProtocol.None, (flags, protocol) => flags | protocol.ToXcObject());

        /// <summary>
        /// Traffic kept out of the tunnel (internet only) or only sent through it (VPN only); any other mode is
        /// reported as split tunnelling disabled.
        /// </summary>
        public static Xc.Soldavel.SplitTunnelingMode ToXcObject(this SplitTunnelMode splitTunnelMode)
            => splitTunnelMode switch
            {
                SplitTunnelMode.InternetOnly => Xc.Soldavel.SplitTunnelingMode.InternetOnly,
                SplitTunnelMode.VpnOnly => Xc.Soldavel.SplitTunnelingMode.VpnOnly,
                _ => Xc.Soldavel.SplitTunnelingMode.Disabled
            };

        /// <summary>
        /// Only Wireless80211 counts as Wifi and only the five Ethernet variants count as Ethernet;
        /// every other interface type, such as Ppp, Tunnel or Loopback, becomes Unknown instead of
        /// throwing.
        /// </summary>
        public static NetworkType ToXcObject(this NetworkInterfaceType networkInterfaceType)
        {
            switch (networkInterfaceType)
            {
                case NetworkInterfaceType.Wireless80211:
                    return NetworkType.Wifi;
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.Ethernet3Megabit:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.FastEthernetFx:
                case NetworkInterfaceType.GigabitEthernet:
                    return NetworkType.Ethernet;
                default:
                    return NetworkType.Unknown;
            }
        }
        
        /// <summary>
        /// Maps every reason one to one.
        /// </summary>
        public static ActivationStateReply.Types.Reason ToGrpcObject(this Reason reason)
        {
            // Only three reasons are mapped explicitly; every other value falls through to the
            // name lookup in the default branch.
            switch (reason)
            {
                case Reason.Success:
                    return ActivationStateReply.Types.Reason.Success;
                case Reason.Unknown:
                    return ActivationStateReply.Types.Reason.Unknown;
                // The names differ on the two sides (ForceSignOut vs ForcedSignOut), so the name
                // lookup below could not map this value.
                case Reason.ForceSignOut:
                    return ActivationStateReply.Types.Reason.ForcedSignOut;
                // Enum.TryParse is called without ignoreCase, so the names must match exactly,
                // including case; if no member matches, the method throws.
                default:
                    // The other reasons carry the same name on both sides (AuthenticationFailed,
                    // NetworkError, FreeTrial*, ...).
                    return System.Enum.TryParse<ActivationStateReply.Types.Reason>(reason.ToString(), out var grpcReason)
                        ? grpcReason
                        : throw new ArgumentOutOfRangeException(nameof(reason), reason, "Unknown Reason Value");
            }
        }

        /// <summary>
        /// Uninitialized becomes the gRPC Unknown and Expired becomes SubscriptionExpired, while
        /// the other five states keep their names; any unlisted state throws.
        /// </summary>
        public static ActivationStateReply.Types.ActivationState ToGrpcObject(this ActivationState activationState)
        {
            switch (activationState)
            {
                case ActivationState.Uninitialized:
                    return ActivationStateReply.Types.ActivationState.Unknown;
                case ActivationState.Activating:
                    return ActivationStateReply.Types.ActivationState.Activating;
                case ActivationState.NotActivated:
                    return ActivationStateReply.Types.ActivationState.NotActivated;
                case ActivationState.Expired:
                    return ActivationStateReply.Types.ActivationState.SubscriptionExpired;
                case ActivationState.Revoked:
                    return ActivationStateReply.Types.ActivationState.Revoked;
                case ActivationState.Fraudster:
                    return ActivationStateReply.Types.ActivationState.Fraudster;
                case ActivationState.Activated:
                    return ActivationStateReply.Types.ActivationState.Activated;
                default:
                    throw new ArgumentOutOfRangeException(nameof(activationState), activationState, "Unknown Activation State Value");
            }
        }

        /// <summary>
        /// Username and password are passed straight through, with no empty-string fallback like
        /// the one the subscription strings get.
        /// </summary>
        public static VpnService.Grpc.VpnCredentials ToGrpcObject(this IVpnEndpointCredentials sharedLibCredentials)
        {
            var credentialsGrpc = new VpnService.Grpc.VpnCredentials()
        {
            Password = sharedLibCredentials.Password, 
            Username = sharedLibCredentials.Username
        };
            return credentialsGrpc;
        }

        /// <summary>
        /// A place is either a country or a location, and the country pattern is tested first, so
        /// an object implementing both interfaces becomes a country. Any other place, including
        /// null, returns null instead of a message.
        /// </summary>
        public static Grpc.Place ToGrpcObject(this IPlace place) 
            => place switch
            {
                ICountry country => new Grpc.Place { Country = country.ToGrpcObject()},
                ILocation location => new Grpc.Place { Location = location.ToGrpcObject() },
                _ => null
            };

        /// <summary>
        /// Nullable strings fall back to empty because protobuf string fields do not accept null;
        /// booleans, BillingCycle and Id are assigned directly, and the two enums are mapped by
        /// switch.
        /// </summary>
        public static Grpc.Subscription ToGrpcObject(this ISubscription subscription)
        {
            var grpcSubscription = new Grpc.Subscription
            {
                IsLastAutoBillFailure = subscription.IsLastAutoBillFailure,
                IsUsingInAppPurchase = subscription.IsUsingInAppPurchase,
                OriginalInAppPurchaseTransactionId =
                    subscription.OriginalInAppPurchaseTransactionId ?? string.Empty,
                LastInAppPurchaseTransactionId = subscription.LastInAppPurchaseTransactionId ?? string.Empty,
            };

            // Maps the three free trial states by name; an unlisted value throws, naming
            // FreeTrialStatus as the parameter.
            grpcSubscription.FreeTrialStatus = subscription.FreeTrialStatus switch
            {
                FreeTrialStatus.None => Grpc.Subscription.Types.FreeTrialStatus.None,
                FreeTrialStatus.SingleDevice => Grpc.Subscription.Types.FreeTrialStatus.SingleDevice,
                FreeTrialStatus.MultiDevice => Grpc.Subscription.Types.FreeTrialStatus.MultiDevice,
                _ => throw new ArgumentOutOfRangeException("FreeTrialStatus"),
            };

            grpcSubscription.WebsiteUrl = subscription.WebsiteUrl ?? string.Empty;
            grpcSubscription.ReferralUrl = subscription.ReferralUrl ?? string.Empty;
            grpcSubscription.ReferralDashboardUrl = subscription.ReferralDashboardUrl ?? string.Empty;
            grpcSubscription.IsAutoBill = subscription.IsAutoBill;
            grpcSubscription.IsRenewable = subscription.IsRenewable;
            grpcSubscription.IsSatisfied = subscription.IsSatisfied;
            // Timestamp.FromDateTime throws for a DateTime whose Kind is not Utc; ToUniversalTime
            // produces a Utc value and treats an Unspecified kind as local time.
            grpcSubscription.Expiry = Timestamp.FromDateTime(subscription.Expiry.ToUniversalTime());
            grpcSubscription.BillingCycle = subscription.BillingCycle;
            grpcSubscription.IsBusiness = subscription.IsBusiness;
            grpcSubscription.Id = subscription.Id;
            grpcSubscription.IsPasswordSet = subscription.IsPasswordSet;

            // Maps all nine payment methods by name, including the App Store sandbox variant; an
            // unlisted value throws, naming CurrentPaymentMethod as the parameter.
            grpcSubscription.CurrentPaymentMethod = subscription.CurrentPaymentMethod switch
            {
                PaymentMethod.Unknown => Grpc.Subscription.Types.PaymentMethod.Unknown,
                PaymentMethod.CreditCard => Grpc.Subscription.Types.PaymentMethod.CreditCard,
                PaymentMethod.Paypal => Grpc.Subscription.Types.PaymentMethod.Paypal,
                PaymentMethod.Bitpay => Grpc.Subscription.Types.PaymentMethod.Bitpay,
                PaymentMethod.Android => Grpc.Subscription.Types.PaymentMethod.Android,
                PaymentMethod.AppStoreNonRenewable => Grpc.Subscription.Types.PaymentMethod.AppStoreNonRenewable,
                PaymentMethod.AppStoreAutoRenewable => Grpc.Subscription.Types.PaymentMethod.AppStoreAutoRenewable,
                PaymentMethod.AppStoreAutoRenewableSandbox => Grpc.Subscription.Types.PaymentMethod.AppStoreAutoRenewableSandbox,
                PaymentMethod.Paymentwall => Grpc.Subscription.Types.PaymentMethod.Paymentwall,
                _ => throw new ArgumentOutOfRangeException("CurrentPaymentMethod"),
            };

            return grpcSubscription;
        }

        /// <summary>
        /// Disconnected is reported to the app as NotConnected: for the app both mean the tunnel is
        /// down.
        /// </summary>
        private static ConnectionState.Types.Status ToAppGrpcObject(this global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status status)
            => status switch
            {
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Connected => ConnectionState.Types.Status.Connected,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Connecting => ConnectionState.Types.Status.Connecting,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.NotConnected => ConnectionState.Types.Status.NotConnected,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Disconnecting => ConnectionState.Types.Status.Disconnecting,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Disconnected => ConnectionState.Types.Status.NotConnected,
                _ => throw new ArgumentOutOfRangeException(nameof(status), status, "Invalid state")
            };

        /// <summary>
        /// ServerGoodbye is reported to the app as Interrupted, while the other three reasons keep
        /// their names; any other value throws.
        /// </summary>
        private static ConnectionState.Types.Reason ToAppGrpcObject(this global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason reason)
            => reason switch
            {
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason.Success => ConnectionState.Types.Reason.Success,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason.Error => ConnectionState.Types.Reason.Error,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason.ServerGoodbye => ConnectionState.Types.Reason.Interrupted,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason.Unknown => ConnectionState.Types.Reason.Unknown,
                _ => throw new ArgumentOutOfRangeException(nameof(reason), reason, "Invalid reason")
            };
    }
}
