/*
 * Decides whether the machine is an OEM machine and returns the result as OemSettings. Guest
 * sessions are treated as non-OEM without reading the registry. Otherwise the XOem entries are
 * read from the classes storage. Any exception along the way also produces non-OEM settings, so
 * callers get an object rather than an exception.
 */
using System;
using BrabeZa.Common.Management;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Shared.Extensions;
using Microsoft.Extensions.Logging;

namespace BrabeZa.Common.Oem
{
    public class OemService : IOemService
    {
        private readonly ILogger<OemService> _logger;
        private readonly IWindowsSystemService _windowsSystemService;
        private readonly IUserRegistryStorage _sideStorage;
        private readonly IReadOnlyClassesRegistryStorage _classesStorage;

        public OemService(
            ILogger<OemService> logger,
            IWindowsSystemService windowsSystemService,
            IUserRegistryStorage sideStorage,
            IReadOnlyClassesRegistryStorage readOnlyClassesRegistryStorage)
        {
            _logger = logger;
            _windowsSystemService = windowsSystemService;
            _sideStorage = sideStorage;
            _classesStorage = readOnlyClassesRegistryStorage;
        }

        public OemSettings GetOemSettings()
        {
            _logger.LogDebug("Loading OEM settings");

            try
            {
                // The guest check comes first, so a guest session never touches the classes
                // storage.
                if (_windowsSystemService.IsGuest())
                {
                    return new OemSettings(isOem: false, sideStorage: _sideStorage);
                }

                // With the shown ClassesRegistryStorage, "XOem" has no dot, so it reads the
                // default value of the XOem subkey. A missing key or a non-integer value loads as
                // 0 and therefore means non-OEM.
                var isOem = _classesStorage.Load<int>("XOem") != 0;

                if (isOem)
                {
                    _logger.LogInformation("The machine is an OEM machine");
                    // If the Manufacturer value is missing or matches no enum name, TryParse fails
                    // and leaves manufacturer at the enum's default. The return value is ignored,
                    // so that default is used silently.
                    Enum.TryParse(_classesStorage.Load<string>("XOem.Manufacturer"), ignoreCase: true, out OemManufacturer manufacturer);

                    // IsOriginalVersion only records whether a string value named Time exists
                    // under XOem; its content is never read.
                    var oemSettings = new OemSettings(
                        isOem: true,
                        sideStorage: _sideStorage,
                        manufacturer: manufacturer,
                        isOriginalVersion: _classesStorage.Load<string>("XOem.Time") != null,
                        affiliateId: _classesStorage.Load<string>("XOem.AffiliateId"));

                    _logger.LogDebug($"OEM settings: {oemSettings.ToJson()}");

                    return oemSettings;
                }

                _logger.LogInformation("The machine is not an OEM machine");
                return new OemSettings(isOem: false, sideStorage: _sideStorage);
            }
            catch (Exception e)
            {
                // The fallback keeps detection failures from propagating, at the cost of reporting
                // an OEM machine as non-OEM.
                _logger.LogError(e, "Error on getting OEM setting. Falling back to non-OEM status.");
                return new OemSettings(isOem: false, sideStorage: _sideStorage);
            }
        }
    }
}
