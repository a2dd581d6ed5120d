/*
 * Reports and switches whether this executable starts with Windows, using a value named after the
 * application under the machine-wide Run registry key that holds the executable's path.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace BrabeZa
{
    public class AutoStartManager
    {
        private const string _regPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private readonly string _appName;
        private readonly string _appPath;

        public AutoStartManager(string appName)
        {
            _appName = appName;
            _appPath = Application.ExecutablePath;
        }

        public bool Autostart
        {
            get
            {
                using (var rk = Registry.LocalMachine.OpenSubKey(_regPath, false)) return rk.GetValue(_appName) != null;
            }
            set
            {
                using (var rk = Registry.LocalMachine.OpenSubKey(_regPath, true))
                {
                    // Deleting passes false for throwOnMissingValue, so switching off when no
                    // value exists does nothing.
                    if (value) rk.SetValue(_appName, _appPath);
                    else rk.DeleteValue(_appName, false);
                }
            }
        }
    }
}
