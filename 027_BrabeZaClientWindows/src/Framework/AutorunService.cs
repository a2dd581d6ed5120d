using System.Diagnostics;
using Microsoft.Win32;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Starts the client at sign-in through the current user's Run key: enabling writes the quoted
    /// path of this executable under the product name, disabling removes the value.
    /// </summary>
    public class AutorunService : IAutorunService
    {
        private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string ValueName = "BrabeZa";

        public void EnableAutorun(bool enable)
        {
            using (var runKey = Registry.CurrentUser.CreateSubKey(RunKeyPath))
            {
                if (enable)
                {
                    runKey.SetValue(ValueName, $"\"{Process.GetCurrentProcess().MainModule.FileName}\"");
                }
                else
                {
                    runKey.DeleteValue(ValueName, false);
                }
            }
        }
    }
}
