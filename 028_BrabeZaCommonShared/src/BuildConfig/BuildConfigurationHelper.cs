namespace BrabeZa.Common.Shared.BuildConfig {
    /// <summary>
    /// The build kind of this build: Debug for a debug build, else Release.
    /// </summary>
    public class BuildConfigurationHelper : IBuildConfigurationHelper {
#if DEBUG
        public BuildConfiguration BuildConfig => BuildConfiguration.Debug;
#else
        public BuildConfiguration BuildConfig => BuildConfiguration.Release;
#endif

        public bool IsDebug => BuildConfig == BuildConfiguration.Debug;
        public bool IsBeta => BuildConfig == BuildConfiguration.Beta;
        public bool IsAlpha => BuildConfig == BuildConfiguration.Alpha;
        public bool IsRelease => BuildConfig == BuildConfiguration.Release;
        public bool IsQaRelease => BuildConfig == BuildConfiguration.QaRelease;
        public bool IsQaBeta => BuildConfig == BuildConfiguration.QaBeta;
        public bool IsPreReleaseBuild => IsAlpha || IsBeta || IsQaBeta;
        public bool IsMsStore => false;

        /// <summary>
        /// The kind's first name (Debug, Release, Beta rather than their other names).
        /// </summary>
        public string GetEnvironmentName() {
            switch (BuildConfig) {
                case BuildConfiguration.Debug:
                    return nameof(BuildConfiguration.Debug);
                case BuildConfiguration.Release:
                    return nameof(BuildConfiguration.Release);
                case BuildConfiguration.Beta:
                    return nameof(BuildConfiguration.Beta);
                default:
                    return BuildConfig.ToString();
            }
        }
    }

    public static class BuildConfigurationExtensions {
        /// <summary>
        /// Builds that never reach customers.
        /// </summary>
        public static bool IsInternal(this BuildConfiguration config) {
            return config == BuildConfiguration.Debug || config == BuildConfiguration.Alpha
                || config == BuildConfiguration.QaBeta || config == BuildConfiguration.QaRelease;
        }

        /// <summary>
        /// Customer builds, where logging follows the user's EnableLogging setting.
        /// </summary>
        public static bool HasOptionalLogging(this BuildConfiguration config) {
            return config == BuildConfiguration.Beta || config == BuildConfiguration.Release;
        }
    }
}
