using System;
using BrabeZa.Common.Shared.IO;
using Newtonsoft.Json;

namespace BrabeZa.Common.Shared.Persistence {
    /// <summary>
    /// Keeps one value as JSON in a file. A missing or empty file loads as a new T (default(T) when T
    /// has no parameterless constructor, e.g. a sequence interface).
    /// </summary>
    public class JsonFileStorage<T> : IStorage<T> {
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
                    return Empty();
                }

                var json = _diskIoService.ReadAllText(_file);
                return string.IsNullOrWhiteSpace(json) ? Empty() : JsonConvert.DeserializeObject<T>(json, _settings);
            }
        }

        private static T Empty() {
            return typeof(T).IsValueType || typeof(T).GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance<T>()
                : default(T);
        }

        public virtual void Save(T value) {
            lock (_lock) {
                _diskIoService.WriteAllText(_file, JsonConvert.SerializeObject(value, Formatting.Indented, _settings));
            }
        }
    }
}
