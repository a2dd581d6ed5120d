/*
 * Converts the settings list to and from JSON with Newtonsoft.Json and the injected
 * ParametersJsonConverter.
 */
using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using Newtonsoft.Json;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public class ParametersJsonSerializer : IParametersJsonSerializer
    {
        private readonly ParametersJsonConverter _converter;

        public ParametersJsonSerializer(ParametersJsonConverter converter)
        {
            _converter = converter;
        }

        public string Serialize(IEnumerable<Parameter> value)
        {
            return JsonConvert.SerializeObject(value, _converter);
        }

        public IEnumerable<Parameter> Deserialize(string text)
        {
            // JSON that yields null, such as the text null, raises InvalidOperationException.
            // ParameterService catches load errors and falls back to the defaults.
            return JsonConvert.DeserializeObject<IEnumerable<Parameter>>(text, _converter) ?? throw new InvalidOperationException($"Failed to deserialize {text}.");
        }
    }
}
