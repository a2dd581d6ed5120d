namespace BrabeZa.Common.Shared.BuildConfig {
    /// <summary>
    /// Members are numbered from 0 in declaration order, so reordering changes any stored or
    /// compared numeric value.
    /// </summary>
    public enum BuildConfiguration {
        Alpha,
        Beta,
        Debug,
        QaBeta,
        QaRelease,
        Release,
        // Kinds the App Service and the UI also name (Braze project, feature flag keys, store builds);
        // the first three are other names of Debug, Release and Beta.
        LocalDebug = Debug,
        ProductionRelease = Release,
        ProductionBeta = Beta,
        Storebuilds = Release + 1,
        CI,
        IntTest,
        IntTestProd,
        Store,
        StoreWindows,
        StoreUWP,
        Inspection,
        Live,
        Staging,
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
