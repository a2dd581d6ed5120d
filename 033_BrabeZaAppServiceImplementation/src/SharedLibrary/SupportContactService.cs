using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Logging;
using BrabeZa.AppService.Implementation.Services;
using Google.Protobuf.WellKnownTypes;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    /// <summary>
    /// Sends a support ticket and reports the outcome as a string, where empty means success.
    /// </summary>
    public class SupportContactService : ISupportContactService
    {
        private readonly IXcClientManager _xcClientManager;
        private readonly IVpnDiagnosticsService _diagnosticsService;
        private readonly ISharedLibLogEnhancer _sharedLibLogEnhancer;

        // Configurable to make unit testing not a massive pain
        public int TimeoutMilliseconds { get; set; } = 60_000;
        
        public SupportContactService(IXcClientManager xcClientManager, 
            IVpnDiagnosticsService diagnosticsService, 
            ISharedLibLogEnhancer sharedLibLogEnhancer)
        {
            _xcClientManager = xcClientManager;
            _diagnosticsService = diagnosticsService;
            _sharedLibLogEnhancer = sharedLibLogEnhancer;
        }

        public async Task<string> SubmitSupportTicketAsync(SubmitSupportTicketRequest request)
        {
            string diagnostics = string.Empty;

            // Full diagnostics when asked for; otherwise the lighter log-enhancer text is still
            // attached.
            if (request.IncludeDiagnostics)
            {
                var diagnosticsResponse = _diagnosticsService.GetDiagnostics(new DiagnosticsRequest());
                diagnostics = diagnosticsResponse.Message;
            }
            else
            {
                diagnostics = _sharedLibLogEnhancer.GetDiagnostic();
            }

            // SL doesn't let us cancel things on timeout, so we'll just return a timeout and leave it running
            // This is better than no timeout as we can let the consumer know about a broken request
            var activityTask =
                _xcClientManager.GetClient().SubmitSupportTicketAsync(request.UserMessage, diagnostics);
            // Whichever finishes first wins: the ticket task or the delay, 60,000 ms unless
            // TimeoutMilliseconds is changed.
            var timedTask = Task.WhenAny(activityTask, Task.Delay(TimeoutMilliseconds));

            if (await timedTask == activityTask)
            {
                // Already complete at this point, so this await only unwraps the result.
                var result = await activityTask;
                
                // A null error or Reason.None means success; otherwise the result text, then the
                // reason name, then a fixed fallback.
                return result?.Error == null || result.Error == Reason.None
                    ? string.Empty // An empty string signifies success
                    : result.Result ?? result.Error?.ToString() ?? "Unknown error";
            }

            // The ticket task may still be running and may still succeed after this is returned.
            return "Connection timed out";
        }
    }
}
