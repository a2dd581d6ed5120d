/*
 * Serializes parameter sequences to a string and parses them back.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public interface IParametersJsonSerializer
    {
        string Serialize(IEnumerable<Parameter> value);
        IEnumerable<Parameter> Deserialize(string text);
    }
}
