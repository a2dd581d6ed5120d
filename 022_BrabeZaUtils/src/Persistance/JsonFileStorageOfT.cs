/*
 * Synchronous counterpart of the async JSON file store, with T fixed per instance. Load, Save and
 * Delete all act on the one file given to the constructor, through the disk service. A missing
 * file loads as default(T), and saving null deletes the file.
 */
using System;
using System.Text;
using Common.Logging;
using BrabeZa.Common.Shared.IO;
using Newtonsoft.Json;

namespace BrabeZa.Utils.Persistance
{
    public class JsonFileStorage<T> : ITypedStorage<T>
    {
        /// <summary>
        /// Logs under the non-generic JsonFileStorage category, so messages from both classes share
        /// one logger name.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger<JsonFileStorage>();

        private readonly IDiskIOService _diskIOService;
        private readonly DiskLocation _fileLocation;

        public JsonFileStorage(IDiskIOService diskIOService, DiskLocation fileLocation)
        {
            _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
            _fileLocation = fileLocation ?? throw new ArgumentNullException(nameof(fileLocation));
        }

        public T Load()
        {
            if (!_diskIOService.IsFileExists(_fileLocation))
            {
                Log.Warn($"JSON file \"{_fileLocation}\" not found, using default value");
                return default;
            }

            using (var stream = _diskIOService.ReadFile(_fileLocation))
            {
                // The buffer is sized from the stream length, and the bytes are decoded as UTF-8
                // before they are deserialized.
                var data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);

                // Populate gives members absent from the JSON their [DefaultValue] values rather
                // than leaving them at the type default.
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), new JsonSerializerSettings
                {
                    DefaultValueHandling = DefaultValueHandling.Populate
                });
            }
        }

        public void Save(T obj)
        {
            if (obj == null)
            {
                _diskIOService.DeleteFile(_fileLocation);
                return;
            }

            var jsonString = JsonConvert.SerializeObject(obj);
            var data = Encoding.UTF8.GetBytes(jsonString);

            using (var stream = _diskIOService.CreateFile(_fileLocation))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Has the same effect as Save(null): both call DeleteFile on the same location.
        /// </summary>
        public void Delete() => _diskIOService.DeleteFile(_fileLocation);
    }
}
