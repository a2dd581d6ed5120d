/*
 * Serves the gRPC calls of the system service. Filter calls run through CallFilterMethod or
 * CallFilterActionMethod against the filter or PKF manager, and each result is returned at once as
 * a completed Task. The VPN DNS exception is the shared state here. AllowXvDns writes up to two
 * filter handles and an error code into the DNS filter provider, and BlockXvDns removes those
 * handles, both under one lock. The remaining calls record a flag or the latest connection state,
 * fetch the stored data key, start an update or read the interfering filter logs.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.Common.Networking;
using BrabeZa.SystemService.Grpc;
using BrabeZa.SystemService.Implementation.Credential;
using BrabeZa.SystemService.Implementation.Services;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging;

namespace BrabeZa.SystemService.Implementation
{
    /// <summary>
    /// The RPCs of the newer contract: the network lock is built filter by filter (block all, then allow
    /// loopback, DHCP, tunnel, VPN DNS...), the VPN DNS handles are kept here instead of by the caller.
    /// </summary>
    public partial class SystemService
    {
        private readonly IPkfDriverManager _pkfDriverManager;
        private readonly IDnsFilterProvider _dnsFilterProvider;
        private readonly INetworkHelperService _networkHelperService;
        private readonly ILegacyCredential _legacyCredential;
        private readonly IAutoUpdateService _autoUpdateService;
        /// <summary>
        /// Held by AllowXvDns and BlockXvDns so that one call's handle writes and the other's reads
        /// and clearing never interleave.
        /// </summary>
        private readonly object _dnsFilterLock = new object();
        /// <summary>
        /// Both fields are volatile, so a value written by one RPC thread is visible to later reads
        /// on other threads. Only the latest value is kept.
        /// </summary>
        private volatile bool _soldavelEnabled;
        private volatile ConnectionStateRequest _connectionState;

        public override Task<NewFilterResult> BlockAll(Empty request, ServerCallContext context)
        {
            // Each filter RPC is synchronous: the filter manager call has finished before the Task
            // is handed back.
            return Task.FromResult(CallFilterMethod(() => _filterManager.BlockAll()));
        }

        public override Task<NewFilterResult> AllowLoopback(Empty request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() => _filterManager.AllowLoopback()));
        }

        public override Task<NewFilterResult> AllowOutboundDhcp(Empty request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() => _filterManager.AllowOutboundDhcp()));
        }

        public override Task<NewFilterResult> BlockAllDns(Empty request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() => _filterManager.BlockDns()));
        }

        public override Task<AllowXvDnsResponse> AllowXvDns(AllowXvDnsRequest request, ServerCallContext context)
        {
            lock (_dnsFilterLock)
            {
                // The DNS servers are those of the adapter the VPN runs on. The handles are kept so that
                // BlockXvDns can take the exception away again.
                var (server1, server2) = _networkHelperService.GetXvDnsServers(request.AdapterType.ToAdapterType());
                var result1 = CallFilterMethod(() => _filterManager.AllowDnsServer(server1));
                // With an empty second server only one filter is added and result2 stays null. The
                // stored second handle then becomes 0, and the error comes from the first result
                // alone.
                var result2 = string.IsNullOrEmpty(server2) ? null : CallFilterMethod(() => _filterManager.AllowDnsServer(server2));

                _dnsFilterProvider.DnsFilter1 = result1.FilterHandle;
                _dnsFilterProvider.DnsFilter2 = result2?.FilterHandle ?? 0;
                // The first error wins. For example, errors 0 and 5 report 5, while errors 3 and 5
                // report 3 whatever result2 holds.
                _dnsFilterProvider.ErrorCode = result1.ErrorCode != 0 ? result1.ErrorCode : result2?.ErrorCode ?? 0;
                _logger.LogInformation($"AllowXvDns: Allowing DNS traffic to {server1} and {server2}");

                return Task.FromResult(new AllowXvDnsResponse
                {
                    DnsFilter1 = _dnsFilterProvider.DnsFilter1,
                    DnsFilter2 = _dnsFilterProvider.DnsFilter2,
                    ErrorCode = _dnsFilterProvider.ErrorCode,
                });
            }
        }

        public override Task<FilterActionResult> BlockXvDns(Empty request, ServerCallContext context)
        {
            lock (_dnsFilterLock)
            {
                var error = 0;
                // A handle of 0 or below means no filter was added, so it is skipped. A failed
                // removal does not stop the attempt on the other handle.
                foreach (var handle in new[] { _dnsFilterProvider.DnsFilter1, _dnsFilterProvider.DnsFilter2 })
                {
                    if (handle <= 0)
                    {
                        continue;
                    }

                    var result = CallFilterActionMethod(() => _filterManager.RemoveFilter(handle));
                    if (result.ErrorCode != 0)
                    {
                        // Only the last nonzero error survives, so errors 2 then 7 report 7, and
                        // Success is true only when both removals report 0.
                        error = result.ErrorCode;
                    }
                }

                // Clear is called whatever the removals returned.
                _dnsFilterProvider.Clear();
                return Task.FromResult(new FilterActionResult { ErrorCode = error, Success = error == 0 });
            }
        }

        public override Task<FilterActionResult> PkfRemoveAllFilters(Empty request, ServerCallContext context)
        {
            // PKF removal goes through the action wrapper, so the reply carries success and an
            // error code rather than a filter handle.
            return Task.FromResult(CallFilterActionMethod(() => _pkfDriverManager.RemoveAllFilters()));
        }

        public override Task<SetSoldavelEnabledReply> SetSoldavelEnabled(SetSoldavelEnabledRequest request, ServerCallContext context)
        {
            // The flag only changes here, and the reply always reports success.
            _soldavelEnabled = request.Enabled;
            _logger.LogInformation($"Soldavel enabled : {request.Enabled}");
            return Task.FromResult(new SetSoldavelEnabledReply { Success = true });
        }

        public override Task<GetEncryptionKeyReply> GetEncryptionKey(GetEncryptionKeyRequest request, ServerCallContext context)
        {
            var reply = new GetEncryptionKeyReply();
            // Exceptions are logged and swallowed, so the RPC still completes, with the reply's
            // Key and Iv left at their protobuf defaults.
            try
            {
                var (key, iv) = _legacyCredential.GetKey();
                // ByteString.CopyFrom copies the arrays, so the reply holds its own bytes.
                reply.Key = ByteString.CopyFrom(key);
                reply.Iv = ByteString.CopyFrom(iv);
            }
            catch (Exception e)
            {
                // An empty key tells the caller to make its own.
                _logger.LogError(e, "Failed to get the encryption key");
            }

            return Task.FromResult(reply);
        }

        public override Task<SetConnectionStateResult> SetConnectionState(ConnectionStateRequest request, ServerCallContext context)
        {
            // The whole request replaces any earlier state, and the reply always reports success.
            _connectionState = request;
            _logger.LogInformation($"Connection state : {request}");
            return Task.FromResult(new SetConnectionStateResult { Success = true });
        }

        public override Task<Empty> PerformUpdate(PerformUpdateRequest request, ServerCallContext context)
        {
            _logger.LogInformation($"Update requested, foreground : {request.ForegroundUpdate}, base url : {request.AutoUpdateBaseUrl}");
            // The update runs within the call, so the empty reply is sent only after PerformUpdate
            // returns or throws.
            _autoUpdateService.PerformUpdate(request.ForegroundUpdate, request.AutoUpdateBaseUrl);
            return Task.FromResult(new Empty());
        }

        public override Task<GetInterferingFilterLogsReply> GetInterferingFilterLogs(Empty request, ServerCallContext context)
        {
            var reply = new GetInterferingFilterLogsReply();
            try
            {
                var result = _filterManager.GetInterferingFilterLogs();
                // The native error number is cast straight to WindowsError, and a null log string
                // becomes empty.
                reply.Error = (WindowsError)result.Error;
                reply.Logs = result.Result ?? string.Empty;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in GetInterferingFilterLogs");
                // On an exception the reply carries error -1 with the Logs field left at its empty
                // default.
                reply.Error = (WindowsError)(-1);
            }

            return Task.FromResult(reply);
        }
    }
}
