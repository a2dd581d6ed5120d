/*
 * Converts a list of protobuf Place messages to and from JSON for Newtonsoft.Json. When writing,
 * each Place is formatted with the protobuf JsonFormatter, and the serializer writes the resulting
 * strings as one JSON array. When reading, a JSON array is loaded and each element's text is
 * parsed back into a Place with the protobuf JsonParser.
 */
using BrabeZa.AppService.Grpc;
using Google.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BrabeZa.AppService.Implementation.Vpn.RecentLocation
{
    [ExcludeFromCodeCoverage]
    class RecentLocationJsonConverter : JsonConverter<IEnumerable<Place>>
    {
        public override void WriteJson(JsonWriter writer, IEnumerable<Place> value, JsonSerializer serializer)
        {
            var recentLocations = from location in value
                                  select JsonFormatter.Default.Format(location);
            
            serializer.Serialize(writer, recentLocations);
        }

        public override IEnumerable<Place> ReadJson(JsonReader reader, System.Type objectType, IEnumerable<Place> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            var result = new List<Place>();
            
            // JArray.Load expects the reader to be on an array. A non-array input is not caught in
            // this method, so the exception reaches the caller.
            var recentLocations = JArray.Load(reader);
            
            foreach (var recentLocation in recentLocations)
            {
                try
                {
                    // Deserialize string like "{\"id\":38,\"name\":\"USA - Denver\",\"country\":{\"code\":\"US\",\"name\":\"United States\"},\"region\":\"\",\"city\":\"Denver\",\"geoDistanceMiles\":0,\"serial\":\"us211-balanced\"}" into Place
                    Place location = JsonParser.Default.Parse<Place>(recentLocation.ToString());
                    result.Add(location);
                }
                catch (System.Exception)
                {
                    // An element that fails to parse is dropped without logging. The returned list
                    // can therefore be shorter than the stored array, and it is empty if no
                    // element parses.
                    continue;
                }
            }

            return result;
        }
    }
}
