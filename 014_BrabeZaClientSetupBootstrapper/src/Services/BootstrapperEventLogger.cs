/*
 * Records every lifecycle event raised by a WiX Burn bootstrapper engine to a log, so an install
 * run can be traced afterwards. Start attaches one handler per event to the wrapped
 * IWixBootstrapper. From then on, each raised event produces a single Info entry: the "EVENT: "
 * prefix, then the event name, then the event arguments turned into JSON by Json.ToJson. The class
 * keeps no state beyond its two injected references, and no entry exists for an event raised
 * before Start has run.
 */
using BrabeZa.Client.Setup.Bootstrapper.Helpers;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;

namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    /// <summary>
    /// Acts purely as an observer. Its handlers assign nothing back to the event arguments, so
    /// whatever result other subscribers or the engine's defaults produce is left unchanged.
    /// </summary>
    public class BootstrapperEventLogger : IBootstrapperEventLogger
    {
        /// <summary>
        /// Source of all events. It is only touched inside Start, where the handlers are attached.
        /// </summary>
        private readonly IWixBootstrapper _bootstrapper;
        /// <summary>
        /// Receives the one Debug line and every event entry. Unlike MsiMessageService there is no
        /// fallback here, so a null log throws on the first call in Start.
        /// </summary>
        private readonly ILog _log;

        /// <summary>
        /// Only stores both dependencies, without checks. Subscribing waits until Start, so
        /// building the object does nothing to the engine.
        /// </summary>
        public BootstrapperEventLogger(IWixBootstrapper bootstrapper, ILog log)
        {
            _bootstrapper = bootstrapper;
            _log = log;
        }

        /// <summary>
        /// Each += adds another delegate, so calling Start twice logs every event twice. Nothing in
        /// the class detaches the handlers, so they stay attached for as long as the bootstrapper
        /// holds them.
        /// </summary>
        public void Start()
        {
            // Marks the point in the log from which event entries can appear; events the engine
            // raised before this line leave no trace.
            _log.Debug("Starting Bootstrapper event logging");

            // The subscriptions are grouped in roughly the engine's phase order: startup and
            // shutdown, detect, plan, then apply with its register, cache and execute steps, then
            // approved exe launch. The order only helps reading, because each event gets exactly
            // one handler from this class.
            _bootstrapper.Startup += OnStartup;
            _bootstrapper.Shutdown += OnShutdown;
            _bootstrapper.SystemShutdown += OnSystemShutdown;
            _bootstrapper.DetectBegin += OnDetectBegin;
            _bootstrapper.DetectForwardCompatibleBundle += OnDetectForwardCompatibleBundle;
            _bootstrapper.DetectUpdateBegin += OnDetectUpdateBegin;
            _bootstrapper.DetectUpdate += OnDetectUpdate;
            _bootstrapper.DetectUpdateComplete += OnDetectUpdateComplete;
            _bootstrapper.DetectPriorBundle += OnDetectPriorBundle;
            _bootstrapper.DetectRelatedBundle += OnDetectRelatedBundle;
            _bootstrapper.DetectPackageBegin += OnDetectPackageBegin;
            _bootstrapper.DetectCompatiblePackage += OnDetectCompatiblePackage;
            _bootstrapper.DetectRelatedMsiPackage += OnDetectRelatedMsiPackage;
            _bootstrapper.DetectTargetMsiPackage += OnDetectTargetMsiPackage;
            _bootstrapper.DetectMsiFeature += OnDetectMsiFeature;
            _bootstrapper.DetectPackageComplete += OnDetectPackageComplete;
            _bootstrapper.DetectComplete += OnDetectComplete;
            _bootstrapper.PlanBegin += OnPlanBegin;
            _bootstrapper.PlanRelatedBundle += OnPlanRelatedBundle;
            _bootstrapper.PlanPackageBegin += OnPlanPackageBegin;
            _bootstrapper.PlanCompatiblePackage += OnPlanCompatiblePackage;
            _bootstrapper.PlanTargetMsiPackage += OnPlanTargetMsiPackage;
            _bootstrapper.PlanMsiFeature += OnPlanMsiFeature;
            _bootstrapper.PlanPackageComplete += OnPlanPackageComplete;
            _bootstrapper.PlanComplete += OnPlanComplete;
            _bootstrapper.ApplyBegin += OnApplyBegin;
            _bootstrapper.ApplyPhaseCount += OnApplyPhaseCount;
            _bootstrapper.Elevate += OnElevate;
            _bootstrapper.RegisterBegin += OnRegisterBegin;
            _bootstrapper.RegisterComplete += OnRegisterComplete;
            _bootstrapper.UnregisterBegin += OnUnregisterBegin;
            _bootstrapper.UnregisterComplete += OnUnregisterComplete;
            _bootstrapper.CacheBegin += OnCacheBegin;
            _bootstrapper.CachePackageBegin += OnCachePackageBegin;
            _bootstrapper.CacheAcquireBegin += OnCacheAcquireBegin;
            // Progress-style events such as this one, Progress and ExecuteProgress are reported
            // repeatedly, and each report becomes its own entry, so they can fill the log quickly
            // during long downloads or installs.
            _bootstrapper.CacheAcquireProgress += OnCacheAcquireProgress;
            _bootstrapper.ResolveSource += OnResolveSource;
            _bootstrapper.CacheAcquireComplete += OnCacheAcquireComplete;
            _bootstrapper.CacheVerifyBegin += OnCacheVerifyBegin;
            _bootstrapper.CacheVerifyComplete += OnCacheVerifyComplete;
            _bootstrapper.CachePackageComplete += OnCachePackageComplete;
            _bootstrapper.CacheComplete += OnCacheComplete;
            _bootstrapper.ExecuteBegin += OnExecuteBegin;
            _bootstrapper.ExecutePackageBegin += OnExecutePackageBegin;
            _bootstrapper.ExecutePatchTarget += OnExecutePatchTarget;
            _bootstrapper.Error += OnError;
            _bootstrapper.Progress += OnProgress;
            _bootstrapper.ExecuteMsiMessage += OnExecuteMsiMessage;
            _bootstrapper.ExecuteFilesInUse += OnExecuteFilesInUse;
            _bootstrapper.ExecutePackageComplete += OnExecutePackageComplete;
            _bootstrapper.ExecuteComplete += OnExecuteComplete;
            _bootstrapper.RestartRequired += OnRestartRequired;
            _bootstrapper.ApplyComplete += OnApplyComplete;
            _bootstrapper.ExecuteProgress += OnExecuteProgress;
            _bootstrapper.LaunchApprovedExeBegin += OnLaunchApprovedExeBegin;
            _bootstrapper.LaunchApprovedExeComplete += OnLaunchApprovedExeComplete;
        }

        /// <summary>
        /// Handlers are declared in the reverse of the subscription order in Start, and all follow
        /// one pattern: Info level, "EVENT: " plus the event name, then Json.ToJson(e). Adding an
        /// event takes one += in Start and one such handler.
        /// </summary>
        private void OnLaunchApprovedExeComplete(object sender, LaunchApprovedExeCompleteArgs e) => _log.Info("EVENT: LaunchApprovedExeComplete " + Json.ToJson(e));

        private void OnLaunchApprovedExeBegin(object sender, LaunchApprovedExeBeginArgs e) => _log.Info("EVENT: LaunchApprovedExeBegin " + Json.ToJson(e));

        /// <summary>
        /// An exception thrown by Json.ToJson or by the log is not caught in any handler, so it
        /// propagates into the engine's event invocation.
        /// </summary>
        private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e) => _log.Info("EVENT: ExecuteProgress " + Json.ToJson(e));

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e) => _log.Info("EVENT: ApplyComplete " + Json.ToJson(e));

        private void OnRestartRequired(object sender, RestartRequiredEventArgs e) => _log.Info("EVENT: RestartRequired " + Json.ToJson(e));

        private void OnExecuteComplete(object sender, ExecuteCompleteEventArgs e) => _log.Info("EVENT: ExecuteComplete " + Json.ToJson(e));

        private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e) => _log.Info("EVENT: ExecutePackageComplete " + Json.ToJson(e));

        /// <summary>
        /// Only records which files are reported in use; the handler does not answer the prompt, so
        /// the outcome comes from other subscribers or the engine's default.
        /// </summary>
        private void OnExecuteFilesInUse(object sender, ExecuteFilesInUseEventArgs e) => _log.Info("EVENT: ExecuteFilesInUse " + Json.ToJson(e));

        /// <summary>
        /// MSI messages are logged as a whole argument object, with no interpretation of their
        /// content; decoding tagged payloads happens elsewhere.
        /// </summary>
        private void OnExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e) => _log.Info("EVENT: ExecuteMsiMessage " + Json.ToJson(e));

        private void OnProgress(object sender, ProgressEventArgs e) => _log.Info("EVENT: Progress " + Json.ToJson(e));

        /// <summary>
        /// Engine errors are logged at Info like every other event, so filtering by level will not
        /// single them out; search for the "EVENT: Error" prefix instead.
        /// </summary>
        private void OnError(object sender, ErrorEventArgs e) => _log.Info("EVENT: Error " + Json.ToJson(e));

        private void OnExecutePatchTarget(object sender, ExecutePatchTargetEventArgs e) => _log.Info("EVENT: ExecutePatchTarget " + Json.ToJson(e));

        private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e) => _log.Info("EVENT: ExecutePackageBegin " + Json.ToJson(e));

        private void OnExecuteBegin(object sender, ExecuteBeginEventArgs e) => _log.Info("EVENT: ExecuteBegin " + Json.ToJson(e));

        private void OnCacheComplete(object sender, CacheCompleteEventArgs e) => _log.Info("EVENT: CacheComplete " + Json.ToJson(e));

        private void OnCachePackageComplete(object sender, CachePackageCompleteEventArgs e) => _log.Info("EVENT: CachePackageComplete " + Json.ToJson(e));

        private void OnCacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e) => _log.Info("EVENT: CacheVerifyComplete " + Json.ToJson(e));

        private void OnCacheVerifyBegin(object sender, CacheVerifyBeginEventArgs e) => _log.Info("EVENT: CacheVerifyBegin " + Json.ToJson(e));

        private void OnCacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e) => _log.Info("EVENT: CacheAcquireComplete " + Json.ToJson(e));

        /// <summary>
        /// The handler neither supplies a source location nor changes the requested action; it only
        /// logs what the engine asked for.
        /// </summary>
        private void OnResolveSource(object sender, ResolveSourceEventArgs e) => _log.Info("EVENT: ResolveSource " + Json.ToJson(e));

        private void OnCacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e) => _log.Info("EVENT: CacheAcquireProgress " + Json.ToJson(e));

        private void OnCacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e) => _log.Info("EVENT: CacheAcquireBegin " + Json.ToJson(e));

        private void OnCachePackageBegin(object sender, CachePackageBeginEventArgs e) => _log.Info("EVENT: CachePackageBegin " + Json.ToJson(e));

        private void OnCacheBegin(object sender, CacheBeginEventArgs e) => _log.Info("EVENT: CacheBegin " + Json.ToJson(e));

        private void OnUnregisterComplete(object sender, UnregisterCompleteEventArgs e) => _log.Info("EVENT: UnregisterComplete " + Json.ToJson(e));

        private void OnUnregisterBegin(object sender, UnregisterBeginEventArgs e) => _log.Info("EVENT: UnregisterBegin " + Json.ToJson(e));

        private void OnRegisterComplete(object sender, RegisterCompleteEventArgs e) => _log.Info("EVENT: RegisterComplete " + Json.ToJson(e));

        private void OnRegisterBegin(object sender, RegisterBeginEventArgs e) => _log.Info("EVENT: RegisterBegin " + Json.ToJson(e));

        /// <summary>
        /// Elevation is logged when requested; the entry shows only the event, not whether
        /// elevation later succeeded.
        /// </summary>
        private void OnElevate(object sender, ElevateEventArgs e) => _log.Info("EVENT: Elevate " + Json.ToJson(e));

        private void OnApplyPhaseCount(object sender, ApplyPhaseCountArgs e) => _log.Info("EVENT: ApplyPhaseCount " + Json.ToJson(e));

        private void OnApplyBegin(object sender, ApplyBeginEventArgs e) => _log.Info("EVENT: ApplyBegin " + Json.ToJson(e));

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e) => _log.Info("EVENT: PlanComplete " + Json.ToJson(e));

        private void OnPlanPackageComplete(object sender, PlanPackageCompleteEventArgs e) => _log.Info("EVENT: PlanPackageComplete " + Json.ToJson(e));

        private void OnPlanMsiFeature(object sender, PlanMsiFeatureEventArgs e) => _log.Info("EVENT: PlanMsiFeature " + Json.ToJson(e));

        private void OnPlanTargetMsiPackage(object sender, PlanTargetMsiPackageEventArgs e) => _log.Info("EVENT: PlanTargetMsiPackage " + Json.ToJson(e));

        private void OnPlanCompatiblePackage(object sender, PlanCompatiblePackageEventArgs e) => _log.Info("EVENT: PlanCompatiblePackage " + Json.ToJson(e));

        private void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e) => _log.Info("EVENT: PlanPackageBegin " + Json.ToJson(e));

        private void OnPlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e) => _log.Info("EVENT: PlanRelatedBundle " + Json.ToJson(e));

        private void OnPlanBegin(object sender, PlanBeginEventArgs e) => _log.Info("EVENT: PlanBegin " + Json.ToJson(e));

        /// <summary>
        /// DetectComplete closes the detect phase; together with DetectBegin it brackets every
        /// package and bundle entry logged during detection.
        /// </summary>
        private void OnDetectComplete(object sender, DetectCompleteEventArgs e) => _log.Info("EVENT: DetectComplete " + Json.ToJson(e));

        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e) => _log.Info("EVENT: DetectPackageComplete " + Json.ToJson(e));

        private void OnDetectMsiFeature(object sender, DetectMsiFeatureEventArgs e) => _log.Info("EVENT: DetectMsiFeature " + Json.ToJson(e));

        private void OnDetectTargetMsiPackage(object sender, DetectTargetMsiPackageEventArgs e) => _log.Info("EVENT: DetectTargetMsiPackage " + Json.ToJson(e));

        private void OnDetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e) => _log.Info("EVENT: DetectRelatedMsiPackage " + Json.ToJson(e));

        private void OnDetectCompatiblePackage(object sender, DetectCompatiblePackageEventArgs e) => _log.Info("EVENT: DetectCompatiblePackage " + Json.ToJson(e));

        private void OnDetectPackageBegin(object sender, DetectPackageBeginEventArgs e) => _log.Info("EVENT: DetectPackageBegin " + Json.ToJson(e));

        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e) => _log.Info("EVENT: DetectRelatedBundle " + Json.ToJson(e));

        /// <summary>
        /// Runs after DetectBegin in the subscription list; the handler itself does not depend on
        /// that ordering.
        /// </summary>
        private void OnDetectPriorBundle(object sender, DetectPriorBundleEventArgs e) => _log.Info("EVENT: DetectPriorBundle " + Json.ToJson(e));

        private void OnDetectUpdateComplete(object sender, DetectUpdateCompleteEventArgs e) => _log.Info("EVENT: DetectUpdateComplete " + Json.ToJson(e));

        private void OnDetectUpdate(object sender, DetectUpdateEventArgs e) => _log.Info("EVENT: DetectUpdate " + Json.ToJson(e));

        private void OnDetectUpdateBegin(object sender, DetectUpdateBeginEventArgs e) => _log.Info("EVENT: DetectUpdateBegin " + Json.ToJson(e));

        private void OnDetectForwardCompatibleBundle(object sender, DetectForwardCompatibleBundleEventArgs e) => _log.Info("EVENT: DetectForwardCompatibleBundle " + Json.ToJson(e));

        private void OnDetectBegin(object sender, DetectBeginEventArgs e) => _log.Info("EVENT: DetectBegin " + Json.ToJson(e));

        /// <summary>
        /// Logged like every other event; the handler does not respond to the shutdown request in
        /// any way.
        /// </summary>
        private void OnSystemShutdown(object sender, SystemShutdownEventArgs e) => _log.Info("EVENT: SystemShutdown " + Json.ToJson(e));

        private void OnShutdown(object sender, ShutdownEventArgs e) => _log.Info("EVENT: Shutdown " + Json.ToJson(e));

        /// <summary>
        /// Startup and Shutdown bracket an engine run; their entries appear only if Start was
        /// called before the engine raised them.
        /// </summary>
        private void OnStartup(object sender, StartupEventArgs e) => _log.Info("EVENT: Startup " + Json.ToJson(e));
    }
}
