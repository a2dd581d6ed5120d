/*
 * Contract for storing a value of a caller-chosen type and reading it back.
 */
namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface
{
    public interface IIpcDataPack
    {
        T GetData<T>();
        void SetData<T>(T data);
    }
}
