/*
 * Base for outgoing events: Type is always "event", and subclasses supply Name and the typed Data.
 */
namespace BrabeZa.BrowserHelper.Handlers.Events;

public abstract class HelperEvent<T>
{
    protected HelperEvent(T data)
    {
        Data = data;
    }

    public string Type => "event";
    public abstract string Name { get; }
    public T Data { get; protected set; }
}
