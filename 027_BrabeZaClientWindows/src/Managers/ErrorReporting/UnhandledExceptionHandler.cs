/*
 * Routes unhandled exceptions from the AppDomain and from the WPF dispatcher into one method that
 * logs them, reports them, and may run a caller-supplied action. For dispatcher exceptions it can
 * also treat engine and gRPC failures as recoverable by refreshing the status. Initialize must run
 * first: it stores the static services and context that every handler reads, and until then
 * nothing is reported.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Windows.Managers.ErrorReporting
{
    public class UnhandledExceptionHandler
    {
        private static readonly ILog Log = LogManager.GetLogger<UnhandledExceptionHandler>();

        private static UnhandledExceptionHandlerContext _context;
        private static global::BrabeZa.Utils.Services.Reporting.IReportingService _reportingService;
        private static IApplicationCoreService _applicationCoreService;

        /// <summary>
        /// Throws on a null context, reporting service or core service; Application.Current must
        /// already exist because the dispatcher event is hooked on it.
        /// </summary>
        public static void Initialize(global::BrabeZa.Utils.Services.Reporting.IReportingService reportingService, SentryStatsStorage sentryStatsStorage,
            IApplicationCoreService applicationCoreService, UnhandledExceptionHandlerContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _reportingService = reportingService ?? throw new ArgumentNullException(nameof(reportingService));
            _applicationCoreService = applicationCoreService ?? throw new ArgumentNullException(nameof(applicationCoreService));

            sentryStatsStorage.Initialize();
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.Error("Unhandled Exception occured", e.ExceptionObject as Exception);
            // AppDomain exceptions are always passed as crashing and not from the dispatcher, so
            // the engine handling is skipped; the result is unused because this event cannot be
            // marked handled.
            DoHandleExceptionAndReport(e.ExceptionObject as Exception, true, false);
        }

        private static void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var handled = false;
            Log.Error("DispatcherUnhandled Exception occured", e.Exception);
            handled = DoHandleExceptionAndReport(e.Exception, true, true);
            // With ShouldNotLetCrashing set, the dispatcher exception is always marked handled and
            // the app keeps running; otherwise only an engine or gRPC exception handled by the
            // refresh path stops the crash.
            e.Handled = _context != null && _context.ShouldNotLetCrashing ? true : handled;
        }

        public static bool DoHandleExceptionAndReport(Exception exception, bool crashing, bool comesFromUIDispatcher)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            var handled = false;
            if (exception != null && _reportingService != null)
            {
                if ((_context?.HandleEngineExceptionsNicely ?? false) && comesFromUIDispatcher)
                {
                    handled = OnHandleEngineExceptionsNicely(exception);
                }

                if (crashing)
                {
                    var eventData = new System.Collections.Generic.Dictionary<string, string> { { "crashing", true.ToString() } };
                    // && binds tighter than ||, so the flag is true when the engine handling
                    // succeeded, or when crash prevention is on and the exception came from the
                    // dispatcher; for example, an AppDomain exception with ShouldNotLetCrashing on
                    // reports "False".
                    bool doHandled = handled || (_context?.ShouldNotLetCrashing ?? false) && comesFromUIDispatcher;
                    eventData.Add("handled", doHandled.ToString());
                    _reportingService.ReportError(exception, eventData);
                }
                else
                {
                    _reportingService.ReportError(exception);
                }
            }

            // Runs even when the exception was null or no reporting service was set, as long as
            // crash prevention is on and nothing handled the exception.
            if (_context != null && _context.ShouldNotLetCrashing && !handled)
            {
                _context?.PostUnHandledExceptionAction?.Invoke();
            }

            return handled;
        }

        private static bool OnHandleEngineExceptionsNicely(Exception exception)
        {
            var handled = false;

            if (_applicationCoreService != null)
            {
                if (exception is XvEngineException ||
                    exception is XvEngineUnavailableException ||
                    exception is Grpc.Core.RpcException)
                {
                    Log.Info((h) => h("DoHandleException: Requesting status refresh"));
                    // The refresh is started on the thread pool and not awaited, so the handler
                    // returns at once.
                    System.Threading.Tasks.Task.Run(() => _applicationCoreService.RefreshStatus());
                    handled = true;
                }
            }

            return handled;
        }
    }
}
