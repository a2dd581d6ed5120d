/*
 * Declares the registry seams the services use: a per-user store with typed load, save and delete,
 * whose FromLocalMachine, FromPath and AppendKeyType calls each return a store to use instead;
 * read-only and writable classes stores; the Run key; and providers of the user and device ids
 * that create a missing id on request.
 */
using Microsoft.Win32;

namespace BrabeZa.Common.Persistence
{
    /// <summary>
    /// Values of the current user's BrabeZa registry key.
    /// </summary>
    public interface IUserRegistryStorage
    {
        T Load<T>(string key);
        string LoadKeyName(string key, int index);
        void Save<T>(string key, T obj);
        void Delete<T>(string key);
        IUserRegistryStorage FromLocalMachine();
        IUserRegistryStorage FromPath(string path);
        IUserRegistryStorage AppendKeyType(bool appendKeyType);
    }

    public interface IReadOnlyClassesRegistryStorage
    {
        T Load<T>(string key);
        T Load<T>(string key, string regPath);
        string LoadKeyName(string key, int index);
    }

    public interface IWritableClassesRegistryStorage
    {
        void Create(string keyName, string name, object value, RegistryValueKind valueKind);
    }

    /// <summary>
    /// The current user's Run key (programs started at sign-in).
    /// </summary>
    public interface IUserRunRegistryStorage
    {
        void Save(string valueName, string value);
        void Delete(string valueName);
    }

    public interface IUserInformation
    {
        string GetUserId();
        void CreateUserIdIfEmpty();
    }

    public interface IXDeviceIdProvider
    {
        string GetXDeviceId();
        void CreateXDeviceIdIfEmpty();
    }
}
