/*
 * Immutable pair of a notification parameter and its computed display state, emitted by the bump
 * and toast managers' state streams.
 */
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
	public class NotificationStateData
	{
		public NotificationStateData(NotificationData notification, NotificationState state)
		{
			Notification = notification;
			State = state;
		}

		public NotificationData Notification { get; }

		public NotificationState State { get; }
	}
}
