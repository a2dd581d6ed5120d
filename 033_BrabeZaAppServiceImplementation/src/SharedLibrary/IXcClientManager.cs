/*
 * Hands out the current client adapter, switches the API host by options and sends the
 * setup-devices email. It is disposable, and its options are read-only here, unlike on the
 * adapter.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface IXcClientManager : IDisposable
    {
        ApiEndpointOptions CurrentEnvironmentOptions { get; }

        IWindowsClientAdapter GetClient();

        void SwitchApiHost(ApiEndpointOptions apiEndpointOptions);
        Task<SendSetupDevicesEmailReply> SendSetupDevicesEmailAsync();
    }
}
