using System;
using System.Net.NetworkInformation;
using BrabeZa.AppService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Xc;
using VpnProtocol = BrabeZa.VpnService.Grpc.VpnProtocol;

namespace BrabeZa.AppService.Implementation
{
    /// <summary>
    /// Extension methods that map shared-library and gRPC types between the app, VPN and system
    /// service formats. Every enum mapping throws ArgumentOutOfRangeException on a value it does
    /// not list, so adding a member to a source enum needs a matching case here.
    /// </summary>
    public static class Converters
    {
        /// <summary>
        /// Only the three listed ciphers are accepted; any other value throws rather than falling
        /// back to Auto.
        /// </summary>
        public static VpnService.Grpc.VpnLightwayCipher ToVpnGrpcObject(this LightwayCipherParameter cipher)
            => cipher switch
            {
                LightwayCipherParameter.Auto => VpnService.Grpc.VpnLightwayCipher.Auto,
                LightwayCipherParameter.Aes_256_Gcm => VpnService.Grpc.VpnLightwayCipher.Aes256Gcm,
                LightwayCipherParameter.Chacha20_Poly1305 => VpnService.Grpc.VpnLightwayCipher.Chacha20Poly1305,
                _ => throw new ArgumentOutOfRangeException(nameof(cipher), cipher, "Invalid cipher")
            };

        /// <summary>
        /// Maps one to one; a new connectivity state on the system service side throws until a case
        /// is added.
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
        /// Status and reason are converted separately, so an unmapped value in either one makes the
        /// whole conversion throw.
        /// </summary>
        public static ConnectionState ToAppGrpcObject(this VpnService.Grpc.ConnectionState connectionState)
        {
            var status = ToAppGrpcObject(connectionState.Status);
            var reason = ToAppGrpcObject(connectionState.Reason);
            return new ConnectionState { Status = status, Reason = reason};
        }

        /// <summary>
        /// Copies continents first, then recommended countries, keeping the source order of each
        /// list. Recommended countries are converted in full again, so a country can appear both
        /// under its continent and in this list.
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

        public static Location ToGrpcObject(this ILocation sharedLibLocation)
        {
            var locationGrpc = new Location()
            {
                IconPath = sharedLibLocation.IconPath, 
                Id = sharedLibLocation.Id, 
                Name = sharedLibLocation.Name, 
                PlaceId = sharedLibLocation.PlaceId
            };
            return locationGrpc;
        }

        /// <summary>
        /// Each location of the country is converted into the country's own Locations list, so the
        /// result nests the whole location tree below the country.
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
        /// Country conversion already brings in each country's locations, so a continent carries
        /// its full place tree.
        /// </summary>
        public static Continent ToGrpcObject(this IContinent sharedLibContinent)
        {
            var continent = new Continent() {Id = sharedLibContinent.Id, Name = sharedLibContinent.Name};
            foreach (var location in sharedLibContinent.Countries)
            {
                continent.Countries.Add(location.ToGrpcObject());
            }
            return continent;
        }

        /// <summary>
        /// Builds the VPN service endpoint. Every optional string field starts as empty because
        /// protobuf string fields reject null. They are filled in below only when the source has a
        /// value.
        /// </summary>
        public static VpnService.Grpc.VpnEndpoint ToGrpcObject(this IVpnEndpoint sharedLibEndpoint)
        {
            // The cast to uint assumes a non-negative port; a negative value would wrap to a large
            // number.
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
            // A missing option becomes an empty string, so Split below always returns at least one
            // element. With an empty input that element is empty and ServerDn stays empty. For
            // example "vpn.example cn" gives ServerDn "vpn.example".
            var dnValue = sharedLibEndpoint.GetOption("verify_x509_name") ?? string.Empty;
            // verify_x509_name has format such as "serverDn ...anything", so we only need the first part.
            var dn = dnValue.Split(' ');
            if (dn.Length > 0)
            {
                endpoint.ServerDn = dn[0];
            }
            if (sharedLibEndpoint.ObfsMethodName != null) {
                endpoint.ObfsMethodName = sharedLibEndpoint.ObfsMethodName;
                endpoint.FmInput = sharedLibEndpoint.GetOption("fm_input") ?? string.Empty;
                endpoint.FmServer = sharedLibEndpoint.GetOption("fm_server") ?? string.Empty;
            }
            if (sharedLibEndpoint.Config != null)
            {
                endpoint.OpenvpnConfig = sharedLibEndpoint.Config;
            }
            return endpoint;
        }
        
