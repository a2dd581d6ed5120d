/*
 * An immutable pair of a language code and its display name, both set once in the constructor.
 */
namespace BrabeZa.Client.Windows.Options
{
    public class LanguageViewModel
    {
        public string Code { get; }
        public string DisplayName { get; }

        public LanguageViewModel(string code, string displayName)
        {
            Code = code;
            DisplayName = displayName;
        }
    }
}
