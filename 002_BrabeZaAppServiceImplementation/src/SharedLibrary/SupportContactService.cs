/*
 * Submits a support ticket through the client library with diagnostic text attached and returns a
 * message string, in which an empty string means success.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Logging;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.VpnService.Grpc;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    /// <inheritdoc cref="ISupportContactService"/>
    public class SupportContactService : ISupportContactService
    {
        /// <summary>
        /// The amount of time to wait for a timeout after sending the support ticket. Defaults to 60 seconds.
        /// </summary>
        public int TimeoutMilliseconds { get; set; } = 60000;

        private readonly IXcClientManager _xcClientManager;
        private readonly IVpnDiagnosticsService _diagnosticsService;
        private readonly ISharedLibLogEnhancer _sharedLibLogEnhancer;
        
        public SupportContactService(IXcClientManager xcClientManager, 
            IVpnDiagnosticsService diagnosticsService,
            ISharedLibLogEnhancer sharedLibLogEnhancer)
        {
            _xcClientManager = xcClientManager;
            _diagnosticsService = diagnosticsService;
            _sharedLibLogEnhancer = sharedLibLogEnhancer;
        }
        
        /// <inheritdoc cref="ISupportContactService.SubmitSupportTicketAsync"/>
        public async Task<string> SubmitSupportTicketAsync(SubmitSupportTicketRequest request)
        {
            string logs = string.Empty;
            
            // When IncludeDiagnostics is true the diagnostics service's reply message is attached;
            // otherwise the shared-library diagnostic text is.
            if (request.IncludeDiagnostics)
            {
                DiagnosticsReply reply = _diagnosticsService.GetDiagnostics(new DiagnosticsRequest());
                logs = reply.Message;
            }
            else
            {
                logs = _sharedLibLogEnhancer.GetDiagnostic();
            }
            
            var supportTicketTask = _xcClientManager.GetClient().SubmitSupportTicketAsync(request.UserMessage, logs);

            // Races the submission against a delay of TimeoutMilliseconds, and the submission task
            // is not cancelled when the delay wins.
            var taskExecuted = await Task.WhenAny(supportTicketTask, Task.Delay(TimeoutMilliseconds));

            if (taskExecuted == supportTicketTask)
            {
                var result = await supportTicketTask;
                // A null error or Reason.Success gives an empty string. Otherwise the result text
                // is returned, or failing that the error's name, or failing that "Unknown error",
                // so a failed call with no result text returns its reason name.
                return (result?.Error == null || result.Error == Reason.Success) 
                    ? string.Empty 
                    : result.Result ?? (result.Error?.ToString() ?? "Unknown error");
            }
            
            // Reached only when the delay finished first.
            return "Connection timed out";
        }
    }
}
