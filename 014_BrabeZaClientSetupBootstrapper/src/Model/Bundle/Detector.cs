/*
 * Runs the bootstrapper engine's detect phase and turns its results into a single DetectAction for
 * the planner. Detect copies the command action and command-line switches into shared bundle state
 * and engine variables, then starts detection. The DetectBegin and DetectRelatedBundle handlers
 * record what is installed, and OnDetectComplete reads that state to choose install, upgrade,
 * maintenance, repair or uninstall. Detection failures and unsupported states go to the error
 * handler and end the engine with the error's code instead of reaching the planner. The handlers
 * are subscribed before the engine's Detect call, since detection results arrive only through
 * them.
 */
using System;
using System.Linq;
using BrabeZa.Client.Setup.Bootstrapper.Helpers;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Shared;
using BrabeZa.Utils.Services.Reporting;
using WixSharp;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    public class Detector : IDetector
    {
        /// <summary>
        /// Error code used in two cases: when an installed version has no UI to offer maintenance,
        /// and when a newer version is detected.
        /// </summary>
        private const int HResultProductVersion = -2147023258;

        private readonly IWixBootstrapper _bootstrapper;
        private readonly IBundleStateService _stateService;
        private readonly IErrorHandler _errorHandler;
        private readonly IPlanner _planner;

        private readonly ISystemService _systemService;
        private readonly ISentrySettingsService _sentrySettings;
        private readonly ILog _log;

        /// <summary>
        /// Every dependency except the log is required and throws ArgumentNullException when null;
        /// the log may be null, so each logging call uses the null-conditional operator.
        /// </summary>
        public Detector(
            IWixBootstrapper bootstrapper,
            IBundleStateService stateService,
            IErrorHandler errorHandler,
            IPlanner planner,
            ISystemService systemService,
            ISentrySettingsService sentrySettings,
            ILog log = null)
        {
            _bootstrapper = bootstrapper ?? throw new ArgumentNullException(nameof(bootstrapper));
            _stateService = stateService ?? throw new ArgumentNullException(nameof(stateService));
            _errorHandler = errorHandler ?? throw new ArgumentNullException(nameof(errorHandler));
            _planner = planner ?? throw new ArgumentNullException(nameof(planner));
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            _sentrySettings = sentrySettings ?? throw new ArgumentNullException(nameof(sentrySettings));
            _log = log;
        }

        /// <summary>
        /// Subscribes to the detect events, records the command and its switches, and asks the
        /// engine to detect; the rest follows from OnDetectComplete.
        /// </summary>
        public void Detect()
        {
            _bootstrapper.DetectBegin += OnDetectBegin;
            _bootstrapper.DetectRelatedBundle += OnDetectRelatedBundle;
            _bootstrapper.DetectComplete += OnDetectComplete;

            // The command action is stored before detection because OnDetectComplete decides on
            // the stored value rather than on the engine's command.
            _stateService.State.CommandAction = _bootstrapper.Command.Action;
            // Must run before the crash check below, because this is what sets Testing.Crash from
            // the --crash switch.
            SetCmdLineVariables();
            // Picks up the package that forced a restart, so that a repair after the reboot can
            // skip packages up to it.
            SetRestartPackageId();

            // The --crash testing switch checks that a crash of the application is reported.
            if (_stateService.State.Testing.Crash)
            {
                throw new Exception("Testing crash (--crash)");
            }

            // Detection runs in the engine, and its results come back only through the three
            // handlers subscribed above.
            _bootstrapper.Detect();
        }

        private void OnDetectBegin(object sender, DetectBeginEventArgs e)
        {
            _stateService.State.IsAlreadyInstalled = e.Installed;
        }

        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            // Each related-bundle event replaces the previous value, so with several related
            // bundles only the last one reported is kept.
            _stateService.State.RelatedBundle = new RelatedBundle(e.Version, e.Operation);
        }

        /*
         * After detecting the correct installation state, we branch processing between 
         * normal installation and maintenance mode
         */
        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            // Stays null on every error path, so the planner is called only after a successful
            // decision; Plan runs after the try, so its own failures are not caught here.
            DetectAction? action = null;

            try
            {
                // A non-zero status means detection itself failed, and that status becomes the
                // error code.
                if (e.Status != 0)
                {
                    ProcessErrorAndQuit(new ErrorData(e.Status));
                    return;
                }
                // For example, when the related bundle reports the same version that
                // Helper.GetVersion returns, the run is treated as maintenance of the installed
                // version rather than as an upgrade.
                if (_stateService.State.CommandAction == LaunchAction.Uninstall ||
                    _stateService.State.CommandAction == LaunchAction.Repair ||
                    _stateService.State.IsAlreadyInstalled ||
                    Helper.GetVersion() == _stateService.State.RelatedBundle?.Version)
                {
                    /* Maintenance mode is activated for:
                    * - manual uninstallation
                    * - manual re-install
                    * - automatic uninstall in certain situations (e.g 16A5B special upgrade case)
                    */
                    if (_bootstrapper.Command.Display == Display.Full || _bootstrapper.Command.Display == Display.Passive)
                    {
                        action = DetectAction.Maintenance;
                    }
                    else if (_stateService.State.CommandAction == LaunchAction.Repair)
                    {
                        action = DetectAction.Repair;
                    }
                    else if (_stateService.State.CommandAction == LaunchAction.Uninstall)
                    {
                        action = DetectAction.Uninstall;
                    }
                    else
                    {
                        // With no UI and no uninstall or repair command there is nothing to do for
                        // an installed version, so setup ends with the product-version code.
                        _log?.Warn("This version is already installed");
                        ProcessErrorAndQuit(new ErrorData(HResultProductVersion));
                    }
                }
                else if (_stateService.State.RelatedBundle == null)
                {
                    action = DetectAction.Install;
                }
                else if (_stateService.State.RelatedBundle?.PlannedOperation == RelatedOperation.MajorUpgrade)
                {
                    action = DetectAction.Upgrade;
                }
                else if (_stateService.State.RelatedBundle?.PlannedOperation == RelatedOperation.Downgrade)
                {
                    _log?.Warn("A newer version is already installed");
                    ProcessErrorAndQuit(new ErrorData(HResultProductVersion));
                }
                else
                {
                    // Logs the values the decision used before throwing; the exception is caught
                    // below and reported like any other failure.
                    LogBundleState();
                    throw new Exception("Unknown installer state, cannot determine bundle action");
                }
            }
            catch (Exception ex)
            {
                // Action is still null here, so no planning starts.
                ProcessErrorAndQuit(new ErrorData(ex, false));
            }

            if (action != null)
            {
                _planner.Plan(action.Value);
            }
        }

        /// <summary>
        /// Switches are compared after Helper.StripCmdLineArg, so each exact comparison is made
        /// against that method's output, not against the raw argument.
        /// </summary>
        private void SetCmdLineVariables()
        {
            var cmdLineArgs = _bootstrapper.Command.GetCommandLineArgs();

            // Each plain switch sets its numeric engine variable to 1 only when present; an absent
            // switch leaves the variable untouched.
            if (cmdLineArgs.Any(x => Helper.StripCmdLineArg(x) == "nodesktopicon"))
            {
                _bootstrapper.NumericVariables["NoDesktopIcon"] = 1;
            }

            if (cmdLineArgs.Any(x => Helper.StripCmdLineArg(x) == "skipsplittunneldriver"))
            {
                _bootstrapper.NumericVariables["SkipSplitTunnelDriver"] = 1;
            }

            if (cmdLineArgs.Any(x => Helper.StripCmdLineArg(x) == "skiptapdriver"))
            {
                _bootstrapper.NumericVariables["SkipTapDriver"] = 1;
            }

            // OEM matching lowercases the stripped argument and tests only the prefix. For
            // example, oem=abc stores abc, a bare oem stores OEM, and oem=a=b stores a, because
            // only the second split segment is used.
            var oemCmdLineArg = cmdLineArgs.FirstOrDefault(x => Helper.StripCmdLineArg(x).ToLower().StartsWith("oem"));
            if (oemCmdLineArg != null)
            {
                var oemSplit = oemCmdLineArg.Split('=');
                var oem = oemSplit.Length > 1 ? oemSplit[1] : "OEM";

                _bootstrapper.StringVariables["OEM"] = oem;
            }

            // Testing switches are matched against the raw argument, so the leading dashes must be
            // given exactly.
            if (Shared.Config.Build.IsTesting())
            {
                if (cmdLineArgs.Contains("--crash-ca"))
                {
                    _bootstrapper.NumericVariables["CRASH_CA"] = 1;
                }

                if (cmdLineArgs.Contains("--crash"))
                {
                    _stateService.State.Testing.Crash = true;
                }
                
                // Sentry logging is recorded both in bundle state and as an engine variable.
                if (cmdLineArgs.Contains("--sentry-logging"))
                {
                    _stateService.State.Testing.SentryLogging = true;
                    _bootstrapper.NumericVariables["SENTRY_LOGGING"] = 1;
                }
            }

            if (Shared.Config.Build.IsDebug())
            {
                // For example, --launch-debugger-ca=setup stores setup, the segment after the
                // first '=', while the bare switch stores ALL; only the first matching argument is
                // used.
                var launchDebuggerArgIndex = Array.FindIndex(cmdLineArgs, x => x.StartsWith("--launch-debugger-ca"));
                if (launchDebuggerArgIndex != -1)
                {
                    var processName = cmdLineArgs[launchDebuggerArgIndex].Contains("=")
                        ? cmdLineArgs[launchDebuggerArgIndex].Split('=').Skip(1).FirstOrDefault()
                        : "ALL";

                    _bootstrapper.StringVariables["LAUNCH_DEBUGGER_ON_CA"] = processName;
                }
            }
        }

        private void SetRestartPackageId()
        {
            // The variable is copied only when the engine defines it; otherwise RestartPackageId
            // keeps its current value.
            if (_bootstrapper.StringVariables.Contains("WixBundleForcedRestartPackage"))
            {
                var restartPackageId = _bootstrapper.StringVariables["WixBundleForcedRestartPackage"];
                _log?.Info($"WixBundleForcedRestartPackage = {restartPackageId}");
                _stateService.State.RestartPackageId = restartPackageId;
            }
        }

        private void LogBundleState()
        {
            // Called only for the unrecognised state in OnDetectComplete, to record the inputs of
            // the failed decision.
            _log?.Info($"Bundle state: " +
                       string.Join(", ",
                           $"RelatedBundle.Version: {_stateService.State.RelatedBundle?.Version}",
                           $"RelatedBundle.PlannedOperation: {_stateService.State.RelatedBundle?.PlannedOperation}",
                           $"CommandAction: {_stateService.State.CommandAction}",
                           $"IsAlreadyInstalled: {_stateService.State.IsAlreadyInstalled}"));
        }

        private void ProcessErrorAndQuit(ErrorData errorData)
        {
            // The error is passed to the handler first, and then its Code is given to Quit.
            _errorHandler.Handle(errorData);
            _bootstrapper.Quit(errorData.Code);
        }
    }
}
