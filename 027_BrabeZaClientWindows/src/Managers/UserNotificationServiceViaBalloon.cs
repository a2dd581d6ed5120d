/*
 * Shows user notifications as taskbar balloons through the taskbar manager. The error, alert and
 * info calls share one helper that differs only in the balloon icon. Before any new balloon or
 * custom-icon notice appears, the current balloon is hidden. When both texts are blank, no balloon
 * is shown and the current one stays.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Platform;
using System;

namespace BrabeZa.Client.Windows.Managers
{
    public class UserNotificationServiceViaBalloon : IUserNotificationService
    {
        private readonly ITaskbarManager _taskbarManager;

        public UserNotificationServiceViaBalloon(ITaskbarManager taskbarManager)
        {
            _taskbarManager = taskbarManager;
        }

        public void ShowErrorNotification(string shortDescription, string longDescription)
        {
            ShowBalloon(shortDescription, longDescription, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Error);
        }

        public void ShowCustomIconNotification(string shortDescription, string longDescription, System.Drawing.Icon ico = null, Func<IAppUrls, Uri> url = null )
        {
            CloseBalloon();

            // When no icon is passed, the application icon from the project resources is used
            // instead.
            ico = ico ??BrabeZa.Client.Windows.Properties.Resources.ApplicationIcon;

            _taskbarManager.ShowCustomIconNotification(true, shortDescription, longDescription, ico, url);
        }

        void ShowBalloon(string shortDescription, string longDescription, Hardcodet.Wpf.TaskbarNotification.BalloonIcon balloonIcon)
        {
            // Both texts blank means there is nothing to show, so even the close step is skipped.
            if (string.IsNullOrWhiteSpace(shortDescription) && string.IsNullOrWhiteSpace(longDescription))
                return;

            CloseBalloon();

            _taskbarManager.ShowBalloonTip(true, shortDescription, longDescription, balloonIcon);
        }

        private void CloseBalloon()
        {
            // Passing false with empty texts and no icon hides whatever balloon is visible instead
            // of showing a new one.
            _taskbarManager.ShowBalloonTip(false, "", "", Hardcodet.Wpf.TaskbarNotification.BalloonIcon.None);
        }

        public void ShowAlertNotification(string shortDescription, string longDescription)
        {
            ShowBalloon(shortDescription, longDescription, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Warning);
        }

        public void ShowInfoNotification(string shortDescription, string longDescription)
        {
            ShowBalloon(shortDescription, longDescription, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Info);
        }
    }
}
