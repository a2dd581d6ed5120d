namespace BrabeZa.Client.Setup.Shared
{
    /// <summary>
    /// Kinds of build of the installer.
    /// </summary>
    public enum Build
    {
        Alpha,
        Beta,
        Debug,
        QABeta,
        QARelease,
        Release,
    }

    public static class Config
    {
        /// <summary>
        /// The kind of this build: Debug for a debug build, else Release.
        /// </summary>
#if DEBUG
        public static Build Build => Build.Debug;
#else
        public static Build Build => Build.Release;
#endif
    }

    public static class BuildExtensions
    {
        /// <summary>
        /// Every kind but Release is a testing build.
        /// </summary>
        public static bool IsTesting(this Build build)
        {
            return build != Build.Release;
        }

        public static bool IsDebug(this Build build)
        {
            return build == Build.Debug;
        }
    }
}
