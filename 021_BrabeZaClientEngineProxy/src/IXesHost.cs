/*
 * Exposes the JSON-RPC engine service held by an implementing host.
 */
namespace BrabeZa.Client.EngineProxy
{
    public interface IXesHost
    {
        IJsonRpcEngineService Service { get; }
    }
}
