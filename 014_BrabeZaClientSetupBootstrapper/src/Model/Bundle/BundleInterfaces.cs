using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    /// <summary>
    /// What detection found, before the user or the command picked a bundle action.
    /// </summary>
    public enum DetectAction
    {
        Install,
        Upgrade,
        Maintenance,
        Repair,
        Uninstall,
    }

    public enum BundleAction
    {
        Install,
        Upgrade,
        Repair,
        Uninstall,
    }

    public enum MaintenanceAction
    {
        Repair,
        Uninstall,
    }

    /// <summary>
    /// Which package the progress screen is installing.
    /// </summary>
    public enum ProgressType
    {
        App,
        VcRedist,
        NetCore,
    }

    public interface IBundleStateService
    {
        BundleAction? Action { get; set; }

        BundleState State { get; set; }
    }

    public interface IDetector
    {
        void Detect();
    }

    public interface IPlanner
    {
        void Plan(DetectAction action);
    }

    public interface IApplier
    {
        void Apply();
    }

    public interface IProgress
    {
        void Start();
    }

    public interface IBundleControl
    {
        /// <summary>
        /// Waits while paused, then tells whether the user cancelled.
        /// </summary>
        bool CheckCancel();

        bool IsCancelled { get; }

        void Pause();

        void Continue();

        void Cancel();
    }

    public interface INetCorePackage
    {
        RequestState Plan(string packageId, BundleAction action);
    }
}
