using System.Reflection;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Services.Common
{
    /// <summary>
    /// The version of the running program, as reported to Sentry, the feature flags and the API.
    /// </summary>
    public interface IAppVersionHelper
    {
        /// <summary>Four-part version, e.g. 10.2.0.123.</summary>
        string Version { get; }

        /// <summary>Three-part semantic version, e.g. 10.2.0.</summary>
        string SemVer { get; }

        /// <summary>Version with the build kind, e.g. 10.2.0.123-release.</summary>
        string VersionWithBuildFlavor { get; }
    }

    public class AppVersionHelper : IAppVersionHelper
    {
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        public AppVersionHelper(IBuildConfigurationHelper buildConfigurationHelper)
        {
            _buildConfigurationHelper = buildConfigurationHelper;
        }

        private static System.Version AssemblyVersion =>
            (Assembly.GetEntryAssembly() ?? typeof(AppVersionHelper).Assembly).GetName().Version ?? new System.Version(0, 0, 0, 0);

        public string Version => AssemblyVersion.ToString(4);

        public string SemVer => AssemblyVersion.ToString(3);

        public string VersionWithBuildFlavor => $"{Version}-{_buildConfigurationHelper.GetEnvironmentName().ToLowerInvariant()}";
    }
}
