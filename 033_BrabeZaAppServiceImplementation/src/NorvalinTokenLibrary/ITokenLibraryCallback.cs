using uniffi.dalnelor_configuration;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    /// <summary>
    /// What the token library asks of the app: its HTTP requests, its state changes, its storage and its log.
    /// </summary>
    internal interface ITokenLibraryCallback : HttpCallbackProtocol, StateCallbackProtocol, StorageCallbackProtocol, LogCallbackProtocol
    {
    }
}
