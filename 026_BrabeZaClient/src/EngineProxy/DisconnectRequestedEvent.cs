/*
 * Defines an empty event class whose instances carry no data.
 */
namespace BrabeZa.Client.EngineProxy
{
    public class DisconnectRequestedEvent
    {
        public DisconnectRequestedEvent()
        {
        }
    }
}
