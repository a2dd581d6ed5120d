/*
 * Reports the version number stamped on the assembly that contains this service class.
 */
using System;
using System.Reflection;

namespace BrabeZa.Utils.Services
{
    public class AppInfoService : IAppInfoService
    {
        public Version GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
