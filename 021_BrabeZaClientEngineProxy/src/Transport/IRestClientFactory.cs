/*
 * Factory contract whose Create returns a RestSharp IRestClient.
 */
using RestSharp;

namespace BrabeZa.Client.EngineProxy.Transport
{
    public interface IRestClientFactory
    {
        IRestClient Create();
    }
}
