namespace BrabeZa.Common.Shared.BuildConfig {
    /// <summary>
    /// Members are numbered 0 to 5 in declaration order, so reordering changes any stored or
    /// compared numeric value.
    /// </summary>
    public enum BuildConfiguration {
        Alpha,
        Beta,
        Debug,
        QaBeta,
        QaRelease,
        Release,
    }

    public interface IBuildConfigurationHelper {
        BuildConfiguration BuildConfig { get; }
        bool IsDebug { get; }
        bool IsBeta { get; }
        bool IsAlpha { get; }
        bool IsRelease { get; }
        bool IsQaRelease { get; }
        bool IsQaBeta { get; }
        /// <summary>
        /// Covers build kinds outside the plain release channel; the exact set is decided by the
        /// implementation.
        /// </summary>
        bool IsPreReleaseBuild { get; }
        bool IsMsStore { get; }
        string GetEnvironmentName();
    }
}
