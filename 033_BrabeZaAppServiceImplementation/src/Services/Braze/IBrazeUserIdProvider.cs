/*
 * Single-method source of a user id string.
 */
namespace BrabeZa.AppService.Implementation.Services.Braze
{
    public interface IBrazeUserIdProvider
    {
        string GetUserId();
    }
}
