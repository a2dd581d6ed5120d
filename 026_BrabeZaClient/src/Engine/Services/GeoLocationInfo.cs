/*
 * Value-like geographic description of a location. Equality compares city, country code, country
 * and region with ordinal string equality. The hash combines the same four fields, so equal
 * instances hash alike.
 */
using System;

namespace BrabeZa.Client.Engine.Services {
    public class GeoLocationInfo : ICloneable {
        public GeoLocationInfo(string city, string countryCode, string country, string region) {
            City = city;
            CountryCode = countryCode;
            Country = country;
            Region = region;
        }

        public string City { get; set; }
        public string CountryCode { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }

        /// <summary>
        /// Builds a new instance from the same four strings; because strings are immutable, the
        /// copy shares nothing it can mutate.
        /// </summary>
        public Object Clone() {
            return new GeoLocationInfo(City, CountryCode, Country, Region);
        }

        protected bool Equals(GeoLocationInfo other) {
            return String.Equals(City, other.City) && String.Equals(CountryCode, other.CountryCode) && String.Equals(Country, other.Country) && String.Equals(Region, other.Region);
        }

        public override bool Equals(Object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // Requires an exact type match, so a derived instance never equals a base instance and
            // Equals stays symmetric.
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((GeoLocationInfo) obj);
        }

        /// <summary>
        /// Multiplies by 397 and then xors in each field, with null fields adding 0; unchecked lets
        /// the product wrap. For example, four null fields give 0.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = (City != null ? City.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (CountryCode != null ? CountryCode.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Country != null ? Country.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Region != null ? Region.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
