/*
 * Lists four token library environments, two of them named as mocks.
 */
namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    internal enum TokenLibraryEnvironment
    {
        Staging,
        Production,
        BuiltInMocks,
        Mocks
    }
}
