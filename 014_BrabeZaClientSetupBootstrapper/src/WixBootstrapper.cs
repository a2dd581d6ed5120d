/*
 * Hosts the managed bootstrapper application that the WiX Burn engine loads and adapts it to the
 * IWixBootstrapper interface. Run is the engine's entry call: for testing builds it first routes
 * library logging to the engine, then builds a dependency injection container that receives this
 * instance and a UI flag, starts the event logger and hands off to IDetector. Methods such as
 * Plan, Apply, Quit and FormatString forward straight to the inherited Engine object, and each
 * event declared here is wired to the inherited base event of the same name. Command and the two
 * variable properties create a new wrapper on every access.
 */
using Common.Logging;
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

namespace BrabeZa.Client.Setup.Bootstrapper
{
    public class WixBootstrapper : BootstrapperApplication, IWixBootstrapper
    {
        /// <summary>
        /// Only detection is started here; planning and applying are left to whoever later calls
        /// Plan and Apply on this object.
        /// </summary>
        protected override void Run()
        {
            // Only testing builds replace the Common.Logging adapter; other builds leave
            // LogManager with whatever adapter it already has.
            if (Shared.Config.Build.IsTesting())
            {
                LogManager.Adapter = new BootstrapperLoggerFactoryAdapter(this);
            }

            // The flag is true for Full and Passive display, which are the modes that show UI. It
            // is false for None and Embedded.
            var withUi = Command.Display == Display.Full || Command.Display == Display.Passive;
            // The calls nest, so Create runs first and Build last, and this instance and withUi
            // are passed in before any service is resolved.
            var container = Container.Build(Container.Initialize(Container.Create(), this, withUi));
            // GetRequiredService throws if a type is not registered, so a missing registration
            // fails here rather than later; Start runs before detection is requested.
            container.GetRequiredService<IBootstrapperEventLogger>().Start();
            container.GetRequiredService<IDetector>().Detect();
        }

        /// <summary>
        /// The explicit implementation is needed because the base class already has a Command
        /// property of another type; each read wraps it in a new WixCommand, so callers get a fresh
        /// object each time.
        /// </summary>
        IWixCommand IWixBootstrapper.Command => new WixCommand(Command);

        /// Other methods
        public void Detect() { Engine.Detect(); }
        /// <summary>
        /// These calls pass their arguments to the engine unchanged with no checks here; the engine
        /// then raises the matching Detect, Plan or Apply events wired below.
        /// </summary>
        public void Plan(LaunchAction action) { Engine.Plan(action); }

        /// <summary>
        /// IntPtr.Zero is the parent window handle, so the engine is given no owner window for any
        /// prompt it shows during apply.
        /// </summary>
        public void Apply() { Engine.Apply(IntPtr.Zero); }
        /// <summary>
        /// status becomes the bundle's exit code as given.
        /// </summary>
        public void Quit(int status) { Engine.Quit(status); }

        /// <summary>
        /// Each access builds a new wrapper around the engine's variable accessor for that type, so
        /// holding one wrapper avoids repeated allocation.
        /// </summary>
        public IWixVariables<string> StringVariables => new WixVariables<string>(Engine.StringVariables);
        public IWixVariables<long> NumericVariables => new WixVariables<long>(Engine.NumericVariables);

        /// <summary>
        /// The engine expands bracketed variable references such as [InstallFolder] in format using
        /// current bundle variable values.
        /// </summary>
        public string FormatString(string format) { return Engine.FormatString(format); }

        /// <summary>
        /// Both percentages go to the engine as given, and the engine's int result is returned
        /// unchanged.
        /// </summary>
        public int SendEmbeddedProgress(int progressPercentage, int overallPercentage)
        {
            return Engine.SendEmbeddedProgress(progressPercentage, overallPercentage);
        }

        /// <summary>
        /// approvedExeForElevationId must name an approved executable declared in the bundle;
        /// hwndParent is passed on as the owner window.
        /// </summary>
        public void LaunchApprovedExe(IntPtr hwndParent, string approvedExeForElevationId, string arguments)
        {
            Engine.LaunchApprovedExe(hwndParent, approvedExeForElevationId, arguments);
        }

