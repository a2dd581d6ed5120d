/*
 * Checks the file-backed stores: the typed and keyed JSON stores under a DiskLocation, and
 * PlainFileStorage with its type-and-key file names and member accessors. The constructor points
 * the static DiskAreaPaths.DataRoot at a fresh temp folder, so every DiskArea used here resolves
 * below it. Dispose deletes that folder afterwards.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Persistance;
using Xunit;

namespace BrabeZa.Utils.Tests
{
    public class StorageTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "BrabeZa.Utils.Tests", Guid.NewGuid().ToString("N"));

        public StorageTests()
        {
            // This is a static setting. It must be set before any DiskLocation is resolved, and it
            // stays set for later tests.
            DiskAreaPaths.DataRoot = _dir;
        }

        public class Port
        {
            public int Value { get; set; }
        }

        public void Dispose()
        {
            if (Directory.Exists(_dir))
            {
                Directory.Delete(_dir, true);
            }
        }

        [Fact]
        public void JsonFileStorage_RoundTripsInTheNamedFile_AndSavingNullDeletesIt()
        {
            var location = new DiskLocation(DiskArea.ProgramData, "Ports", "BrabeZa.AppService.port.json");
            var storage = new JsonFileStorage<Port>(new DiskIOService(), location);
            var file = Path.Combine(_dir, "Ports", "BrabeZa.AppService.port.json");

            // A missing file loads as null rather than throwing.
            Assert.Null(storage.Load());
            storage.Save(new Port { Value = 2020 });

            Assert.Equal(2020, storage.Load().Value);
            // The file holds compact JSON with the property name as declared.
            Assert.Equal("{\"Value\":2020}", File.ReadAllText(file));

            // Saving null deletes the file instead of writing null.
            storage.Save(null);
            Assert.False(File.Exists(file));
            Assert.Null(storage.Load());
        }

        [Fact]
        public async Task AsyncJsonFileStorage_KeepsEveryKeyInItsOneFile()
        {
            var storage = new JsonFileStorage(new DiskIOService(), new DiskLocation(DiskArea.Roaming, "Sentry", "one.json"));

            await storage.SaveAsync("a", new Port { Value = 1 });
            await storage.SaveAsync("b", new Port { Value = 2 });

            // All keys share the one file, so the latest save wins. Key a reads back the 2 saved
            // under b.
            Assert.Equal(2, (await storage.LoadAsync<Port>("a")).Value);
            // No per-key files appear beside one.json.
            Assert.Equal(new[] { Path.Combine(_dir, "Sentry", "one.json") }, Directory.GetFiles(Path.Combine(_dir, "Sentry")));

            await storage.DeleteAsync("a");
            // Deleting any key clears the shared file, so b reads as null too.
            Assert.Null(await storage.LoadAsync<Port>("b"));
        }

        [Fact]
        public void PlainFileStorage_StoresEachTypeAndKeyInItsOwnFile()
        {
            var storage = new PlainFileStorage(_dir);

            storage.Save("dns", new[] { "10.0.0.1" });
            storage.Save("dns", 53);

            Assert.Equal(new[] { "10.0.0.1" }, storage.Load<string[]>("dns"));
            Assert.Equal(53, storage.Load<int>("dns"));
            // A file name is the type's full name, an underscore and the key. The same key under
            // int and string[] therefore gives two files.
            Assert.True(File.Exists(Path.Combine(_dir, "System.Int32_dns")));
            Assert.True(File.Exists(Path.Combine(_dir, "System.String[]_dns")));

            storage.Delete<int>("dns");
            // Loading a deleted key throws FileNotFoundException instead of returning a default.
            Assert.Throws<FileNotFoundException>(() => storage.Load<int>("dns"));
        }

        public class Settings
        {
            public int Width { get; set; }
        }

        [Fact]
        public void TypedStorageMemberFuncs_UseTypeAndMemberNameAsKey()
        {
            var storage = new PlainFileStorage(_dir);
            // The key is the type name plus the member name, Settings_Width. The save function
            // reads the member, and the load function assigns it.
            var save = storage.GetSaveMemberFunc<Settings, int>(x => x.Width);
            var load = storage.GetLoadMemberFunc<Settings, int>(x => x.Width);

            save(new Settings { Width = 640 });
            var loaded = new Settings();
            load(loaded);

            Assert.Equal(640, loaded.Width);
            Assert.Equal(640, storage.Load<int>("Settings_Width"));
        }
    }
}
