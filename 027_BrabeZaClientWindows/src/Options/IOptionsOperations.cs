/*
 * Declares a single boolean check, CanUpdateSettings.
 */
namespace BrabeZa.Client.Windows.Options
{
    public interface IOptionsOperations
    {
        bool CanUpdateSettings();
    }
}
