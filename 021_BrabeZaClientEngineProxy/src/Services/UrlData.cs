/*
 * Immutable pair of a website string and a referral string, fixed at construction.
 */
namespace BrabeZa.Client.EngineProxy.Services
{
    public class UrlData
    {
        public UrlData(string website, string referral)
        {
            Website = website;
            Referral = referral;
        }

        public string Website { get; }

        public string Referral { get; }
    }
}
