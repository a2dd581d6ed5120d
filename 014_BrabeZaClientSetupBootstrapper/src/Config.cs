/*
 * Holds the bundle's build-time settings: output paths built from the build directory, version
 * values read from the running assembly, installer identity constants, prerequisite package ids
 * and bundle variable names.
 */
using BrabeZa.Client.Setup.Bootstrapper.Helpers;
using BrabeZa.Client.Setup.Shared;
using System.Diagnostics;
using System.Reflection;

namespace BrabeZa.Client.Setup.Bootstrapper
{
    public static class Config
    {
        /// <summary>
        /// Static readonly fields initialize in textual order, so each path here builds on the one
        /// above it; moving a line above its base would read an uninitialized value.
        /// </summary>
        public static readonly PathString BuildDir = (PathString)"Build" + Shared.Config.Build;
        public static readonly PathString SetupDir = BuildDir + "setup";
        public static readonly PathString DependenciesDir = SetupDir + "Dependencies";
        public static readonly PathString MsiDir = SetupDir + "msi";

        public const string UpgradeCode = "0784AA4E-6E6C-48B6-8694-EE917C757BA7";

        public static readonly bool Sign = true;
        /// <summary>
        /// Both versions come from the executing assembly, ProductVersion from its assembly name
        /// and FileVersion from the file's version resource, so they may differ.
        /// </summary>
        public static readonly System.Version ProductVersion = Assembly.GetExecutingAssembly().GetName().Version;
        public static readonly string FileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        public static readonly PathString OutFile = $"{BuildDir}\\BrabeZa_{FileVersion}.exe";

        // Windows Installer properties and conditions
        public const string ProductName = "BrabeZa";
        public const string Manufacturer = "BrabeZa";
        public const int MinWin10Build = 18362;

        public const string VcRedist32PackageId = "VCRedist32";
        public const string VcRedist64PackageId = "VCRedist64";

        public const string NetCore32PackageId = "Net6DesktopRuntime32";
        public const string NetCore64PackageId = "Net6DesktopRuntime64";

        public const string Net732PackageId = "Net7DesktopRuntime32";
        public const string Net764PackageId = "Net7DesktopRuntime64";

        // Bundle Variables
        public const string InstallFolderVar = "InstallFolder";
        public const string NoDesktopIconVar = "NoDesktopIcon";
        public const string SkipSplitTunnelDriverVar = "SkipSplitTunnelDriver";
        public const string SkipTapDriverVar = "SkipTapDriver";

        public const string OemVar = "OEM";

        public const string WixBundleForcedRestartPackageVar = "WixBundleForcedRestartPackage";
    }
}
