/*
 * Exposes the default parameters as a read-only collection.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public interface IDefaultParametersProvider
    {
        IReadOnlyCollection<Parameter> Parameters { get; }
    }
}
