/*
 * Declares the calls that show a short title with longer text to the user at error, alert, info or
 * custom-icon level.
 */
using BrabeZa.Client.Engine.Services;
using System;

namespace BrabeZa.Client.Windows.Managers
{
    public interface IUserNotificationService
    {
        void ShowErrorNotification(string shortDescription, string longDescription);
        void ShowAlertNotification(string statusShortDescription, string statusLongDescription);
        void ShowInfoNotification(string statusShortDescription, string statusLongDescription);
        /// <summary>
        /// The icon and the URL selector are optional and default to null.
        /// </summary>
        void ShowCustomIconNotification(string statusShortDescription, string statusLongDescription, System.Drawing.Icon ico = null, Func<IAppUrls, Uri> url = null);
    }
}