        /// <summary>
        /// None maps to the VPN service's Auto, and Lightway_Auto maps to plain Lightway. Any other
        /// value, including Xc.VpnProtocol.Auto, throws.
        /// </summary>
        public static VpnProtocol ToGrpcObject(this Xc.VpnProtocol sharedLibVpnProtocol)
            => sharedLibVpnProtocol switch
            {
                Xc.VpnProtocol.None => VpnProtocol.Auto,
                Xc.VpnProtocol.Lightway_Auto => VpnProtocol.Lightway,
                Xc.VpnProtocol.LightwayUdp => VpnProtocol.LightwayUdp,
                Xc.VpnProtocol.UDP => VpnProtocol.UdpOpenVpn,
                Xc.VpnProtocol.TCP => VpnProtocol.TcpOpenVpn,
                _ => throw new ArgumentOutOfRangeException(nameof(sharedLibVpnProtocol), sharedLibVpnProtocol, null)
            };

        /// <summary>
        /// Not the inverse of the mapping above: Auto maps to Xc Auto here, while in the other
        /// direction Xc None maps to gRPC Auto.
        /// </summary>
        public static Xc.VpnProtocol ToXcObject(this Protocol grpcProtocol)
            => grpcProtocol switch
            {
                Protocol.Auto => Xc.VpnProtocol.Auto,
                Protocol.Lightway => Xc.VpnProtocol.Lightway_Auto,
                Protocol.LightwayUdp => Xc.VpnProtocol.LightwayUdp,
                Protocol.UdpOpenVpn => Xc.VpnProtocol.UDP,
                Protocol.TcpOpenVpn => Xc.VpnProtocol.TCP,
                _ => throw new ArgumentOutOfRangeException(nameof(grpcProtocol), grpcProtocol, null),
            };

