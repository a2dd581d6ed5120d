/*
 * Converts a sequence of Parameter messages to and from a single JSON object whose keys are the
 * names of ParameterOneofCase values. When writing, each parameter becomes one property named by
 * its ParameterCase, holding the value of the Parameter property with the same name. When reading,
 * each case name found in the object produces a new Parameter with that one property set, in the
 * enum's order rather than the JSON's order. Values that fail to convert or set are logged as
 * warnings and skipped rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Logging;
using System.Reflection;

namespace BrabeZa.AppService.Grpc.Parameters
{
    public class ParametersJsonConverter : JsonConverter<IEnumerable<Parameter>>
    {
        private readonly ILogger<ParametersJsonConverter> _logger;

        public ParametersJsonConverter(ILogger<ParametersJsonConverter> logger)
        {
            _logger = logger;
        }

        public override IEnumerable<Parameter> ReadJson(
            JsonReader reader,
            Type objectType,
            IEnumerable<Parameter> existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            // JObject.Load requires the reader to be on a JSON object; an array or a scalar token
            // makes it throw.
            var json = JObject.Load(reader);
            // None is left out because it marks an unset oneof and has no matching property.
            var values = Enum.GetValues(typeof(Parameter.ParameterOneofCase))
                .Cast<Parameter.ParameterOneofCase>()
                .Except(new[] { Parameter.ParameterOneofCase.None });
            var result = new List<Parameter>();

            foreach (var value in values)
            {
                var key = value.ToString();
                // Keys are matched exactly and case-sensitively; cases absent from the JSON
                // produce no parameter.
                if (!json.TryGetValue(key, out var parameterValue)) continue;

                // Requires each case name to equal a property name on Parameter, which is how a
                // key finds its target type.
                var property = typeof(Parameter).GetProperty(key);
                var propertyType = property.PropertyType;
                object converted;

                try
                {
                    converted = parameterValue.ToObject(propertyType);
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, $"Failed to convert {key} JSON value to the target property type");
                    continue;
                }

                // Each key gets its own Parameter, since one message carries only one oneof value;
                // setting the property selects that case.
                var parameter = new Parameter();

                try
                {
                    property.SetValue(parameter, converted);
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, $"Failed to set {key} value");
                    continue;
                }

                result.Add(parameter);
            }

            return result;
        }

        public override void WriteJson(JsonWriter writer, IEnumerable<Parameter> value, JsonSerializer serializer)
        {
            var json = new JObject();

            // A null sequence is treated as empty and produces "{}".
            var parameters = (value ?? Enumerable.Empty<Parameter>()).ToList();
            // Null entries and entries with no case set (the default, None) are dropped before
            // writing.
            var validParameters = parameters.Where(x => x != null && x.ParameterCase != default).ToList();

            foreach (var writingParameter in validParameters)
            {
                var key = writingParameter.ParameterCase.ToString();
                var parameterValue = typeof(Parameter).GetProperty(key).GetValue(writingParameter);
                JToken jToken;

                try
                {
                    // A null property value is written as a JSON null under its key.
                    jToken = parameterValue != null ? JToken.FromObject(parameterValue) : null;
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, $"Failed to serialize {key} property");
                    continue;
                }

                // JObject.Add throws if the key already exists, so two parameters with the same
                // case make writing fail.
                json.Add(key, jToken);
            }

            json.WriteTo(writer);
        }
    }
}
