/*
 * Carries any payload as a JSON string so one message type can hold data of any type; null data is
 * stored as null and read back as default.
 */
using BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;
using Newtonsoft.Json;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc
{
    public class IpcDataPack : IIpcDataPack
    {
        /// <summary>
        /// JsonProperty makes Json.NET include this private field whenever the pack itself is
        /// serialized.
        /// </summary>
        [JsonProperty]
        private string _json;

        public T GetData<T>()
        {
            return _json == null ? default : JsonConvert.DeserializeObject<T>(_json);
        }

        public void SetData<T>(T data)
        {
            _json = data == null ? null : JsonConvert.SerializeObject(data);
        }
    }
}
