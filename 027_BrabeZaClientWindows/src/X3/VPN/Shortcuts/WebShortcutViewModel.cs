using System;
using Common.Logging;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    public class WebShortcutViewModel : ShortcutViewModel
    {
        private readonly IUserWebBrowser _userWebBrowser;

        private static readonly ILog Log = LogManager.GetLogger<WebShortcutViewModel>();

        public WebShortcutViewModel(IUserWebBrowser userWebBrowser)
        {
            _userWebBrowser = userWebBrowser;
        }

        public override string Name
        {
            get => base.Name;
            // Every assigned name passes through PrepareName before the base setter stores it and
            // raises its notifications.
            set => base.Name = PrepareName(value);
        }

        /// <summary>
        /// Failures while building the Uri from the link or opening it are caught and logged, so
        /// Open does not throw to its caller.
        /// </summary>
        public override void Open()
        {
            try
            {
                _userWebBrowser.OpenUrl(new Uri(AppPathOrWebLink));
            }
            catch (Exception e)
            {
                Log.ErrorFormat("System cannot start this link {0}, path {1} error is {2}", Name, AppPathOrWebLink, e);
            }
        }

        private string PrepareName(string name)
        {
            if (name.ToLower().StartsWith("https://"))
            {
                name = name.Substring(8);
            }
            else if (name.ToLower().StartsWith("http://"))
            {
                name = name.Substring(7);
            }

            if (name.ToLower().StartsWith("www."))
            {
                name = name.Substring(4);
            }

            return name;
        }
    }
}
