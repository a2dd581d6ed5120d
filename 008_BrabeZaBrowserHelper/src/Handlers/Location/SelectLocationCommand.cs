/*
 * Read-only payload for choosing a location: an Id, IsCountry and IsDip flags, and the Ip, country
 * code and name used when IsDip is set; name is stored as CountryName.
 */
namespace BrabeZa.BrowserHelper.Handlers.Location;

public class SelectLocationCommand : IBrowserCommand
{
    public const string Name = "SelectLocation";

    public SelectLocationCommand(string id, bool isCountry, bool isDip, string ip, string countryCode, string name)
    {
        Id = id;
        IsCountry = isCountry;
        IsDip = isDip;
        Ip = ip;
        CountryCode = countryCode;
        CountryName = name;
    }

    public string Id { get; }
    public bool IsCountry { get; }
    public bool IsDip { get; }
    public string Ip { get; }
    public string CountryCode { get; }
    public string CountryName { get; }
}
