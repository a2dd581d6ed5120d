/*
 * Holds the data for a connect request, all of it read-only; every constructor argument is
 * optional, Ip and name default to empty strings, and name is stored as CountryName.
 */
namespace BrabeZa.BrowserHelper.Handlers.Connection;

public class ConnectCommand : IBrowserCommand
{
    public const string Name = "Connect";

    public ConnectCommand(string? id = null, string? countryCode = null, bool isDip = false, string ip = "",
        string name = "")
    {
        Id = id;
        CountryCode = countryCode;
        IsDip = isDip;
        Ip = ip;
        CountryName = name;
    }

    public string? Id { get; }
    public string? CountryCode { get; }
    public bool IsDip { get; }
    public string Ip { get; }
    public string CountryName { get; }
}
