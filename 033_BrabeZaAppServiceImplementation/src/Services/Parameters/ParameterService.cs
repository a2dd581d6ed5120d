/*
 * Keeps the current settings in memory, loading them lazily from storage and filling any missing
 * setting from the defaults provider. Writes merge the given parameters over the current list and
 * save the merged list. They then raise ParametersChanged on a thread-pool task with only the
 * passed-in parameters, so SetParameters does not wait for subscribers. The first load and every
 * write share _parametersLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.Common.Shared.Persistence;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public class ParameterService : IParameterService
    {
        private readonly ILogger<ParameterService> _logger;
        private readonly IStorage<IEnumerable<Parameter>> _storage;
        private readonly IDefaultParametersProvider _defaultParametersProvider;
        private IReadOnlyCollection<Parameter> _parameters;
        private object _parametersLock = new object();

        public ParameterService(
            ILogger<ParameterService> logger,
            IStorage<IEnumerable<Parameter>> storage,
            IDefaultParametersProvider defaultParametersProvider)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
            _defaultParametersProvider = defaultParametersProvider ?? throw new ArgumentNullException(nameof(defaultParametersProvider));
        }

        public event Action<IEnumerable<Parameter>> ParametersChanged;

        private IEnumerable<Parameter> Parameters =>  LazyInitializer.EnsureInitialized(ref _parameters, ref _parametersLock, LoadParameters);

        public Parameter GetParameter(ParameterName name)
        {
            return GetParameterByName(name, null);
        }

        public IEnumerable<Parameter> GetParameters(IEnumerable<ParameterName> names)
        {
            if (names == null) throw new ArgumentNullException(nameof(names));

            return names.Select(x => GetParameterByName(x)).ToArray();
        }

        public void SetParameters(IEnumerable<Parameter> parameters)
        {
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));

            // Cloning keeps later changes to the caller's objects from altering the stored list or
            // the event payload.
            var newParameters = parameters.Select(x => x.Clone()).ToArray();

            lock (_parametersLock)
            {
                // UnionBy keeps the first item for each case, so new values win over current ones.
                // For example, new [EnableLogging=false] with current [EnableLogging=true,
                // PkfTunnels=1] gives [EnableLogging=false, PkfTunnels=1], sorted by case. ToArray
                // runs before the assignment, so the current list is read in full first.
                _parameters = newParameters
                    .UnionBy(Parameters, x => x.ParameterCase)
                    .OrderBy(x => x.ParameterCase)
                    .ToArray();

                _logger.LogDebug("Saving new parameters");
                _storage.Save(Parameters);
            }

            Task.Run(() => ParametersChanged?.Invoke(newParameters));
        }

        public void ResetParameters()
        {
            SetParameters(_defaultParametersProvider.Parameters);
        }

        private Parameter GetParameterByName(ParameterName name, IEnumerable<Parameter> parameters = null)
        {
            // Single throws when no entry, or more than one entry, matches the name's case.
            if (parameters == null)
                return Parameters.Single(x => x.ParameterCase == ParameterConverter.GetCaseByName(name));

            return parameters.Single(x => x.ParameterCase == ParameterConverter.GetCaseByName(name));
        }

        private IReadOnlyCollection<Parameter> LoadParameters()
        {
            var parameters = Array.Empty<Parameter>() as IEnumerable<Parameter>;

            try
            {
                // A missing file (null) and a load error both leave an empty list, so every
                // setting then comes from the defaults.
                parameters = _storage.Load()?.ToArray() ?? Array.Empty<Parameter>();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error loading the parameters");
            }

            var defaults = _defaultParametersProvider.Parameters;

            try
            {
                // On the first load only, a stored list with EnableLightwayTurbo on but no
                // PkfTunnels entry gets two tunnels: the default object is set to 2, so the union
                // below supplies that value. A stored list without EnableLightwayTurbo makes
                // Single throw, which is logged and leaves the default at 1.
                if (parameters.Any() && _parameters == null && GetParameterByName(ParameterName.EnableLightwayTurbo, parameters).EnableLightwayTurbo)
                {
                    if (parameters.All(x => x.ParameterCase != Parameter.ParameterOneofCase.PkfTunnels))
                    {
                        GetParameterByName(ParameterName.PkfTunnels, defaults).PkfTunnels = 2;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error setting number of tunnels");
            }

            // Stored entries come first and win. The result is not sorted again until the next
            // SetParameters.
            parameters = parameters
                .UnionBy(defaults, x => x.ParameterCase);

            return parameters.ToList();
        }
    }
}