        /// <summary>
        /// Points the engine at path as the local source for the given package or container
        /// payload.
        /// </summary>
        public void SetLocalSource(string packageOrContainerId, string payloadId, string path)
        {
            Engine.SetLocalSource(packageOrContainerId, payloadId, path);
        }

        /// <summary>
        /// Writes to the engine's own log at the chosen level.
        /// </summary>
        public void Log(LogLevel level, string message)
        {
            Engine.Log(level, message);
        }

        private void LogUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Engine.Log(LogLevel.Error, "Unhandled exception" + Environment.NewLine + e.ExceptionObject.ToString());
        }

        /// Supporting events
        event EventHandler<StartupEventArgs> IWixBootstrapper.Startup { add { Startup += value; } remove { Startup -= value; } }
        /// <summary>
        /// Each explicit event's add and remove go straight to the inherited event of the same
        /// name, so a handler attached through IWixBootstrapper is called by the base class exactly
        /// like one attached directly, and removing it through the interface removes it from the
        /// base event.
        /// </summary>
        event EventHandler<ShutdownEventArgs> IWixBootstrapper.Shutdown { add { Shutdown += value; } remove { Shutdown -= value; } }
        event EventHandler<SystemShutdownEventArgs> IWixBootstrapper.SystemShutdown { add { SystemShutdown += value; } remove { SystemShutdown -= value; } }

        /// Detect events
        event EventHandler<DetectBeginEventArgs> IWixBootstrapper.DetectBegin { add { DetectBegin += value; } remove { DetectBegin -= value; } }
        /// <summary>
        /// The engine raises the detect events after Detect is called, ending with DetectComplete.
        /// </summary>
        event EventHandler<DetectForwardCompatibleBundleEventArgs> IWixBootstrapper.DetectForwardCompatibleBundle { add { DetectForwardCompatibleBundle += value; } remove { DetectForwardCompatibleBundle -= value; } }
        event EventHandler<DetectUpdateBeginEventArgs> IWixBootstrapper.DetectUpdateBegin { add { DetectUpdateBegin += value; } remove { DetectUpdateBegin -= value; } }
        event EventHandler<DetectUpdateEventArgs> IWixBootstrapper.DetectUpdate { add { DetectUpdate += value; } remove { DetectUpdate -= value; } }
        event EventHandler<DetectUpdateCompleteEventArgs> IWixBootstrapper.DetectUpdateComplete { add { DetectUpdateComplete += value; } remove { DetectUpdateComplete -= value; } }
        event EventHandler<DetectPriorBundleEventArgs> IWixBootstrapper.DetectPriorBundle { add { DetectPriorBundle += value; } remove { DetectPriorBundle -= value; } }
        event EventHandler<DetectRelatedBundleEventArgs> IWixBootstrapper.DetectRelatedBundle { add { DetectRelatedBundle += value; } remove { DetectRelatedBundle -= value; } }
        event EventHandler<DetectPackageBeginEventArgs> IWixBootstrapper.DetectPackageBegin { add { DetectPackageBegin += value; } remove { DetectPackageBegin -= value; } }
        event EventHandler<DetectCompatiblePackageEventArgs> IWixBootstrapper.DetectCompatiblePackage { add { DetectCompatiblePackage += value; } remove { DetectCompatiblePackage -= value; } }
        event EventHandler<DetectRelatedMsiPackageEventArgs> IWixBootstrapper.DetectRelatedMsiPackage { add { DetectRelatedMsiPackage += value; } remove { DetectRelatedMsiPackage -= value; } }
        event EventHandler<DetectTargetMsiPackageEventArgs> IWixBootstrapper.DetectTargetMsiPackage { add { DetectTargetMsiPackage += value; } remove { DetectTargetMsiPackage -= value; } }
        event EventHandler<DetectMsiFeatureEventArgs> IWixBootstrapper.DetectMsiFeature { add { DetectMsiFeature += value; } remove { DetectMsiFeature -= value; } }
        event EventHandler<DetectPackageCompleteEventArgs> IWixBootstrapper.DetectPackageComplete { add { DetectPackageComplete += value; } remove { DetectPackageComplete -= value; } }
        event EventHandler<DetectCompleteEventArgs> IWixBootstrapper.DetectComplete { add { DetectComplete += value; } remove { DetectComplete -= value; } }

