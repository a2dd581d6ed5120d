/*
 * Contract exposing a health flag and an initialization step.
 */
namespace BrabeZa.VpnService.Implementation.Lightway
{
    public interface ILightwayHealthChecker
    {
        bool Healthy { get;}

        void Initialize();
    }
}
