using System;
using System.Reflection;

namespace BrabeZa.Client.Setup.Bootstrapper.Helpers
{
    public static class Helper
    {
        /// <summary>
        /// The version of this bundle, which is the version of the bootstrapper application.
        /// </summary>
        public static Version GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// A switch given as /name, -name or --name gives name.
        /// </summary>
        public static string StripCmdLineArg(string arg)
        {
            return arg?.Trim().TrimStart('-', '/');
        }
    }
}
