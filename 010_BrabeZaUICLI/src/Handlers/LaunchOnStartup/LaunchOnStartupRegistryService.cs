/*
 * Keeps one Run value in step with a bool: true writes it and false removes it. Both calls go
 * through IUserRunRegistryStorage.
 */
using System;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.UI.CLI.Handlers.LaunchOnStartup
{
    /// <summary>
    /// Writes the UI's exe path as the user's Run entry, or removes the entry.
    /// </summary>
    public class LaunchOnStartupRegistryService : ILaunchOnStartupRegistryService
    {
        /// <summary>
        /// Save and Delete use this same name, so both act on one entry.
        /// </summary>
        private const string ValueName = "BrabeZa";

        private readonly IUserRunRegistryStorage _runRegistryStorage;
        private readonly IClientPathProvider _clientPathProvider;

        public LaunchOnStartupRegistryService(IUserRunRegistryStorage runRegistryStorage, IClientPathProvider clientPathProvider)
        {
            _runRegistryStorage = runRegistryStorage ?? throw new ArgumentNullException(nameof(runRegistryStorage));
            _clientPathProvider = clientPathProvider ?? throw new ArgumentNullException(nameof(clientPathProvider));
        }

        public void Set(bool value)
        {
            if (value)
                _runRegistryStorage.Save(ValueName, "\"" + _clientPathProvider.GetExePath() + "\"");
            else
                _runRegistryStorage.Delete(ValueName);
        }
    }
}
