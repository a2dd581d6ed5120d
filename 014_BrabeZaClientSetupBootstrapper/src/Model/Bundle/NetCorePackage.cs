/*
 * Decides whether a .NET desktop runtime package should be requested from the engine. Uninstall
 * never requests it, and a 64-bit package on 32-bit Windows is skipped. Otherwise the package's
 * major version and bitness are read from its id, and INetCoreInstallerService checks the disk for
 * that runtime.
 */
using System;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    /// <summary>
    /// Plans the .NET desktop runtime packages: installed when the bundle installs and the runtime is
    /// missing; never removed, since other programs share them.
    /// </summary>
    public class NetCorePackage : INetCorePackage
    {
        private readonly INetCoreInstallerService _installerService;
        private readonly ILog _log;

        public NetCorePackage(INetCoreInstallerService installerService, ILog log = null)
        {
            _installerService = installerService ?? throw new ArgumentNullException(nameof(installerService));
            _log = log ?? NoOpLog.Instance;
        }

        public RequestState Plan(string packageId, BundleAction action)
        {
            if (action == BundleAction.Uninstall)
            {
                return RequestState.None;
            }

            // Version and bitness come only from the id. An id starting "Net7" means 7 and any
            // other means 6; an id ending "64" means x64. So "Net7x64" gives 7 and x64, and
            // "Net6x86" gives 6 and x86. A null id throws here unless the action was Uninstall.
            var majorVersion = packageId.StartsWith("Net7") ? 7 : 6;
            var is64Bit = packageId.EndsWith("64");
            if (is64Bit && !Environment.Is64BitOperatingSystem)
            {
                return RequestState.None;
            }

            var installed = _installerService.IsDesktopRuntimeInstalled(majorVersion, is64Bit);
            _log.Info($"{packageId}: .NET {majorVersion} desktop runtime ({(is64Bit ? "x64" : "x86")}) installed: {installed}");
            // None leaves an existing runtime untouched, and Present asks the engine to install
            // the package.
            return installed ? RequestState.None : RequestState.Present;
        }
    }
}
