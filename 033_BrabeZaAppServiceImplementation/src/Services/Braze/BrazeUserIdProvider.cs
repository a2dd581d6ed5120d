using BrabeZa.AppService.Implementation.SharedLibrary;

namespace BrabeZa.AppService.Implementation.Services.Braze
{
    /// <summary>
    /// The Braze user is the VPN subscription; with no subscription (not activated) there is no user.
    /// </summary>
    public class BrazeUserIdProvider : IBrazeUserIdProvider
    {
        private readonly IXcClientManager _xcClientManager;

        public BrazeUserIdProvider(IXcClientManager xcClientManager)
        {
            _xcClientManager = xcClientManager;
        }

        public string GetUserId() => _xcClientManager.GetClient().Subscription?.Id.ToString() ?? string.Empty;
    }
}
