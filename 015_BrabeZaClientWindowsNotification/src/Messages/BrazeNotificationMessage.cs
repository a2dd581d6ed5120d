/*
 * A toast message filled straight from the constructor's arguments instead of from language keys.
 * The texts, logo and hero image are stored as given and the duration is fixed to long. The one
 * supplied button is kept until OnInit adds it to MessageActions.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.NotificationSetting;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class BrazeNotificationMessage: UIMessage, IMessage
    {
        private readonly UIMessageAction _action;

        public BrazeNotificationMessage(
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            string id,
            string title,
            string description,
            string logo,
            string image,
            UIMessageAction action)
            : base(languageService, sideStorage)
        {
            ContentCardId = id;
            Title = title;
            Description = description;
            Logo = logo;
            Image = image;
            Duration = UIMessageDurationType.Long;
            _action = action;
        }

        /// <summary>
        /// Card id that the executer reads back when it reports shown, clicked and dismissed
        /// impressions for this message.
        /// </summary>
        public string ContentCardId { get; }

        protected override void OnInit()
        {
            MessageActions.Add(_action);
        }
    }
}
