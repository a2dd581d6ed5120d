/*
 * Lists Dip subscription ids and refreshes them, reporting success as a bool.
 */
namespace BrabeZa.AppService.Implementation.Services.Dip
{
    internal interface IDipSubscriptionIdProvider
    {
        DipSubscriptionId[] GetDipSubscriptionIds();
        bool RefreshSubscriptions();
    }
}
