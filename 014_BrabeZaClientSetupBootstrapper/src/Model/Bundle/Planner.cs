/*
 * Turns the detected action into an engine plan and hands a successful plan to the applier.
 * Plan(DetectAction) starts the UI, subscribes the plan handlers and maps the action to a
 * BundleAction; in maintenance mode it first asks the user through the shell. The chosen
 * BundleAction is stored in the bundle state service, where the handlers read it later. During
 * planning the handlers check for cancellation, mark related bundles absent, skip packages in a
 * repair after a restart and let the .NET runtime planner choose those packages' state.
 * OnPlanComplete either quits with a cancel or error code or calls Apply.
 */
using System;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Bootstrapper.UI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    public class Planner : IPlanner
    {
        private readonly IWixBootstrapper _bootstrapper;
        private readonly IBundleStateService _stateService;
        private readonly IErrorHandler _errorHandler;
        private readonly IBundleControl _bundleControl;
        private readonly IApplier _applier;
        private readonly IUserInterface _userInterface;
        private readonly IShell _shell;
        private readonly INetCorePackage _netCorePlanner;
        private readonly ILog _log;

        /// <summary>
        /// Each dependency is null-checked, and a null one throws ArgumentNullException.
        /// </summary>
        public Planner(
            IWixBootstrapper bootstrapper,
            IBundleStateService stateService,
            IErrorHandler errorHandler,
            IBundleControl bundleControl,
            IApplier applier,
            IUserInterface userInterface,
            IShell shell,
            INetCorePackage netCorePlanner,
            ILog log = null)
        {
            _bootstrapper = bootstrapper ?? throw new ArgumentNullException(nameof(bootstrapper));
            _stateService = stateService ?? throw new ArgumentNullException(nameof(stateService));
            _errorHandler = errorHandler ?? throw new ArgumentNullException(nameof(errorHandler));
            _bundleControl = bundleControl ?? throw new ArgumentNullException(nameof(bundleControl));
            _applier = applier ?? throw new ArgumentNullException(nameof(applier));
            _userInterface = userInterface ?? throw new ArgumentNullException(nameof(userInterface));
            _shell = shell ?? throw new ArgumentNullException(nameof(shell));
            _netCorePlanner = netCorePlanner ?? throw new ArgumentNullException(nameof(netCorePlanner));
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        /// <summary>
        /// Detect complete will trigger with a DetectAction which is
        /// is "translated into planning phase
        /// This way it is possible to execute quite different set of installation steps
        /// based on the installed state  - DetectAction.Action
        /// </summary>
        /// <param name="action">action based on Detection</param>
        public void Plan(DetectAction action)
        {
            try
            {
                // The UI is started before any of the steps below shows a dialog or progress view.
                _userInterface.Run();
                
                // Handlers are attached before the engine's Plan call in Plan(BundleAction), since
                // planning reports back only through them.
                _bootstrapper.PlanPackageBegin += OnPlanPackageBegin;
                _bootstrapper.PlanComplete += OnPlanComplete;
                _bootstrapper.PlanRelatedBundle += OnPlanRelatedBundle;

                switch (action)
                {
                    case DetectAction.Install:
                        Plan(BundleAction.Install);
                        break;

                    case DetectAction.Upgrade:
                        Plan(BundleAction.Upgrade);
                        break;

                    case DetectAction.Maintenance:
                        Maintenance();
                        break;

                    case DetectAction.Repair:
                        Plan(BundleAction.Repair);
                        break;

                    case DetectAction.Uninstall:
                        Plan(BundleAction.Uninstall);
                        break;

                    default:
                        // An unexpected action ends up in the catch below and quits with an error.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                ProcessErrorAndQuit(new ErrorData(ex, false));
            }
        }

        private void Maintenance()
        {
            var maintenanceAction = _shell.ShowMaintenance();
            if (maintenanceAction == null)
            {
                // A null result means no maintenance action was chosen, so setup quits with the
                // cancelled code and plans nothing.
                _bootstrapper.Quit(ErrorHandler.HResultCancelled);
                return;
            }

            switch (maintenanceAction)
            {
                case MaintenanceAction.Uninstall:
                    Plan(BundleAction.Uninstall);
                    break;
                case MaintenanceAction.Repair:
                    Plan(BundleAction.Repair);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Plan(BundleAction action)
        {
            // Action is set before the engine plans, so the package handlers can read Action.Value
            // without it being null.
            _stateService.Action = action;
            _shell.ShowProgress(_stateService.Action);

            switch (_stateService.Action)
            {
                case BundleAction.Install:
                case BundleAction.Upgrade:
                    // Upgrade uses the same engine action as Install; in this method the two
                    // differ only in the BundleAction that is stored and shown.
                    _bootstrapper.Plan(LaunchAction.Install);
                    break;
                case BundleAction.Uninstall:
                    _bootstrapper.Plan(LaunchAction.Uninstall);
                    break;
                case BundleAction.Repair:
                    _bootstrapper.Plan(LaunchAction.Repair);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnPlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            try
            {
                if (_bundleControl.CheckCancel())
                {
                    e.Result = Result.Cancel;
                    return;
                }

                // Every related bundle that gets this far is requested absent, unless planning was
                // cancelled.
                e.State = RequestState.Absent;
            }
            catch (Exception exception)
            {
                ProcessErrorAndQuit(new ErrorData(exception, false));
            }
        }

        private void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            try
            {
                if (_bundleControl.CheckCancel())
                {
                    e.Result = Result.Cancel;
                    return;
                }

                // A package marked as skipped is given RequestState.None.
                if (ShouldSkipPackage(e.PackageId))
                {
                    e.State = RequestState.None;
                }

                // The four .NET desktop runtime packages get their state from the runtime planner,
                // based on the current bundle action.
                switch (e.PackageId)
                {
                    case "Net6DesktopRuntime32":
                    case "Net6DesktopRuntime64":
                    case "Net7DesktopRuntime32":
                    case "Net7DesktopRuntime64":
                        e.State = _netCorePlanner.Plan(e.PackageId, _stateService.Action.Value);
                        break;
                }
            }
            catch (Exception exception)
            {
                ProcessErrorAndQuit(new ErrorData(exception, false));
            }
        }

        /// <summary>
        /// During a repair after a forced restart, returns true for every package until the restart
        /// package is reached. For example, with packages A, B and C planned in order and
        /// RestartPackageId B, A is skipped, B is skipped and clears the id, and C is planned
        /// normally.
        /// </summary>
        private bool ShouldSkipPackage(string packageId)
        {
            // skip packages in Repair mode after a reboot
            if (_stateService.Action == BundleAction.Repair && 
                !string.IsNullOrEmpty(_stateService.State.RestartPackageId))
            {
                if (packageId == _stateService.State.RestartPackageId)
                {
                    // reset RestartPackageId so the same package will not be skipped again
                    _stateService.State.RestartPackageId = null;
                }
                
                _log.Info("Skipping package: " + packageId);
                return true;
            }

            return false;
        }
        
        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            try
            {
                // A cancel from the bundle control, or a cancelled status, quits with the
                // cancelled code without going through the error handler.
                if (_bundleControl.CheckCancel() || e.Status == ErrorHandler.HResultCancelled)
                {
                    _log.Warn("Installation cancelled by the user");
                    _bootstrapper.Quit(ErrorHandler.HResultCancelled);
                    return;
                }

                // Any other non-zero status is reported as an error.
                if (e.Status != 0)
                {
                    ProcessErrorAndQuit(new ErrorData(e.Status));
                    return;
                }
            }
            catch (Exception exception)
            {
                ProcessErrorAndQuit(new ErrorData(exception, false));
                return;
            }

            // Reached only after a plan that finished with zero status and no cancellation; Apply
            // runs outside the try.
            _applier.Apply();
        }

        /// <summary>
        /// Handles the error, then quits with its Code.
        /// </summary>
        private void ProcessErrorAndQuit(ErrorData errorData)
        {
            _errorHandler.Handle(errorData);
            _bootstrapper.Quit(errorData.Code);
        }
    }
}
