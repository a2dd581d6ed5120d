/*
 * Declares a single operation that yields a Krn, or null when unavailable.
 */
namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary;

internal interface IKrnProvider
{
    Krn? GetKrn();
}
