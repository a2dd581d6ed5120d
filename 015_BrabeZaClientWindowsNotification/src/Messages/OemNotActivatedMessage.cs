/*
 * Builds a balloon whose title and text come from the "notification.start_free_trial" keys for the
 * given language, shown with an info icon. Clicking it asks the client UI service to open the
 * client app.
 */
using System;
using BrabeZa.Client.Windows.Notification.App.Messages.Base;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class OemNotActivatedMessage : BalloonMessage
    {
        private readonly IClientUIService _clientUIService;

        public OemNotActivatedMessage(IClientUIService clientUIService, String language)
        {
            // A null service fails at construction rather than on the first click.
            _clientUIService = clientUIService ?? throw new ArgumentNullException(nameof(clientUIService));

            Title = LanguageHelper.ReadKey("notification.start_free_trial.title", language);
            Message = LanguageHelper.ReadKey("notification.start_free_trial.text", language);
            Icon = System.Windows.Forms.ToolTipIcon.Info;
            // The handler is attached directly to Clicked, so the Action property stays null.
            Clicked += OnClicked;
        }

        private void OnClicked(object sender, EventArgs e)
        {
            _clientUIService.OpenClientApp();
        }

    }
}
