/*
 * Moves settings left by an earlier engine into this service on startup. Start waits until the
 * client's activation state is no longer Unknown, then TryMigrate turns the preferences file into
 * parameters through IEngineConverter and IParameterService. Favorite countries migrate only when
 * that state is Connected, and only after a VpnRoot is available, because names must resolve to
 * countries. Each file is deleted after one attempt whether or not migration succeeded, and the
 * migration folder is removed once it holds no files. Errors inside each migration and deletion
 * step are logged instead of propagated.
 */
using System;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Migration.Engine;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.Common.Extensions;
using BrabeZa.Common.IO;
using BrabeZa.Common.Threading;
using BrabeZa.Services.Common.Extensions;
using BrabeZa.XvClient;
using Microsoft.Extensions.Logging;
using static Xc.ActivationState;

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

        public MigrationManager(ILogger<MigrationManager> logger,
            IWindowsClientAdapter client,
            IDiskIOService diskIOService,
            IEngineConverter engineConverter,
            IParameterService parameterService,
            IVpnLocationManager locationManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = client ?? throw new Exception("XcClientManager returned null client");
            _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
            _engineConverter = engineConverter ?? throw new ArgumentNullException(nameof(engineConverter));
            _parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
            _locationManager = locationManager ?? throw new ArgumentNullException(nameof(locationManager));

            // Both migration files live in this folder, which TryCleanMigrationFolder removes once
            // it is empty.
            _migrationFolder = new DiskFolder(DiskArea.BrabeZa, @"Config\Migration");
            _preferencesFile = _migrationFolder.CombineFile("BrabeZa.Client.Engine.Preferences");
            _favoriteCountriesFile = _migrationFolder.CombineFile("favoriteCountries");
        }

        public void Start()
        {
            // TryMigrate runs as a continuation, so Start returns at once and migration happens
            // off the caller's thread, using the state that satisfied the predicate.
            _client.WaitForState(x => x != Unknown)
                .ContinueWith(state => TryMigrate(state.Result));
        }

        private void TryMigrate(Xc.ActivationState state)
        {
            // Preferences migrate whatever the activation state is.
            if (_diskIOService.IsFileExists(_preferencesFile))
            {
                _logger.LogInformation("Migrating engine preferences");
                try
                {
                    MigratePreferences();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to migrate engine preferences");
                }

                // Deletion runs even when migration threw, so a file that fails to parse is not
                // retried on a later start.
                try
                {
                    _diskIOService.DeleteFile(_preferencesFile);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error deleting engine preferences migration file");
                }
            }

            // When the client is not Connected the file is left in place, so a later call to Start
            // can still migrate it.
            if (_diskIOService.IsFileExists(_favoriteCountriesFile) && state == Connected)
            {
                ScheduleFavoriteCountriesMigration();
            }
        }

        /// <summary>
        /// GetPreferences returns null when the inner JSON text is the null literal, and that case
        /// is logged and skipped. Malformed JSON throws up to TryMigrate instead.
        /// </summary>
        private void MigratePreferences()
        {
            var json = _diskIOService.ReadAllText(_preferencesFile);
            var preferences = _engineConverter.GetPreferences(json);

            if (preferences != null)
            {
                var parameters = _engineConverter.GetParameters(preferences);
                _parameterService.SetParameters(parameters);
            }
            else
            {
                _logger.LogWarning("Unknown preferences format, skipping migration");
            }
                

            TryCleanMigrationFolder();
        }

        private void ScheduleFavoriteCountriesMigration()
        {
            // Hands TaskEx.FromEvent the current-root getter, the VpnRootChanged subscribe and
            // unsubscribe actions and a non-null filter, so the continuation receives a usable
            // VpnRoot as task.Result.
            TaskEx.FromEvent(() => _locationManager.GetVpnRoot(),
                h => _locationManager.VpnRootChanged += h,
                h => _locationManager.VpnRootChanged -= h,
                root => root != null)
                .ContinueWith(task =>
                {
                    // Checked again because time has passed while waiting for the root, and the
                    // file may no longer be there.
                    if (_diskIOService.IsFileExists(_favoriteCountriesFile))
                    {
                        _logger.LogInformation("Migrating favorite countries");
                        try
                        {
                            MigrateFavoriteCountries(task.Result);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Failed to migrate favorite countries");
                        }

                        // As with preferences, the file is deleted after one attempt even if
                        // migration failed.
                        try
                        {
                            _diskIOService.DeleteFile(_favoriteCountriesFile);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Error deleting favorite countries migration file");
                        }
                    }
                });
        }

        private void MigrateFavoriteCountries(VpnRoot vpnRoot)
        {
            var json = _diskIOService.ReadAllText(_favoriteCountriesFile);
            var countries = _engineConverter.GetFavoriteCountries(json);

            if (countries != null)
            {
                // An empty list returns early and skips TryCleanMigrationFolder, but the caller
                // still deletes the file.
                if (!countries.Any())
                {
                    _logger.LogInformation("Empty favorite countries list, skipping migration");
                    return;
                }

                // Names that do not resolve are logged and skipped, so one unknown country does
                // not stop the rest. For three names with one missing from the VpnRoot, two
                // favorites are set.
                foreach (var countryName in countries)
                {
                    var countryPlace = _engineConverter.GetCountryPlace(countryName, vpnRoot);
                    if (countryPlace != null)
                        _locationManager.SetFavoriteLocation(countryPlace, true);
                    else
                        _logger.LogWarning($"Country {countryName} not found, skipping");
                }
            }
            else
            {
                _logger.LogWarning("Unknown favorite countries format, skipping migration");
            }

            TryCleanMigrationFolder();
        }

        /// <summary>
        /// Removes the migration folder only when it exists and holds no files. Any IO error is
        /// logged and swallowed, so it cannot abort a migration.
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
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erroring deleting migration folder");
            }
        }
    }

}
