/*
 * Lists the outcomes a connect, restart or location change reports.
 */
namespace BrabeZa.AppService.Implementation.Vpn
{
    public enum VpnConnectionResult
    {
        Success,
        Cancelled,
        Error,
        NoEndpoint,
        NoEndpointLeft,
        ConnectionSetupError,
        ConnectionDroppedError
    }
}
