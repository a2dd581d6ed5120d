namespace BrabeZa.BrowserHelper.Handlers;

/// <summary>
/// Kind of a reply, written in snake_case as its "type".
/// </summary>
public enum ResponseType
{
    Error,
    Result,
    Method
}
