/*
 * Base for Sentry settings: subclasses decide whether reporting is enabled and which DSN to use,
 * while language, version, app name and OS bitness come from injected services. It also keeps a
 * per-install user id in the registry value UserId_String under SOFTWARE\BrabeZa, stored as a
 * JSON-encoded string, preferring LocalMachine and falling back to CurrentUser. GetUserId only
 * reads, and returns null until an id has been written; CreateUserId writes one.
 */
using System;
using Common.Logging;
using BrabeZa.Utils.Services.Localization;
using Microsoft.Win32;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Utils.Services.Reporting
{
    public abstract class SentrySettingsService : ISentrySettingsService
    {
        private const string RegKeyPath = @"SOFTWARE\BrabeZa";
        private const string RegValueName = "UserId_String";

        private static readonly ILog Log = LogManager.GetLogger<SentrySettingsService>();

        private readonly ILocalizationService _localizationService;
        private readonly IAppInfoService _appInfoService;
        private readonly IEnvironmentService _environmentService;
        private readonly IRegistryService _registryService;
        private readonly RegistryRootType _registryRootType = RegistryRootType.LocalMachine;

        protected SentrySettingsService(
            ILocalizationService localizationService,
            IAppInfoService appInfoService,
            IEnvironmentService environmentService,
            IRegistryService registryService)
        {
            _localizationService = localizationService ?? throw new ArgumentNullException(nameof(localizationService));
            _appInfoService = appInfoService ?? throw new ArgumentNullException(nameof(appInfoService));
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            _registryService = registryService ?? throw new ArgumentNullException(nameof(registryService));
        }

        public abstract bool Enabled { get; }

        public abstract string Dsn { get; }

        public virtual string OsLanguage => _localizationService.CurrentCulture.Name;

        public virtual string AppLanguage => _localizationService.CurrentUICulture.Name;

        public virtual Version AppVersion => _appInfoService.GetVersion();

        public virtual string AppName => "BrabeZa";

        public virtual bool Is64BitOs => _environmentService.Is64BitOperatingSystem;

        public virtual bool InternalLogging => false;

        /// <summary>
        /// LocalMachine is checked first, so when both hives hold an id, the LocalMachine one wins.
        /// Registry errors are logged and give null.
        /// </summary>
        public virtual string GetUserId()
        {
            try
            {
                if (TryReadUserId(RegistryRootType.LocalMachine, out var userId))
                {
                    return userId;
                }

                if (TryReadUserId(RegistryRootType.CurrentUser, out userId))
                {
                    return userId;
                }

                return null;
            }
            catch (Exception e)
            {
                Log.Error("Failed to load Sentry user ID", e);
                return null;
            }
        }

        /// <returns>The user ID</returns>
        public string CreateUserId()
        {
            // An id already in LocalMachine is returned as is. An id found only in CurrentUser is
            // copied to LocalMachine and, if that write succeeds, removed from CurrentUser; the id
            // is returned either way. With no id anywhere, a new GUID goes to LocalMachine, or to
            // CurrentUser if that write fails, and if both fail userId ends up null. Any other
            // exception also returns null, without logging.
            try
            {
                if (TryReadUserId(RegistryRootType.LocalMachine, out var userId))
                {
                    return userId;
                }

                if (TryReadUserId(RegistryRootType.CurrentUser, out userId))
                {
                    if (TryWriteUserId(RegistryRootType.LocalMachine, out _, userId))
                    {
                        DeleteUserIdKey(RegistryRootType.CurrentUser);
                    }
                }
                else
                {
                    if (!TryWriteUserId(RegistryRootType.LocalMachine, out userId))
                    {
                        TryWriteUserId(RegistryRootType.CurrentUser, out userId);
                    }
                }

                return userId;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void DeleteUserIdKey(RegistryRootType registryRootType)
        {
            _registryService.DeleteValue(registryRootType, RegKeyPath, RegValueName);
        }

        /// <summary>
        /// Accepts the value only if it is a non-empty string starting with a quote, as a JSON
        /// string does, then decodes it. A stored "\"abc\"" yields abc, while a bare abc or a
        /// non-string value is rejected.
        /// </summary>
        private bool TryReadUserId(RegistryRootType registryRootType, out string userId)
        {
            var userIdJson = _registryService.Load(registryRootType, RegKeyPath, RegValueName) as string;

            var result = IsValidUserId(userIdJson);
            userId = result ? userIdJson?.FromJson<string>() : null;
            return result;
        }

        /// <summary>
        /// Uses the given id when migrating, otherwise a fresh GUID, and writes it JSON-encoded so
        /// that TryReadUserId's quote check accepts it later. Any save error is caught and reported
        /// as false with a null id.
        /// </summary>
        private bool TryWriteUserId(RegistryRootType registryRootType, out string userId, string userIdFromCurrentUser = null)
        {
            try
            {
                var newUserId = userIdFromCurrentUser ?? Guid.NewGuid().ToString();
                _registryService.Save(newUserId.ToJson(), registryRootType , RegKeyPath, RegValueName, RegistryValueKind.Unknown);

                userId = newUserId;
                return true;
            }
            catch (Exception)
            {
                userId = null;
                return false;
            }
        }

        private bool IsValidUserId(string userId)
        {
            return !string.IsNullOrEmpty(userId) && userId.StartsWith("\"");
        }
    }
}