        /// Plan events
        event EventHandler<PlanBeginEventArgs> IWixBootstrapper.PlanBegin { add { PlanBegin += value; } remove { PlanBegin -= value; } }
        /// <summary>
        /// The plan events follow a call to Plan, ending with PlanComplete.
        /// </summary>
        event EventHandler<PlanRelatedBundleEventArgs> IWixBootstrapper.PlanRelatedBundle { add { PlanRelatedBundle += value; } remove { PlanRelatedBundle -= value; } }
        event EventHandler<PlanPackageBeginEventArgs> IWixBootstrapper.PlanPackageBegin { add { PlanPackageBegin += value; } remove { PlanPackageBegin -= value; } }
        event EventHandler<PlanCompatiblePackageEventArgs> IWixBootstrapper.PlanCompatiblePackage { add { PlanCompatiblePackage += value; } remove { PlanCompatiblePackage -= value; } }
        event EventHandler<PlanTargetMsiPackageEventArgs> IWixBootstrapper.PlanTargetMsiPackage { add { PlanTargetMsiPackage += value; } remove { PlanTargetMsiPackage -= value; } }
        event EventHandler<PlanMsiFeatureEventArgs> IWixBootstrapper.PlanMsiFeature { add { PlanMsiFeature += value; } remove { PlanMsiFeature -= value; } }
        event EventHandler<PlanPackageCompleteEventArgs> IWixBootstrapper.PlanPackageComplete { add { PlanPackageComplete += value; } remove { PlanPackageComplete -= value; } }
        event EventHandler<PlanCompleteEventArgs> IWixBootstrapper.PlanComplete { add { PlanComplete += value; } remove { PlanComplete -= value; } }

