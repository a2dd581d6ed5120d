using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IStateProxy
    {
        /// <summary>
        /// The service state as the App Service's activation and connection streams give it.
        /// </summary>
        IValueObservable<BrabeZa.Client.Engine.Dto.ServiceStateChangedData> State { get; }
        void ResetState();
    }
}
