/*
 * Runs the action behind a toast button. The identifier is used as the message type name to find
 * the executer, and the action is looked up by its combined argument.
 */
using System;
using System.Linq;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter;

namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    public class ToastMessageActionExecuter : IToastMessageActionExecuter
    {
        private readonly INotificationExecuterFactory _notificationExecuterFactory;

        public ToastMessageActionExecuter(INotificationExecuterFactory notificationExecuterFactory)
        {
            _notificationExecuterFactory = notificationExecuterFactory;
        }

        public void ExecuteMessageAction(string identifier, string arg)
        {
            var executer = _notificationExecuterFactory.Create(identifier);
            if (executer?.Message != null && executer.Message is UIMessage message)
            {
                // Example: identifier "X" and arg "ok" select the action whose Arg is "X#ok". No
                // match runs nothing, and two actions with the same Arg make SingleOrDefault
                // throw.
                var action = message.MessageActions.SingleOrDefault(x => x.Arg == identifier + "#" + arg);

                if (action?.Action != null)
                {
                    action.Action();
                }
            }
        }
    }
}
