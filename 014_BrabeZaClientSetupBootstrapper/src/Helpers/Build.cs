/*
 * Six named build kinds: Alpha, Beta, Debug, QABeta, QARelease and Release.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.Helpers
{
    public enum Build
    {
        Alpha,
        Beta,
        Debug,
        QABeta,
        QARelease,
        Release,
    }
}
