/*
 * Names three notification states. Pending has the value zero and so is the default.
 */
namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    public enum NotificationState
    {
        Pending,
        Active,
        Expired
    }
}
