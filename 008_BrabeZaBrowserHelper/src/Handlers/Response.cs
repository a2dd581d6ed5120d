/*
 * Generic envelope that pairs a response name and a ResponseType with a typed payload for the
 * browser.
 */
namespace BrabeZa.BrowserHelper.Handlers;

public class Response<T>
{
    public Response(string name, ResponseType type, T data)
    {
        Name = name;
        Type = type;
        Data = data;
    }

    public string Name { get; }
    public ResponseType Type { get; }
    public T Data { get; }
}
