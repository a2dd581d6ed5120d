/*
 * City, country code, country and region strings compared by value. Equals and GetHashCode both
 * use all four fields, and Clone returns a new instance holding the same strings.
 */
using System;

namespace BrabeZa.Client.Engine.Services
{
    public class GeoLocationInfo : ICloneable
    {
        public GeoLocationInfo(string city, string countryCode, string country, string region)
        {
            City = city;
            CountryCode = countryCode;
            Country = country;
            Region = region;
        }

        public string City { get; set; }

        public string CountryCode { get; set; }

        public string Country { get; set; }

        public string Region { get; set; }

        public object Clone()
        {
            return new GeoLocationInfo(City, CountryCode, Country, Region);
        }

        protected bool Equals(GeoLocationInfo other)
        {
            // string.Equals treats two nulls as equal, so instances missing the same fields
            // compare equal.
            return string.Equals(City, other.City) && string.Equals(CountryCode, other.CountryCode) && string.Equals(Country, other.Country) && string.Equals(Region, other.Region);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type check, so a subclass instance never equals a base instance even when
            // all fields match.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((GeoLocationInfo) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap on overflow instead of throwing. Each field is
            // folded in as hash*397 XOR field hash, with null counting as 0. The setters are
            // public, so changing a field after the instance is used as a hash key changes its
            // hash.
            unchecked
            {
                var hashCode = (City != null ? City.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (CountryCode != null ? CountryCode.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Country != null ? Country.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Region != null ? Region.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
