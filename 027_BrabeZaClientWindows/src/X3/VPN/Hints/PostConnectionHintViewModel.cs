/*
 * Marks the post-connection hint as shown in settings each time the screen activates, after base
 * activation completes; the class holds no other state.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public class PostConnectionHintViewModel : Screen, IPostConnectionHintViewModel
    {
        private readonly ISettingsService _settingsService;

        public PostConnectionHintViewModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // This is written on every activation, not only the first, so once any activation has
            // completed the flag stays true.
            _settingsService.HasPostConnectionHintBeenShown = true;
        }
    }
}
