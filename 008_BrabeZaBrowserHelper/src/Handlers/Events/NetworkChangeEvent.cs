/*
 * Event whose payload is a plain string, sent under the name "NetworkChange".
 */
namespace BrabeZa.BrowserHelper.Handlers.Events;

public class NetworkChangeEvent : HelperEvent<string>
{
    public NetworkChangeEvent(string networkChangeData)
        : base(networkChangeData)
    {
        Data = networkChangeData;
    }

    public override string Name => "NetworkChange";
}
