/*
 * Persists the settings list as JSON in a fixed Parameters.json file under the program data area,
 * overriding the base storage's Load and Save with the injected serializer. Load returns null when
 * the file does not exist, which ParameterService treats as no stored settings. Save with null
 * deletes the file. Both take _fileLock, so a read never overlaps a write through this instance.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public sealed class ParametersJsonFileStorage : JsonFileStorage<IEnumerable<Parameter>>
    {
        /// <summary>
        /// Static, so every instance targets the same file, while _fileLock belongs to each
        /// instance.
        /// </summary>
        private static readonly DiskFile _file = new DiskFile(DiskArea.ProgramData, "Parameters", "Parameters.json");

        private readonly IDiskIOService _diskIOService;
        private readonly IParametersJsonSerializer _serializer;
        private readonly object _fileLock = new object();

        public ParametersJsonFileStorage(IDiskIOService diskIOService, IParametersJsonSerializer serializer, ParametersJsonConverter parametersJsonConverter) : base(diskIOService, _file, parametersJsonConverter)
        {
            _diskIOService = diskIOService;
            _serializer = serializer;
        }

        public override IEnumerable<Parameter> Load()
        {
            lock (_fileLock)
            {
                return _diskIOService.IsFileExists(_file) ?
                    _serializer.Deserialize(_diskIOService.ReadAllText(_file)) :
                    null;
            }
        }

        public override void Save(IEnumerable<Parameter> value)
        {
            lock (_fileLock)
            {
                if (value != null)
                {
                    var text = _serializer.Serialize(value);
                    _diskIOService.WriteAllText(_file, text);
                }
                else
                {
                    _diskIOService.DeleteFile(_file);
                }
            }
        }
    }
}
