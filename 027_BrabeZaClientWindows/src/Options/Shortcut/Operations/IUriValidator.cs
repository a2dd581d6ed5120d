/*
 * Declares one check of whether a URL string is valid.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public interface IUriValidator
    {
        bool Validate(string url);
    }
}
