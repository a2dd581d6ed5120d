/*
 * Screen holding one InAppMessage, a HasMessage flag and an OpenAd action.
 */
using Caliburn.Micro;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Options;

namespace BrabeZa.Client.Windows.X3
{
    public interface IAdsViewModel : IScreen
    {
        bool HasMessage { get; }
        InAppMessage Ad { get; }
        void OpenAd();
    }
}
