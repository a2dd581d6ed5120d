/*
 * Converts App Service parameters to JSON text and back; Deserialize may return null.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.UI.CLI.Handlers.Preferences;

public interface IParametersJsonSerializer
{
    string Serialize(IEnumerable<Parameter> value);
    IEnumerable<Parameter>? Deserialize(string text);
}