        /// Apply events
        event EventHandler<ApplyBeginEventArgs> IWixBootstrapper.ApplyBegin { add { ApplyBegin += value; } remove { ApplyBegin -= value; } }
        /// <summary>
        /// The apply events, from ApplyBegin to ApplyComplete, cover registration, caching and
        /// execution after Apply is called.
        /// </summary>
        event EventHandler<ApplyPhaseCountArgs> IWixBootstrapper.ApplyPhaseCount { add { ApplyPhaseCount += value; } remove { ApplyPhaseCount -= value; } }
        event EventHandler<ElevateEventArgs> IWixBootstrapper.Elevate { add { Elevate += value; } remove { Elevate -= value; } }
        event EventHandler<RegisterBeginEventArgs> IWixBootstrapper.RegisterBegin { add { RegisterBegin += value; } remove { RegisterBegin -= value; } }
        event EventHandler<RegisterCompleteEventArgs> IWixBootstrapper.RegisterComplete { add { RegisterComplete += value; } remove { RegisterComplete -= value; } }
        event EventHandler<UnregisterBeginEventArgs> IWixBootstrapper.UnregisterBegin { add { UnregisterBegin += value; } remove { UnregisterBegin -= value; } }
        event EventHandler<UnregisterCompleteEventArgs> IWixBootstrapper.UnregisterComplete { add { UnregisterComplete += value; } remove { UnregisterComplete -= value; } }
        event EventHandler<CacheBeginEventArgs> IWixBootstrapper.CacheBegin { add { CacheBegin += value; } remove { CacheBegin -= value; } }
        event EventHandler<CachePackageBeginEventArgs> IWixBootstrapper.CachePackageBegin { add { CachePackageBegin += value; } remove { CachePackageBegin -= value; } }
        event EventHandler<CacheAcquireBeginEventArgs> IWixBootstrapper.CacheAcquireBegin { add { CacheAcquireBegin += value; } remove { CacheAcquireBegin -= value; } }
        event EventHandler<CacheAcquireProgressEventArgs> IWixBootstrapper.CacheAcquireProgress { add { CacheAcquireProgress += value; } remove { CacheAcquireProgress -= value; } }
        /// <summary>
        /// ResolveSource lets a handler supply a missing payload location, which can be set through
        /// SetLocalSource.
        /// </summary>
        event EventHandler<ResolveSourceEventArgs> IWixBootstrapper.ResolveSource { add { ResolveSource += value; } remove { ResolveSource -= value; } }
        event EventHandler<CacheAcquireCompleteEventArgs> IWixBootstrapper.CacheAcquireComplete { add { CacheAcquireComplete += value; } remove { CacheAcquireComplete -= value; } }
        event EventHandler<CacheVerifyBeginEventArgs> IWixBootstrapper.CacheVerifyBegin { add { CacheVerifyBegin += value; } remove { CacheVerifyBegin -= value; } }
        event EventHandler<CacheVerifyCompleteEventArgs> IWixBootstrapper.CacheVerifyComplete { add { CacheVerifyComplete += value; } remove { CacheVerifyComplete -= value; } }
        event EventHandler<CachePackageCompleteEventArgs> IWixBootstrapper.CachePackageComplete { add { CachePackageComplete += value; } remove { CachePackageComplete -= value; } }
        event EventHandler<CacheCompleteEventArgs> IWixBootstrapper.CacheComplete { add { CacheComplete += value; } remove { CacheComplete -= value; } }
        event EventHandler<ExecuteBeginEventArgs> IWixBootstrapper.ExecuteBegin { add { ExecuteBegin += value; } remove { ExecuteBegin -= value; } }
        event EventHandler<ExecutePackageBeginEventArgs> IWixBootstrapper.ExecutePackageBegin { add { ExecutePackageBegin += value; } remove { ExecutePackageBegin -= value; } }
        event EventHandler<ExecutePatchTargetEventArgs> IWixBootstrapper.ExecutePatchTarget { add { ExecutePatchTarget += value; } remove { ExecutePatchTarget -= value; } }
        /// <summary>
        /// Error is raised for package and engine failures during apply; the handler's result tells
        /// the engine how to proceed.
        /// </summary>
        event EventHandler<ErrorEventArgs> IWixBootstrapper.Error { add { Error += value; } remove { Error -= value; } }
        event EventHandler<ProgressEventArgs> IWixBootstrapper.Progress { add { Progress += value; } remove { Progress -= value; } }
        event EventHandler<ExecuteMsiMessageEventArgs> IWixBootstrapper.ExecuteMsiMessage { add { ExecuteMsiMessage += value; } remove { ExecuteMsiMessage -= value; } }
        /// <summary>
        /// ExecuteFilesInUse is raised when files to be replaced are held open by running
        /// processes.
        /// </summary>
        event EventHandler<ExecuteFilesInUseEventArgs> IWixBootstrapper.ExecuteFilesInUse { add { ExecuteFilesInUse += value; } remove { ExecuteFilesInUse -= value; } }
        event EventHandler<ExecutePackageCompleteEventArgs> IWixBootstrapper.ExecutePackageComplete { add { ExecutePackageComplete += value; } remove { ExecutePackageComplete -= value; } }
        event EventHandler<ExecuteCompleteEventArgs> IWixBootstrapper.ExecuteComplete { add { ExecuteComplete += value; } remove { ExecuteComplete -= value; } }
        /// <summary>
        /// RestartRequired reports that a package needs a reboot to finish.
        /// </summary>
        event EventHandler<RestartRequiredEventArgs> IWixBootstrapper.RestartRequired { add { RestartRequired += value; } remove { RestartRequired -= value; } }
        event EventHandler<ApplyCompleteEventArgs> IWixBootstrapper.ApplyComplete { add { ApplyComplete += value; } remove { ApplyComplete -= value; } }

        /// Undocumented events
        event EventHandler<ExecuteProgressEventArgs> IWixBootstrapper.ExecuteProgress { add { ExecuteProgress += value; } remove { ExecuteProgress -= value; } }
        /// <summary>
        /// These two events bracket a LaunchApprovedExe call made through the method above.
        /// </summary>
        event EventHandler<LaunchApprovedExeBeginArgs> IWixBootstrapper.LaunchApprovedExeBegin { add { LaunchApprovedExeBegin += value; } remove { LaunchApprovedExeBegin -= value; } }
        event EventHandler<LaunchApprovedExeCompleteArgs> IWixBootstrapper.LaunchApprovedExeComplete { add { LaunchApprovedExeComplete += value; } remove { LaunchApprovedExeComplete -= value; } }
    }
}
