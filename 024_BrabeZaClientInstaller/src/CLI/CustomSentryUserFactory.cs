/*
 * Clears the username, id and IP address of each SharpRaven user it creates before returning that
 * user.
 */
using SharpRaven.Data;

namespace BrabeZa.Client.Installer.CLI
{
    public class CustomSentryUserFactory : SentryUserFactory
    {
        protected override SentryUser OnCreate(SentryUser user)
        {
            user.Username = null;
            user.Id = null;
            user.IpAddress = null;
            return user;
        }
    }
}
