using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.Utils.Persistance
{
    /// <summary>
    /// Reads values by key; a missing value gives default.
    /// </summary>
    public interface IReadOnlyTypedStorage
    {
        T Load<T>(string key);
    }

    /// <summary>
    /// Stores values of any type by key.
    /// </summary>
    public interface ITypedStorage : IReadOnlyTypedStorage
    {
        void Save<T>(string key, T obj);
        void Delete<T>(string key);
    }

    /// <summary>
    /// Stores one value of type T.
    /// </summary>
    public interface ITypedStorage<T>
    {
        T Load();
        void Save(T obj);
        void Delete();
    }

    public interface IAsyncTypedStorage
    {
        Task<T> LoadAsync<T>(string key, CancellationToken cancelToken = default);
        Task SaveAsync<T>(string key, T obj, CancellationToken cancelToken = default);
        Task DeleteAsync(string key, CancellationToken cancelToken = default);
    }
}