        /// <summary>
        /// Only Wi-Fi and the listed Ethernet variants are recognised; every other interface type
        /// becomes Unknown instead of throwing.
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
                    return NetworkType.Wired;
                default:
                    return NetworkType.Unknown;
            }
        }
        
        /// <summary>
        /// Maps every reason one to one. The Conn_* reasons go to the Codec_* members of the reply
        /// enum.
        /// </summary>
        public static ActivationStateReply.Types.Reason ToGrpcObject(this Reason reason)
        {
            switch (reason)
            {
                case Reason.logged_in_from_another_location:
                    return ActivationStateReply.Types.Reason.LoggedInFromAnotherLocation;
                case Reason.Conn_EN_EXPIRED_SUBSCRIPTION:
                    return ActivationStateReply.Types.Reason.Codec_ExpiredSubscription;
                case Reason.Conn_SN_INVALID_ACCOUNTINFO_SUBSTATUS_EXPIRED:
                    return ActivationStateReply.Types.Reason.Codec_InvalidAccountinfoSubstatusExpired;
                case Reason.Conn_SN_INVALID_ACCOUNTINFO_SUBSTATUS_RENEW_UNPAID:
                    return ActivationStateReply.Types.Reason.Codec_InvalidAccountinfoSubstatusRenewUnpaid;
                case Reason.Conn_SN_CLIENT_OUTDATED:
                    return ActivationStateReply.Types.Reason.Codec_ClientOutdated;
                case Reason.Conn_SN_INVALID_SUBSCRIBER_AUTH:
                    return ActivationStateReply.Types.Reason.Codec_InvalidSubscriberAuth;
                case Reason.Ok:
                    return ActivationStateReply.Types.Reason.Ok;
                case Reason.Unknown:
                    return ActivationStateReply.Types.Reason.Unknown;
                case Reason.Auth:
                    return ActivationStateReply.Types.Reason.Auth;
                case Reason.Bandwidth:
                    return ActivationStateReply.Types.Reason.Bandwidth;
                case Reason.Tcp:
                    return ActivationStateReply.Types.Reason.Tcp;
                case Reason.Udp:
                    return ActivationStateReply.Types.Reason.Udp;
                case Reason.PrematureRestart:
                    return ActivationStateReply.Types.Reason.PrematureRestart;
                case Reason.DnsFailure:
                    return ActivationStateReply.Types.Reason.DnsFailure;
                case Reason.Server:
                    return ActivationStateReply.Types.Reason.Server;
                case Reason.ClientBad:
                    return ActivationStateReply.Types.Reason.ClientBad;
                case Reason.Client:
                    return ActivationStateReply.Types.Reason.Client;
                case Reason.Inactivity:
                    return ActivationStateReply.Types.Reason.Inactivity;
                case Reason.TransportError:
                    return ActivationStateReply.Types.Reason.TransportError;
                case Reason.RelayGone:
                    return ActivationStateReply.Types.Reason.RelayGone;
                case Reason.Compress:
                    return ActivationStateReply.Types.Reason.Compress;
                case Reason.Replay:
                    return ActivationStateReply.Types.Reason.Replay;
                case Reason.Proto:
                    return ActivationStateReply.Types.Reason.Proto;
                case Reason.Internal:
                    return ActivationStateReply.Types.Reason.Internal;
                case Reason.NetworkUnreachable:
                    return ActivationStateReply.Types.Reason.NetworkUnreachable;
                case Reason.FirewallError:
                    return ActivationStateReply.Types.Reason.FirewallError;
                case Reason.IPResolveError:
                    return ActivationStateReply.Types.Reason.IpResolveError;
                case Reason.IPSocketError:
                    return ActivationStateReply.Types.Reason.IpSocketError;
                case Reason.IPRouteSetupFailed:
                    return ActivationStateReply.Types.Reason.IpRouteSetupFailed;
                case Reason.BrabeZaDNSError:
                    return ActivationStateReply.Types.Reason.BrabeZaDnsError;
                case Reason.TLSError:
                    return ActivationStateReply.Types.Reason.TlsError;
                case Reason.NetlockNotAuthorized:
                    return ActivationStateReply.Types.Reason.NetlockNotAuthorized;
                case Reason.ProxyAuthenticationFailed:
                    return ActivationStateReply.Types.Reason.ProxyAuthenticationFailed;
                case Reason.EDDNSDisabled:
                    return ActivationStateReply.Types.Reason.EddnsDisabled;
                case Reason.EDDNSLookupFailed:
                    return ActivationStateReply.Types.Reason.EddnsLookupFailed;
                case Reason.Path_Invalid:
                    return ActivationStateReply.Types.Reason.PathInvalid;
                case Reason.EndpointChange_Busy:
                    return ActivationStateReply.Types.Reason.EndpointChangeBusy;
                case Reason.EndpointChange_ProtocolNotFound:
                    return ActivationStateReply.Types.Reason.EndpointChangeProtocolNotFound;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reason), reason, "Unknown Reason Value");
            }
        }

        /// <summary>
        /// Any state outside the seven listed ones throws.
        /// </summary>
        public static ActivationStateReply.Types.ActivationState ToGrpcObject(this ActivationState activationState)
        {
            switch (activationState)
            {
                case ActivationState.inactive:
                    return ActivationStateReply.Types.ActivationState.Inactive;
                case ActivationState.activating:
                    return ActivationStateReply.Types.ActivationState.Activating;
                case ActivationState.active:
                    return ActivationStateReply.Types.ActivationState.Active;
                case ActivationState.deactivating:
                    return ActivationStateReply.Types.ActivationState.Deactivating;
                case ActivationState.pausing:
                    return ActivationStateReply.Types.ActivationState.Pausing;
                case ActivationState.paused:
                    return ActivationStateReply.Types.ActivationState.Paused;
                case ActivationState.unpausing:
                    return ActivationStateReply.Types.ActivationState.Unpausing;
                default:
                    throw new ArgumentOutOfRangeException(nameof(activationState), activationState, "Unknown Activation State Value");
            }
        }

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
        /// The country case is checked first, so an object that implements both ICountry and
        /// ILocation becomes a Country. Any other place returns null, which the caller has to
        /// handle.
        /// </summary>
        public static Grpc.Place ToGrpcObject(this IPlace place) 
            => place switch
            {
                ICountry country => new Grpc.Place { Country = country.ToGrpcObject()},
                ILocation location => new Grpc.Place { Location = location.ToGrpcObject() },
                _ => null
            };

        /// <summary>
        /// Null strings become empty strings, since protobuf string fields do not accept null.
        /// Unmapped free-trial or payment values throw.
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

            grpcSubscription.FreeTrialStatus = subscription.FreeTrialStatus switch
            {
                FreeTrialStatus.None => Grpc.Subscription.Types.FreeTrialStatus.None,
                FreeTrialStatus.Used => Grpc.Subscription.Types.FreeTrialStatus.Used,
                FreeTrialStatus.Allowed => Grpc.Subscription.Types.FreeTrialStatus.Allowed,
                _ => throw new ArgumentOutOfRangeException("FreeTrialStatus"),
            };

            grpcSubscription.WebsiteUrl = subscription.WebsiteUrl ?? string.Empty;
            grpcSubscription.ReferralUrl = subscription.ReferralUrl ?? string.Empty;
            grpcSubscription.ReferralDashboardUrl = subscription.ReferralDashboardUrl ?? string.Empty;
            grpcSubscription.IsAutoBill = subscription.IsAutoBill;
            grpcSubscription.IsRenewable = subscription.IsRenewable;
            grpcSubscription.IsSatisfied = subscription.IsSatisfied;
            // The expiry is converted to UTC first because Timestamp.FromDateTime rejects a
            // DateTime whose Kind is not UTC.
            grpcSubscription.Expiry = Timestamp.FromDateTime(subscription.Expiry.ToUniversalTime());
            grpcSubscription.BillingCycle = subscription.BillingCycle;
            grpcSubscription.IsBusiness = subscription.IsBusiness;
            grpcSubscription.Id = subscription.Id;
            grpcSubscription.IsPasswordSet = subscription.IsPasswordSet;

            grpcSubscription.CurrentPaymentMethod = subscription.CurrentPaymentMethod switch
            {
                PaymentMethod.CreditCard => Grpc.Subscription.Types.PaymentMethod.CreditCard,
                PaymentMethod.Alipay => Grpc.Subscription.Types.PaymentMethod.Alipay,
                PaymentMethod.Other => Grpc.Subscription.Types.PaymentMethod.Other,
                PaymentMethod.PayPal => Grpc.Subscription.Types.PaymentMethod.PayPal,
                PaymentMethod.Bitcoin => Grpc.Subscription.Types.PaymentMethod.Bitcoin,
                PaymentMethod.BraintreePayPal => Grpc.Subscription.Types.PaymentMethod.BraintreePayPal,
                PaymentMethod.Gift => Grpc.Subscription.Types.PaymentMethod.Gift,
                PaymentMethod.Apple => Grpc.Subscription.Types.PaymentMethod.Apple,
                PaymentMethod.Google => Grpc.Subscription.Types.PaymentMethod.Google,
                _ => throw new ArgumentOutOfRangeException("CurrentPaymentMethod"),
            };

            return grpcSubscription;
        }

        /// <summary>
        /// Disabling is reported to the app as Disabled, so the app never sees a separate disabling
        /// status.
        /// </summary>
        private static ConnectionState.Types.Status ToAppGrpcObject(this global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status status)
            => status switch
            {
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Connected => ConnectionState.Types.Status.Connected,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Connecting => ConnectionState.Types.Status.Connecting,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Disabled => ConnectionState.Types.Status.Disabled,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Disabling => ConnectionState.Types.Status.Disabled,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status.Trying => ConnectionState.Types.Status.Trying,
                _ => throw new ArgumentOutOfRangeException(nameof(status), status, "Invalid state")
            };

        private static ConnectionState.Types.Reason ToAppGrpcObject(this global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason reason)
            => reason switch
            {
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason.Daemon => ConnectionState.Types.Reason.Daemon,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason.User => ConnectionState.Types.Reason.User,
                global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason.Unknown => ConnectionState.Types.Reason.Unknown,
                _ => throw new ArgumentOutOfRangeException(nameof(reason), reason, "Invalid reason")
            };
    }
}
