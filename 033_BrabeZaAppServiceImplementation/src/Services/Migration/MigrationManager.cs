/*
 * Carries settings left by the engine into the current services once the client's activation state
 * leaves Uninitialized. Two files in the data area's Config\Migration folder are read: preferences
 * are converted to Parameters and applied through the parameter service, and favourite countries
 * are matched against the VPN location tree and marked through the location manager. Each file is
 * deleted after its attempt, whether or not the attempt worked, so a successful deletion keeps it
 * from being tried again, and the folder is removed once empty. Failures while migrating or
 * deleting are logged rather than thrown.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Migration.Engine;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using Xc;
using VpnRoot = BrabeZa.AppService.Grpc.VpnRoot;

namespace BrabeZa.AppService.Implementation.Services.Migration
{
    public class MigrationManager : IMigrationManager
    {
        private readonly ILogger<MigrationManager> _logger;
        private readonly IWindowsClientAdapter _client;
        private readonly IDiskIOService _diskIOService;
        private readonly IEngineConverter _engineConverter;
        private readonly IParameterService _parameterService;
        private readonly IVpnLocationManager _locationManager;

        private readonly DiskFolder _migrationFolder;
        private readonly DiskFile _preferencesFile;
        private readonly DiskFile _favoriteCountriesFile;

        public MigrationManager(
            ILogger<MigrationManager> logger,
            IWindowsClientAdapter client,
            IDiskIOService diskIOService,
            IEngineConverter engineConverter,
            IParameterService parameterService,
            IVpnLocationManager locationManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = client ?? throw new Exception($"{nameof(SharedLibrary.XcClientManager)} returned null client"); ;
            _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
            _engineConverter = engineConverter ?? throw new ArgumentNullException(nameof(engineConverter));
            _parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
            _locationManager = locationManager ?? throw new ArgumentNullException(nameof(locationManager));

            // Both files share this folder so that TryCleanMigrationFolder can drop it once
            // neither remains.
            _migrationFolder = new DiskFolder(DiskArea.Data, @"Config\Migration");
            _preferencesFile = _migrationFolder.CombineFile("BrabeZa.Client.Engine.Preferences");
            _favoriteCountriesFile = _migrationFolder.CombineFile("favoriteCountries");
        }

        public void Start()
        {
            // Start returns at once; the migration runs in a continuation after the wait ends,
            // with the state that ended it.
            _client.WaitForState(x => x != ActivationState.Uninitialized)
                .ContinueWith(state =>
                {
                    TryMigrate(state.Result);
                });
        }

        private void TryMigrate(ActivationState state)
        {
            // Applied on every start, before and independent of any preferences file;
            // GetParameters sends the same false value again.
            _parameterService.SetParameters(new[] { new Parameter { NetworkLockDisableIpv6 = false } });

            // Preferences migrate whatever the activation state is; only the favourites below
            // require Activated.
            if (_diskIOService.IsFileExists(_preferencesFile))
            {
                _logger.LogInformation("Migrating engine preferences");
                try
                {
                    MigratePreferences();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Failed to migrate engine preferences");
                }

                // Deletion sits in its own try so the file is removed even when migration threw,
                // and an unreadable file is not retried on the next start.
                try
                {
                    _diskIOService.DeleteFile(_preferencesFile);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error deleting engine preferences migration file");
                }
            }

            // When the state is anything but Activated, the favourites file stays on disk and is
            // checked again on a later Start.
            if (_diskIOService.IsFileExists(_favoriteCountriesFile) && state == ActivationState.Activated)
            {
                ScheduleFavoriteCountriesMigration();
            }
        }

        private void MigratePreferences()
        {
            string json = _diskIOService.ReadAllText(_preferencesFile);

            var settings = _engineConverter.GetPreferences(json);
            // A null result means the inner JSON was the literal null; no parameters are applied,
            // but the caller still deletes the file.
            if (settings == null)
            {
                _logger.LogWarning("Unknown preferences format, skipping migration");
            }
            else
            {
                var parameters = _engineConverter.GetParameters(settings);
                _parameterService.SetParameters(parameters);
            }

            TryCleanMigrationFolder();
        }

        private void ScheduleFavoriteCountriesMigration()
        {
            // The arguments pair GetVpnRoot with subscribing to and unsubscribing from
            // VpnRootChanged and a non-null filter; the continuation gets the resulting root as
            // task.Result, which is read inside the try below, so a faulted wait is logged there.
            TaskEx.FromEvent<VpnRoot>(
                () => _locationManager.GetVpnRoot(),
                h => _locationManager.VpnRootChanged += h,
                h => _locationManager.VpnRootChanged -= h,
                root => root != null)
            .ContinueWith(task =>
            {
                // check if file still exists
                if (_diskIOService.IsFileExists(_favoriteCountriesFile))
                {
                    _logger.LogInformation("Migrating favorite countries");
                    try
                    {
                        MigrateFavoriteCountries(task.Result);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Failed to migrate favorite countries");
                    }

                    // As with preferences, the file is deleted even after a failed migration.
                    try
                    {
                        _diskIOService.DeleteFile(_favoriteCountriesFile);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error deleting favorite countries migration file");
                    }
                };
            });
        }

        private void MigrateFavoriteCountries(VpnRoot vpnRoot)
        {
            string json = _diskIOService.ReadAllText(_favoriteCountriesFile);

            var favorites = _engineConverter.GetFavoriteCountries(json);
            if (favorites == null)
            {
                _logger.LogWarning("Unknown favorite countries format, skipping migration");
            }
            else
            {
                if (!favorites.Any())
                {
                    _logger.LogInformation("Empty favorite countries list, skipping migration");
                    // Returning here skips folder cleanup; the caller still deletes the file.
                    return;
                }

                // Each name is resolved on its own, so one unknown country does not stop the rest.
                foreach (var favorite in favorites)
                {
                    var place = _engineConverter.GetCountryPlace(favorite, vpnRoot);
                    if (place != null)
                    {
                        _locationManager.SetFavoriteLocation(place, true);
                    }
                    else
                    {
                        _logger.LogWarning($"Country {favorite} not found, skipping");
                    }
                }
            }

            TryCleanMigrationFolder();
        }

        /// <summary>
        /// Removes the migration folder only when it exists and lists no files; the &amp;&amp;
        /// keeps GetFileNames from running on a missing folder, and any IO failure is logged and
        /// swallowed.
        /// </summary>
        private void TryCleanMigrationFolder()
        {
            try
            {
                if (_diskIOService.IsDirectoryExists(_migrationFolder) && !_diskIOService.GetFileNames(_migrationFolder).Any())
                {
                    _diskIOService.DeleteDirectory(_migrationFolder);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Erroring deleting migration folder");
            }
        }
    }
}
