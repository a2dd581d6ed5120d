/*
 * Lets callers pass parameters as separate arguments instead of building a collection first.
 */
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public static class ParameterServiceExtensions
    {
        public static void SetParameters(this IParameterService parameterService, params Parameter[] parameters)
        {
            parameterService.SetParameters(parameters);
        }
    }
}
