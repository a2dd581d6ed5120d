/*
 * Drives the install engine's apply phase. Apply starts progress, attaches handlers to the
 * engine's events and then calls the engine's Apply, after which the engine calls back into this
 * class. Source resolution retries a missing local payload once from the folder of the
 * WixBundleOriginalSource path. Progress callbacks poll for cancellation, and MSI messages are
 * routed to the message handler. Cache and package failures go to the error handler, and the
 * chosen action is kept in two fields so that later completion events can map it to an engine
 * result. When apply completes the bundle quits with the final status, launching the installed
 * apps first after a clean, non-uninstall run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BrabeZa.Client.Setup.Bootstrapper.Helpers;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Model.MsiMessages;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Bootstrapper.UI;

using BrabeZa.Common.Shared.IO;
using IDiskIOService = BrabeZa.Client.Setup.Bootstrapper.Services.IDiskIOService;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    public class Applier : IApplier
    {
        /// <summary>
        /// The unchecked cast keeps the top bit set, so this is the negative int that engine status
        /// values carry for this code. Both completion handlers treat it as a user cancellation and
        /// show no error for it.
        /// </summary>
        private const int UserExitStatus = unchecked((int)0x80070642);

        private readonly IWixBootstrapper _bootstrapper;
        private readonly IBundleStateService _stateService;
        private readonly IErrorHandler _errorHandler;
        private readonly IBundleControl _bundleControl;
        private readonly IShell _shell;
        private readonly IProgress _progress;
        private readonly ISystemService _systemService;
        private readonly IMsiMessageHandler _msiMessageHandler;
        private readonly IDiskIOService _diskIOService;

        private readonly ILog _log;

        /// <summary>
        /// Holds the last failure passed to the error handler, together with the action chosen for
        /// it. It is cleared when an executing package begins, and OnApplyComplete compares its
        /// code so the same failure is not handled twice.
        /// </summary>
        private BundleError _error = null;
        /// <summary>
        /// Holds the bundle-level action from the last MSI message that produced a result. When it
        /// is set, it takes priority over status codes in both completion handlers.
        /// </summary>
        private ErrorAction? _msiMessageErrorAction = null;
        /// <summary>
        /// Payloads whose local source has already been redirected once in this apply pass.
        /// </summary>
        private readonly HashSet<string> _redirectedSources = new HashSet<string>();

        /// <summary>
        /// Every dependency is required and throws on null; only the log may be omitted, in which
        /// case a no-op logger is used.
        /// </summary>
        public Applier(
            IWixBootstrapper bootstrapper,
            IBundleStateService stateService,
            IErrorHandler errorHandler,
            IBundleControl bundleControl,
            IShell shell,
            IProgress progress,
            ISystemService systemService,
            IMsiMessageHandler msiMessageHandler,
            IDiskIOService diskIOService,
            ILog log = null
        )
        {
            this._bootstrapper = bootstrapper ?? throw new ArgumentNullException(nameof(bootstrapper));
            this._stateService = stateService ?? throw new ArgumentNullException(nameof(stateService));
            this._errorHandler = errorHandler ?? throw new ArgumentNullException(nameof(errorHandler));
            this._bundleControl = bundleControl ?? throw new ArgumentNullException(nameof(bundleControl));
            this._shell = shell ?? throw new ArgumentNullException(nameof(shell));
            this._progress = progress ?? throw new ArgumentNullException(nameof(progress));
            this._systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            this._msiMessageHandler = msiMessageHandler ?? throw new ArgumentNullException(nameof(msiMessageHandler));
            this._diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
            this._log = log ?? NoOpLog.Instance;
        }

        public void Apply()
        {
            // If progress fails to start, the error is reported and the bundle quits with the
            // exception's error code.
            try
            {
                this._progress.Start();
            }
            catch (Exception ex)
            {
                this.ProcessErrorAndQuit(new ErrorData(ex));
            }

            // The handlers must be attached before the engine's Apply call, because the engine
            // raises these events during and after that call.
            this._bootstrapper.ResolveSource += this.OnResolveSource;
            this._bootstrapper.CacheAcquireProgress += this.OnCacheAcquireProgress;
            this._bootstrapper.CacheAcquireComplete += this.OnCacheAcquireComplete;
            this._bootstrapper.ExecuteBegin += this.OnExecuteBegin;
            this._bootstrapper.ExecutePackageBegin += this.OnExecutePackageBegin;
            this._bootstrapper.ExecuteProgress += this.OnExecuteProgress;
            this._bootstrapper.Progress += this.OnProgress;
            this._bootstrapper.ExecuteMsiMessage += this.OnExecuteMsiMessage;
            this._bootstrapper.ExecutePackageComplete += this.OnExecutePackageComplete;
            this._bootstrapper.ApplyComplete += this.OnApplyComplete;

            this._bootstrapper.Apply();
        }

        private void OnResolveSource(object sender, ResolveSourceEventArgs e)
        {
            // This switches the progress view as soon as a payload is being fetched, not only once
            // a package executes.
            this.SetProgressType(e.PackageOrContainerId);

            this._log.Debug($"OnResolveSource: {e.PackageOrContainerId} {e.PayloadId} DownloadSource: \"{e.DownloadSource}\" LocalSource \"{e.LocalSource}\"");

            // A download source takes precedence over any local file.
            if (!string.IsNullOrEmpty(e.DownloadSource))
            {
                e.Result = Result.Download;
                return;
            }

            if (!this._diskIOService.IsFileExists(e.LocalSource))
            {
                // Keys join the package or container id and the payload id with '|'. Add returns
                // false when this payload was already redirected once, so a second miss ends with
                // Error instead of looping on Retry.
                if (!this._redirectedSources.Add(e.PackageOrContainerId + "|" + e.PayloadId))
                {
                    e.Result = Result.Error;
                    return;
                }

                // Keeps the local file name but takes the directory of the original bundle path.
                // For example, WixBundleOriginalSource C:\Setup\bundle.exe and LocalSource
                // D:\cache\app.msi give C:\Setup\app.msi.
                string originalSource = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this._bootstrapper.StringVariables["WixBundleOriginalSource"]), System.IO.Path.GetFileName(e.LocalSource));
                this._log.Debug($"Setting local source for {e.PackageOrContainerId} to '{originalSource}' (WixBundleOriginalSource)");
                this._bootstrapper.SetLocalSource(e.PackageOrContainerId, e.PayloadId, originalSource);
                this._log.Debug($"Retry to resolve source for {e.PackageOrContainerId}");
                e.Result = Result.Retry;
            }
            else
            {
                e.Result = Result.Ok;
            }
        }

        private void OnCacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            try
            {
                // Polled while payloads are acquired, so a cancel request stops the download. A
                // failure while checking makes the bundle quit.
                if (this._bundleControl.CheckCancel())
                {
                    e.Result = Result.Cancel;
                }
            }
            catch (Exception ex)
            {
                this.ProcessErrorAndQuit(new ErrorData(ex));
            }
        }

        private void OnCacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
            try
            {
                if (e.Status == UserExitStatus)
                {
                    // If the user cancels the download, we don't want to show anything.
                    return;
                }

                // Any other failing status is reported, and the chosen action is stored in _error
                // and mapped to the engine result; for example, Retry becomes Result.Retry.
                if (e.Status != ErrorCodes.S_OK)
                {
                    ErrorData errorData = new ErrorData(e.Status);
                    ErrorAction action = this._errorHandler.Handle(errorData);
                    this._error = new BundleError(errorData, action);
                    e.Result = this.GetErrorActionResult(action);
                }
            }
            catch (Exception ex)
            {
                // Exceptions in this handler are reported as continuable, so they do not stop the
                // apply; the later handlers follow the same pattern.
                this._errorHandler.Handle(new ErrorData(ex, canContinue: true));
            }
        }

        private void OnExecuteBegin(object sender, ExecuteBeginEventArgs e)
        {
            try
            {
                if (this._bundleControl.CheckCancel())
                {
                    e.Result = Result.Cancel;
                }
            }
            catch (Exception ex)
            {
                this._errorHandler.Handle(new ErrorData(ex, canContinue: true));
            }
        }

        private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            // Packages the plan does not execute leave the stored error and the current view
            // unchanged.
            if (!e.ShouldExecute)
                return;

            // Clears the previous package's error, so OnExecutePackageComplete only sees failures
            // recorded since this package began.
            this._error = null;

            try
            {
                this._shell.ShowProgress();
                this.SetProgressType(e.PackageId);
            }
            catch (Exception ex)
            {
                this._errorHandler.Handle(new ErrorData(ex, canContinue: true));
            }
        }

        /// <summary>
        /// VC++ redistributables and the .NET 6 and 7 desktop runtimes, in either bitness, get
        /// their own progress views. Any other package or container id shows the app view.
        /// </summary>
        private void SetProgressType(string packageId)
        {
            switch (packageId)
            {
                case "VCRedist32":
                case "VCRedist64":
                    this._shell.SetProgressType(ProgressType.VcRedist);
                    break;
                case "Net6DesktopRuntime32":
                case "Net6DesktopRuntime64":
                case "Net7DesktopRuntime32":
                case "Net7DesktopRuntime64":
                    this._shell.SetProgressType(ProgressType.NetCore);
                    break;
                default:
                    this._shell.SetProgressType(ProgressType.App);
                    break;
            }
        }

        private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            try
            {
                // Both the per-package and the overall progress events poll for cancellation, so a
                // cancel request takes effect at the next callback.
                if (this._bundleControl.CheckCancel())
                {
                    e.Result = Result.Cancel;
                }
            }
            catch (Exception ex)
            {
                this._errorHandler.Handle(new ErrorData(ex, canContinue: true));
            }
        }

        private void OnProgress(object sender, ProgressEventArgs e)
        {
            try
            {
                if (this._bundleControl.CheckCancel())
                {
                    e.Result = Result.Cancel;
                }
            }
            catch (Exception ex)
            {
                this._errorHandler.Handle(new ErrorData(ex, canContinue: true));
            }
        }

        private void OnExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            try
            {
                MsiMessageResult result = this._msiMessageHandler.Handle(e.MessageType, e.Data);

                // NoMessage leaves both the engine result and the stored action untouched. Any
                // other result overwrites the stored action, possibly with null, as happens for
                // Retry or Ignore.
                if (result != MsiMessageResult.NoMessage)
                {
                    this._msiMessageErrorAction = result.BundleResult;
                    e.Result = result.MsiResult;
                }
            }
            catch (Exception ex)
            {
                this._errorHandler.Handle(new ErrorData(ex, canContinue: true));
            }
        }

        private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            try
            {
                // The checks run in priority order. User cancellation shows nothing, then comes a
                // stored MSI message action, then this package's failing status, then an error
                // recorded since the package began. Last, a restart request becomes
                // Result.Restart.
                if (e.Status == UserExitStatus)
                {
                    return;
                }
                else if (this._msiMessageErrorAction != null)
                {
                    e.Result = this.GetErrorActionResult(this._msiMessageErrorAction.Value);
                }
                else if (e.Status != ErrorCodes.S_OK)
                {
                    ErrorData errorData = new ErrorData(e.Status);
                    ErrorAction action = this._errorHandler.Handle(errorData);
                    this._error = new BundleError(errorData, action);
                    e.Result = this.GetErrorActionResult(action);
                }
                else if (this._error != null)
                {
                    e.Result = this.GetErrorActionResult(this._error.Action);
                }
                else if (e.Restart == ApplyRestart.RestartInitiated || e.Restart == ApplyRestart.RestartRequired)
                {
                    e.Result = Result.Restart;
                }
            }
            catch (Exception ex)
            {
                this._errorHandler.Handle(new ErrorData(ex, canContinue: true));
            }
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            try
            {
                // A stored MSI message action again takes priority over the final status.
                if (this._msiMessageErrorAction != null)
                {
                    e.Result = this.GetErrorActionResult(this._msiMessageErrorAction.Value);
                }
                else if (e.Status != ErrorCodes.S_OK)
                {
                    if (e.Status == UserExitStatus)
                    {
                        this._log.Warn("Installation cancelled by the user");
                    }
                    else if (this._error == null || this._error.Data.Code != e.Status)
                    {
                        ErrorAction action = this._errorHandler.Handle(new ErrorData(e.Status));
                        e.Result = this.GetErrorActionResult(action);
                    }
                }
                else if (e.Restart == ApplyRestart.RestartRequired || e.Restart == ApplyRestart.RestartInitiated)
                {
                    // A successful run that needs a reboot is passed to the error handler as
                    // RebootRequired, and its chosen action becomes the engine result.
                    ErrorAction action = this._errorHandler.Handle(ErrorData.RebootRequired);
                    e.Result = this.GetErrorActionResult(action);
                }
                else
                {
                    // Apps start only when the action is not Uninstall (a null Action also
                    // passes). In addition, no command-line argument, after
                    // Helper.StripCmdLineArg, may equal nosetup.
                    if (this._stateService.Action != BundleAction.Uninstall)
                    {
                        if (this._bootstrapper.Command.GetCommandLineArgs().All(x => Helper.StripCmdLineArg(x) != "nosetup"))
                        {
                            this.LaunchApps();
                        }
                    }
                }

                // Every branch quits with the engine's final status. If launching throws, this
                // line is skipped and the catch quits with the exception's code instead.
                this._bootstrapper.Quit(e.Status);
            }
            catch (Exception ex)
            {
                this.ProcessErrorAndQuit(new ErrorData(ex));
            }
        }

        /// <summary>
        /// Only None, Retry and Reboot have engine results. Any other action, such as Report,
        /// throws, and the calling handler's catch deals with it.
        /// </summary>
        private Result GetErrorActionResult(ErrorAction action)
        {
            switch (action)
            {
                case ErrorAction.None:
                    return Result.None;
                case ErrorAction.Retry:
                    return Result.Retry;
                case ErrorAction.Reboot:
                    return Result.Restart;
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }

        private void ProcessErrorAndQuit(ErrorData errorData)
        {
            // Reports the error first, then ends the bundle using the error's code.
            this._errorHandler.Handle(errorData);
            this._bootstrapper.Quit(errorData.Code);
        }

        private void LaunchApps()
        {
            var installFolderInput = this._bootstrapper.StringVariables["InstallFolder"];
            // FormatString resolves variable references in the stored InstallFolder value before
            // the executable paths are built from it.
            var installFolder = this._bootstrapper.FormatString(installFolderInput);
            this._log.Info($"Install folder: {installFolder}, from {installFolderInput}");

            // Both executables live in the brabeza-ui subfolder; the UI receives the install
            // argument and the notification service receives none.
            var brabeZaPath = installFolder + "\\brabeza-ui\\BrabeZa.exe";
            var notificationServicePath = installFolder + "\\brabeza-ui\\BrabeZaNotificationService.exe";

            this.StartProcess(brabeZaPath, "install");
            this.StartProcess(notificationServicePath, "");
        }

        private void StartProcess(string fileName, string arguments)
        {
            // From an elevated installer, the process is first started un-elevated. If that
            // throws, the error is logged and the code falls back to a normal start, which is also
            // the only path when not elevated. Exceptions from the fallback propagate to the
            // caller.
            if (this._systemService.IsProcessElevated())
            {
                this._log.Info($"Starting un-elevated process: {fileName} {arguments}");
                try
                {
                    this._systemService.StartProcessUnelevated(fileName, arguments);
                    return;
                }
                catch (Exception e)
                {
                    this._log.Error($"Error on starting process unelevated:{Environment.NewLine}{e}");
                }
            }

            this._log.Info($"Starting process: {fileName} {arguments}");
            this._systemService.StartProcess(fileName, arguments);
        }
    }
}
