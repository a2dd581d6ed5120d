/*
 * Stores typed custom preferences by key; loading returns a bool and passes the value through an
 * out parameter.
 */
namespace BrabeZa.Client.Engine.Services
{
    public interface ICustomPreferencesService
    {
        void SaveCustomProperty<T>(string key, T value);
        bool LoadCustomProperty<T>(string key, out T value);
    }
}
