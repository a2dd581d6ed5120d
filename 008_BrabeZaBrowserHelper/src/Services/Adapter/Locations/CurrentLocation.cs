/*
 * Immutable record of the currently selected location, with every value set once by the
 * constructor and exposed through read-only properties.
 */
namespace BrabeZa.BrowserHelper.Services.Adapter.Locations
{
    public class CurrentLocation
    {
        /// <summary>
        /// When callers leave out the last two arguments, IsDip is false and Ip is an empty string
        /// rather than null.
        /// </summary>
        public CurrentLocation(
            string id,
            string name,
            bool isCountry,
            string country,
            string countryCode,
            bool isSmartLocation,
            bool isDip = false,
            string ip = "")
        {
            Id = id;
            Name = name;
            IsCountry = isCountry;
            Country = country;
            CountryCode = countryCode;
            IsSmartLocation = isSmartLocation;
            IsDip = isDip;
            Ip = ip;
        }

        public string Id { get; }
        public string Name { get; }
        public bool IsCountry { get; }
        public string Country { get; }
        public string CountryCode { get; }
        public bool IsSmartLocation { get; }
        public bool IsDip { get; }
        public string Ip { get; }
    }
}
