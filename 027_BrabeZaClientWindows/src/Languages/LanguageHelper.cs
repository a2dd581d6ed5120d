/*
 * Looks up an application resource string by key; if there is no running application or no such
 * resource, the key itself is returned.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Languages
{
    public class LanguageHelper
    {
        public static string ReadKey(string key)
        {
            if (Application.Current == null || Application.Current.TryFindResource(key) == null)
            {
                return key;
            }

            return (string)Application.Current.FindResource(key);
        }
    }
}
