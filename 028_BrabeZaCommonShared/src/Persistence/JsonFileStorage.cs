using BrabeZa.Common.Shared.IO;
using Newtonsoft.Json;

namespace BrabeZa.Common.Shared.Persistence {
    /// <summary>
    /// Keeps one value as JSON in a file. A missing or empty file loads as a new T.
    /// </summary>
    public class JsonFileStorage<T> : IStorage<T> where T : new() {
        private readonly IDiskIOService _diskIoService;
        private readonly DiskLocation _file;
        private readonly JsonSerializerSettings _settings;
        private readonly object _lock = new object();

        public JsonFileStorage(IDiskIOService diskIoService, DiskLocation file, params JsonConverter[] converters) {
            _diskIoService = diskIoService;
            _file = file;
            _settings = new JsonSerializerSettings { Converters = converters };
        }

        public virtual T Load() {
            lock (_lock) {
                if (!_diskIoService.IsFileExists(_file)) {
                    return new T();
                }

                var json = _diskIoService.ReadAllText(_file);
                return string.IsNullOrWhiteSpace(json) ? new T() : JsonConvert.DeserializeObject<T>(json, _settings);
            }
        }

        public virtual void Save(T value) {
            lock (_lock) {
                _diskIoService.WriteAllText(_file, JsonConvert.SerializeObject(value, Formatting.Indented, _settings));
            }
        }
    }
}
