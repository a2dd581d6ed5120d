/*
 * Declares an empty event type whose instances carry no data.
 */
namespace BrabeZa.Client.EngineProxy
{
    public class DisconnectRequestedEvent
    {
    }
}
