/*
 * Checks how SentrySettingsService creates, reads and moves the user id in the registry. The id is
 * stored as a JSON string, quotes included, under SOFTWARE\BrabeZa as UserId_String. LocalMachine
 * is preferred, and CurrentUser is the fallback when LocalMachine refuses writes. Also checks how
 * PlatformServices maps environment versions and registry build values. All registry access goes
 * through MemoryRegistry, so tests seed and inspect its Values.
 */
using System;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Platform;
using BrabeZa.Utils.Services.Reporting;
using Xunit;

namespace BrabeZa.Utils.Tests
{
    public class PlatformAndSentryTests
    {
        private const string UserIdKey = @"SOFTWARE\BrabeZa";
        private const string UserIdValue = "UserId_String";

        /// <summary>
        /// Forces Enabled on and sets no Dsn, so the id logic runs on its own.
        /// </summary>
        private class TestSentrySettings : SentrySettingsService
        {
            public TestSentrySettings(IRegistryService registry)
                : base(new InvariantLocalization(), new AppInfoService(), new FixedEnvironment(), registry)
            {
            }

            public override bool Enabled => true;
            public override string Dsn => null;
        }

        [Fact]
        public void SentryUserId_IsCreatedOnceAsJson_AndMovedFromCurrentUserToLocalMachine()
        {
            var registry = new MemoryRegistry();
            var settings = new TestSentrySettings(registry);

            // An empty registry gives no id, and only CreateUserId writes one.
            Assert.Null(settings.GetUserId());
            var created = settings.CreateUserId();
            Assert.True(Guid.TryParse(created, out _));
            // The id is stored quoted, so an id abc is saved as "abc".
            Assert.Equal("\"" + created + "\"", registry.Load(RegistryRootType.LocalMachine, UserIdKey, UserIdValue));
            // A second call returns the stored id instead of making a new one.
            Assert.Equal(created, settings.CreateUserId());

            var migrated = new MemoryRegistry();
            // An id left under CurrentUser is taken over. It is returned without quotes, written
            // to LocalMachine and deleted from CurrentUser.
            migrated.Save("\"old-id\"", RegistryRootType.CurrentUser, UserIdKey, UserIdValue);
            Assert.Equal("old-id", new TestSentrySettings(migrated).CreateUserId());
            Assert.Equal("\"old-id\"", migrated.Load(RegistryRootType.LocalMachine, UserIdKey, UserIdValue));
            Assert.Null(migrated.Load(RegistryRootType.CurrentUser, UserIdKey, UserIdValue));
        }

        [Fact]
        public void SentryUserId_FallsBackToCurrentUser_AndIgnoresUnquotedValues()
        {
            // LocalMachine refuses writes and holds an unquoted value, which is not accepted as an
            // id.
            var registry = new MemoryRegistry { ReadOnlyRoot = RegistryRootType.LocalMachine };
            registry.Values[MemoryRegistry.Key(RegistryRootType.LocalMachine, UserIdKey, UserIdValue)] = "not-json";
            var settings = new TestSentrySettings(registry);

            var created = settings.CreateUserId();

            Assert.NotNull(created);
            // The new id lands under CurrentUser because the LocalMachine write threw.
            Assert.Equal("\"" + created + "\"", registry.Load(RegistryRootType.CurrentUser, UserIdKey, UserIdValue));
            // GetUserId finds the CurrentUser copy afterwards.
            Assert.Equal(created, settings.GetUserId());
        }

        [Fact]
        public void SentryUserId_FromCurrentUser_IsKept_WhenLocalMachineIsReadOnly()
        {
            var registry = new MemoryRegistry { ReadOnlyRoot = RegistryRootType.LocalMachine };
            registry.Save("\"old-id\"", RegistryRootType.CurrentUser, UserIdKey, UserIdValue);

            // The move to LocalMachine fails, so the CurrentUser value must stay rather than be
            // deleted.
            Assert.Equal("old-id", new TestSentrySettings(registry).CreateUserId());
            Assert.Equal("\"old-id\"", registry.Load(RegistryRootType.CurrentUser, UserIdKey, UserIdValue));
        }

        [Fact]
        public void PlatformServices_MapsVersionsAndBuildNumbers()
        {
            var environment = new FixedEnvironment();
            var registry = new MemoryRegistry();
            // The registry keys seeded below use the full hive path with no root prefix, which is
            // the form MemoryRegistry's three-argument Load looks up.
            var platform = new PlatformServices(registry, environment, null, null);
            const string current = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

            // OSVersion is re-read each time, so changing environment.Version changes the result.
            // Version 10.0 gives Win10, 6.3 gives Win81, and 6.0 throws.
            Assert.Equal(OSVersion.Win10, platform.OSVersion);
            environment.Version = new Version(6, 3);
            Assert.Equal(OSVersion.Win81, platform.OSVersion);
            environment.Version = new Version(6, 0);
            Assert.Throws<NotSupportedException>(() => platform.OSVersion);

            // Build 22621 counts as Windows 11. ReleaseId 2009 is above 2004 but not above 2104.
            registry.Values[current + "\\CurrentBuild"] = "22621";
            registry.Values[current + "\\ReleaseId"] = "2009";
            Assert.True(platform.IsWindows11());
            Assert.True(platform.IsWindowsHigherThan(2004));
            Assert.False(platform.IsWindowsHigherThan(2104));
        }
    }
}
