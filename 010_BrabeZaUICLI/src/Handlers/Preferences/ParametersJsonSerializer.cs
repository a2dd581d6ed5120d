/*
 * Converts parameter lists to and from JSON with Newtonsoft.Json. The injected
 * ParametersJsonConverter is passed on both paths, so both directions use the same format.
 */
using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using Newtonsoft.Json;

namespace BrabeZa.UI.CLI.Handlers.Preferences;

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

    public IEnumerable<Parameter>? Deserialize(string text)
    {
        // JSON that yields null, such as the literal null, throws with the input text in the
        // message instead of returning null.
        return JsonConvert.DeserializeObject<IEnumerable<Parameter>>(text, _converter)
               ?? throw new InvalidOperationException("Failed to deserialize " + text + ".");
    }
}
