/*
 * Mirrors the WiX Burn engine: the methods the application calls and the callbacks the engine
 * raises. A run goes Detect, then Plan with a LaunchAction, then Apply, and ends with Quit. Each
 * phase raises its own Begin, per-package and Complete events.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper
{
    /// <summary>
    /// The engine calls and events of the bootstrapper application, so that services depend on this
    /// interface rather than on the BootstrapperCore base class.
    /// </summary>
    public interface IWixBootstrapper
    {
        /// <summary>
        /// Holds the launch details the engine passed in, wrapped as IWixCommand.
        /// </summary>
        IWixCommand Command { get; }

        /// <summary>
        /// Engine variables handled as text; FormatString expands references to them.
        /// </summary>
        IWixVariables<string> StringVariables { get; }
        /// <summary>
        /// The same engine variables handled as 64-bit numbers.
        /// </summary>
        IWixVariables<long> NumericVariables { get; }

        /// <summary>
        /// Starts detection, and the results arrive through the Detect events that end with
        /// DetectComplete.
        /// </summary>
        void Detect();
        /// <summary>
        /// Plans the given action, such as Install or Uninstall, from the detected state, and
        /// PlanComplete reports the outcome.
        /// </summary>
        void Plan(LaunchAction action);
        /// <summary>
        /// Runs the plan, and the Cache, Execute and Progress events report its work until
        /// ApplyComplete.
        /// </summary>
        void Apply();
        /// <summary>
        /// Ends the engine, and status becomes the bundle's exit code.
        /// </summary>
        void Quit(int status);
        /// <summary>
        /// Returns the format string with each bracketed variable name, such as [Name], replaced by
        /// that variable's value.
        /// </summary>
        string FormatString(string format);
        /// <summary>
        /// Passes progress on to a parent bundle when this bundle runs embedded, and returns the
        /// engine's answer.
        /// </summary>
        int SendEmbeddedProgress(int progressPercentage, int overallPercentage);
        /// <summary>
        /// Runs an exe that the bundle declares as approved for elevation, with the given
        /// arguments; LaunchApprovedExeBegin and LaunchApprovedExeComplete report it.
        /// </summary>
        void LaunchApprovedExe(IntPtr hwndParent, string approvedExeForElevationId, string arguments);
        /// <summary>
        /// Gives the engine a local path for a payload of a package or container.
        /// </summary>
        void SetLocalSource(string packageOrContainerId, string payloadId, string path);
        /// <summary>
        /// Writes a line to the bundle log at the given level.
        /// </summary>
        void Log(LogLevel level, string message);

        event EventHandler<StartupEventArgs> Startup;
        event EventHandler<ShutdownEventArgs> Shutdown;
        /// <summary>
        /// Raised when Windows is shutting down or the user is signing off while the bundle runs.
        /// </summary>
        event EventHandler<SystemShutdownEventArgs> SystemShutdown;
        event EventHandler<DetectBeginEventArgs> DetectBegin;
        event EventHandler<DetectForwardCompatibleBundleEventArgs> DetectForwardCompatibleBundle;
        event EventHandler<DetectUpdateBeginEventArgs> DetectUpdateBegin;
        event EventHandler<DetectUpdateEventArgs> DetectUpdate;
        event EventHandler<DetectUpdateCompleteEventArgs> DetectUpdateComplete;
        event EventHandler<DetectPriorBundleEventArgs> DetectPriorBundle;
        /// <summary>
        /// Reports each bundle related to this one that is found on the machine, with how it
        /// relates to this one.
        /// </summary>
        event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
        event EventHandler<DetectPackageBeginEventArgs> DetectPackageBegin;
        event EventHandler<DetectCompatiblePackageEventArgs> DetectCompatiblePackage;
        event EventHandler<DetectRelatedMsiPackageEventArgs> DetectRelatedMsiPackage;
        event EventHandler<DetectTargetMsiPackageEventArgs> DetectTargetMsiPackage;
        event EventHandler<DetectMsiFeatureEventArgs> DetectMsiFeature;
        event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
        /// <summary>
        /// Ends detection, and its status carries the result code.
        /// </summary>
        event EventHandler<DetectCompleteEventArgs> DetectComplete;
        event EventHandler<PlanBeginEventArgs> PlanBegin;
        event EventHandler<PlanRelatedBundleEventArgs> PlanRelatedBundle;
        event EventHandler<PlanPackageBeginEventArgs> PlanPackageBegin;
        event EventHandler<PlanCompatiblePackageEventArgs> PlanCompatiblePackage;
        event EventHandler<PlanTargetMsiPackageEventArgs> PlanTargetMsiPackage;
        event EventHandler<PlanMsiFeatureEventArgs> PlanMsiFeature;
        event EventHandler<PlanPackageCompleteEventArgs> PlanPackageComplete;
        /// <summary>
        /// Ends planning; nothing changes on the machine until Apply is called.
        /// </summary>
        event EventHandler<PlanCompleteEventArgs> PlanComplete;
        /// <summary>
        /// The events from here through ApplyComplete belong to Apply: elevation, registration,
        /// caching, execution and progress.
        /// </summary>
        event EventHandler<ApplyBeginEventArgs> ApplyBegin;
        event EventHandler<ApplyPhaseCountArgs> ApplyPhaseCount;
        /// <summary>
        /// Raised when the engine needs to elevate for per-machine work.
        /// </summary>
        event EventHandler<ElevateEventArgs> Elevate;
        event EventHandler<RegisterBeginEventArgs> RegisterBegin;
        event EventHandler<RegisterCompleteEventArgs> RegisterComplete;
        event EventHandler<UnregisterBeginEventArgs> UnregisterBegin;
        event EventHandler<UnregisterCompleteEventArgs> UnregisterComplete;
        event EventHandler<CacheBeginEventArgs> CacheBegin;
        event EventHandler<CachePackageBeginEventArgs> CachePackageBegin;
        event EventHandler<CacheAcquireBeginEventArgs> CacheAcquireBegin;
        event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;
        /// <summary>
        /// Raised when a payload is not at its source, so that the handler can supply a local path
        /// or let it be downloaded.
        /// </summary>
        event EventHandler<ResolveSourceEventArgs> ResolveSource;
        event EventHandler<CacheAcquireCompleteEventArgs> CacheAcquireComplete;
        event EventHandler<CacheVerifyBeginEventArgs> CacheVerifyBegin;
        event EventHandler<CacheVerifyCompleteEventArgs> CacheVerifyComplete;
        event EventHandler<CachePackageCompleteEventArgs> CachePackageComplete;
        event EventHandler<CacheCompleteEventArgs> CacheComplete;
        event EventHandler<ExecuteBeginEventArgs> ExecuteBegin;
        event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin;
        event EventHandler<ExecutePatchTargetEventArgs> ExecutePatchTarget;
        /// <summary>
        /// Raised on a package or engine error, and the handler's Result chooses whether to retry,
        /// ignore or cancel.
        /// </summary>
        event EventHandler<ErrorEventArgs> Error;
        /// <summary>
        /// Carries the package and overall percentages during Apply.
        /// </summary>
        event EventHandler<ProgressEventArgs> Progress;
        event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage;
        /// <summary>
        /// Raised when files a package must replace are held open by other processes.
        /// </summary>
        event EventHandler<ExecuteFilesInUseEventArgs> ExecuteFilesInUse;
        event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;
        event EventHandler<ExecuteCompleteEventArgs> ExecuteComplete;
        event EventHandler<RestartRequiredEventArgs> RestartRequired;
        /// <summary>
        /// Ends Apply, and Status and Restart report the outcome.
        /// </summary>
        event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
        event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
        event EventHandler<LaunchApprovedExeBeginArgs> LaunchApprovedExeBegin;
        event EventHandler<LaunchApprovedExeCompleteArgs> LaunchApprovedExeComplete;
    }
}
