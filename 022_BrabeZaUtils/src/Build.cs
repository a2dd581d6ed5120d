/*
 * Exposes one static read-only IsDebug flag, which has no initializer and so reads false.
 */
namespace BrabeZa.Utils
{
    public static class Build
    {
        public static readonly bool IsDebug;
    }
}
