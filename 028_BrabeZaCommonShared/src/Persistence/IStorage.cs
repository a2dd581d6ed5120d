namespace BrabeZa.Common.Shared.Persistence {
    /// <summary>
    /// Loads and saves one value.
    /// </summary>
    public interface IStorage<T> {
        T Load();
        void Save(T value);
    }
}
