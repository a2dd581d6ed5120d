/*
 * Runs an asynchronous test against an endpoint; cancelling it takes a DisconnectReason.
 */
using System.Threading.Tasks;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface IAccdService
    {
        Task RunTestAsync(IVpnEndpoint endpoint);
        void CancelTest(DisconnectReason reason);
    }
}
