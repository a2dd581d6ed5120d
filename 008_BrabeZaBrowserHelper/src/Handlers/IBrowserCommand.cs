namespace BrabeZa.BrowserHelper.Handlers;

/// <summary>
/// Marks a command the extension sends; JsonBrowserCommandConverter builds one from "method" and "params".
/// </summary>
public interface IBrowserCommand
{
}
