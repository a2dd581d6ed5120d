/*
 * Stores one object as UTF-8 JSON in a single file, reached through the disk service given at
 * construction. The key argument of every method is ignored, so all keys share the same file and
 * each save overwrites what was stored before. Loading a missing file gives default(T), and saving
 * null deletes the file instead of writing JSON.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Common.Shared.IO;
using Newtonsoft.Json;

namespace BrabeZa.Utils.Persistance
{
    public class JsonFileStorage : IAsyncTypedStorage
    {
        private static readonly ILog Log = LogManager.GetLogger<JsonFileStorage>();

        private readonly IDiskIOService _diskIOService;
        private readonly DiskLocation _fileLocation;

        public JsonFileStorage(IDiskIOService diskIOService, DiskLocation fileLocation)
        {
            _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
            _fileLocation = fileLocation ?? throw new ArgumentNullException(nameof(fileLocation));
        }

        public async Task<T> LoadAsync<T>(string key, CancellationToken cancelToken = default)
        {
            if (!_diskIOService.IsFileExists(_fileLocation))
            {
                Log.Warn($"JSON file \"{_fileLocation}\" not found, using default value");
                return default;
            }

            using (var stream = _diskIOService.ReadFile(_fileLocation))
            {
                // The buffer is sized from the stream length, so the stream must report its
                // length. The token is passed to the read.
                var data = new byte[stream.Length];
                await stream.ReadAsync(data, 0, data.Length, cancelToken);

                // Populate gives members missing from the JSON their [DefaultValue] values, so a
                // file that lacks a newer property still loads with that property's declared
                // default.
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), new JsonSerializerSettings
                {
                    DefaultValueHandling = DefaultValueHandling.Populate
                });
            }
        }

        public async Task SaveAsync<T>(string key, T obj, CancellationToken cancelToken = default)
        {
            if (obj == null)
            {
                _diskIOService.DeleteFile(_fileLocation);
                return;
            }

            // Serialized with default settings; the Populate handling applies only when reading.
            var jsonString = JsonConvert.SerializeObject(obj);
            var data = Encoding.UTF8.GetBytes(jsonString);

            using (var stream = _diskIOService.CreateFile(_fileLocation))
            {
                await stream.WriteAsync(data, 0, data.Length, cancelToken);
            }
        }

        /// <summary>
        /// Deletes synchronously and returns an already completed task; the token is not checked.
        /// </summary>
        public Task DeleteAsync(string key, CancellationToken cancelToken = default)
        {
            _diskIOService.DeleteFile(_fileLocation);
            return Task.CompletedTask;
        }
    }
}
