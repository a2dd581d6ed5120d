using System;

namespace BrabeZa.Utils.Services
{
    public static class EnvironmentServiceExtensions
    {
        public static bool IsWin10(this IEnvironmentService environmentService)
        {
            // Version(10,0,0,0) compares greater than Version(10,0), so a reported OSVersion
            // lacking build and revision fields fails this check.
            return environmentService.OSVersion >= new Version(10, 0, 0, 0); // Windows 10
        }
    }
}
