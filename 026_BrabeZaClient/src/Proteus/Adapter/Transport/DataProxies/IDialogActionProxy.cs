/*
 * Stores and looks up a gRPC UiAction under a string key.
 */
using AppGrpc = BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IDialogActionProxy
    {
        AppGrpc.UiAction GetAction(string key);
        void SetAction(string key, AppGrpc.UiAction value);
    }
}
