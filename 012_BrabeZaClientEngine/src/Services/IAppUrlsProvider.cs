/*
 * Contract for building and holding the client's IAppUrls; AppUrlsProvider leaves Urls null until
 * BuildDefaultUrls or BuildUrls runs.
 */
using System;

namespace BrabeZa.Client.Engine.Services
{
    public interface IAppUrlsProvider
    {
        IAppUrls Urls { get; set; }
        Uri DefaultRootUrl { get; }
        string DefaultReferral { get; }
        string DefaultReferralUriFromAccountsTab { get; }
        void BuildDefaultUrls();
        void BuildUrls(string root, string referral);
    }
}
