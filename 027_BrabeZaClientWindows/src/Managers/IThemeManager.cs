/*
 * Lists the available themes and activates one. Default has the value zero, so an uninitialised
 * Theme reads as Default.
 */
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.Managers
{
    public enum Theme
    {
        Default,
        HighContrast
    }

    public interface IThemeManager
    {
        IEnumerable<Theme> Themes { get; }
        void Activate(Theme theme);
    }
}
