/*
 * Maps a string key to a location name.
 */
namespace BrabeZa.Client.EngineProxy.Services
{
    public interface ILocationLanguageService
    {
        string GetLocationName(string key);
    }
}
