/*
 * Keeps the system autorun setting in line with the LaunchOnStartup preference by forwarding that
 * value to the autorun service through a property binding.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;

using Common.Logging;
using System;

namespace BrabeZa.Client.Windows.Framework
{
    public class AutorunHandler
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IAutorunService _autorun;

        public AutorunHandler(IPreferencesService ctl, IAutorunService autorun)
        {
            _autorun = autorun;

            // Failures while setting up the binding are logged as warnings instead of propagated,
            // so constructing the handler does not fail.
            try
            {
                ctl.BindToProperty(x => x.Preferences, p => EnableAutorun(p.LaunchOnStartup));
            }
            catch (Exception ex)
            {
                Log.Warn(h => h("AutorunHandler: Failed to enable={0} autorun on startup:", ctl.Preferences.LaunchOnStartup), ex);
            }
        }

        public void EnableAutorun(bool enable)
        {
            _autorun.EnableAutorun(enable);
        }

        private bool _autorunEnabled;
        /// <summary>
        /// Stored flag only; setting it does not call the autorun service.
        /// </summary>
        public bool AutorunEnabled
        {
            get { return _autorunEnabled; }
            set { _autorunEnabled = value; }
        }
    }
}
