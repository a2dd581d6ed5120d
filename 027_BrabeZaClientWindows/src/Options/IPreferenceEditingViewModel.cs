/*
 * Common contract for the advanced, advanced-protection, browser, general and protocol options
 * screens, which read and replace an engine Preferences object.
 */
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Options
{
    public interface IPreferenceEditingViewModel
    {
        Preferences Preferences { get; set; }
    }
}
