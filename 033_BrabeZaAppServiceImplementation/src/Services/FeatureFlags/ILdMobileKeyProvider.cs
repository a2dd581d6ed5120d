/*
 * Supplies the LaunchDarkly mobile key string.
 */
namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public interface ILdMobileKeyProvider
    {
        string GetMobileKey();
    }
}
