/*
 * Advanced options screen that edits Preferences. It covers language selection with asynchronous
 * confirmation, a message key, network optimization and connection-error log settings.
 */
using System.Collections.Generic;

using Caliburn.Micro;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.Options.Advanced
{
    public interface IAdvancedOptionsViewModel : IScreen, IPreferenceEditingViewModel
    {
        bool ForceOptimizeNetwork { get; }
        List<LanguageViewModel> Languages { get; }
        LanguageViewModel SelectedLanguage { get; set; }
        string MessageKey { get; set; }
        bool IsConnectionErrorLogsCheckBoxVisible { get; }
        bool EnableSendConnectionErrors { get; set; }
        void LearnMoreAboutNetworkOptimization();
        Task ConfirmLanguageChange(LanguageViewModel lang);
    }
}
