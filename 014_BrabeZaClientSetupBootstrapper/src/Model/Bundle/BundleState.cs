/*
 * Holds bundle-wide state shared through BundleStateService: testing switches, the requested
 * launch action, install status, the related bundle found and a package id kept for restarts.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    public class TestingSettings
    {
        public bool Crash { get; set; }

        /// <summary>
        /// Read by the bootstrapper's Sentry settings to turn on the SDK's internal logging.
        /// </summary>
        public bool SentryLogging { get; set; }
    }

    public class BundleState
    {
        public TestingSettings Testing { get; set; } = new TestingSettings();

        public LaunchAction CommandAction { get; set; }

        public bool IsAlreadyInstalled { get; set; }

        public RelatedBundle RelatedBundle { get; set; }

        public string RestartPackageId { get; set; }
    }
}
