/*
 * Parameter store read by name one at a time or in bulk, written in bulk or reset, with
 * ParametersChanged carrying a parameter collection.
 */
using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public interface IParameterService
    {
        event Action<IEnumerable<Parameter>> ParametersChanged;

        Parameter GetParameter(ParameterName name);
        IEnumerable<Parameter> GetParameters(IEnumerable<ParameterName> names);
        void SetParameters(IEnumerable<Parameter> parameters);
        void ResetParameters();
    }
}
