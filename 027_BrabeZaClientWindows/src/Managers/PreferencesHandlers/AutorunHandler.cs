/*
 * Keeps the autorun setting in step with the LaunchOnStartup preference: a binding on the
 * preferences calls EnableAutorun with that flag, and a null preferences object counts as false.
 */
using System;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Utils;


namespace BrabeZa.Client.Windows.Managers.PreferencesHandlers
{
    public class AutorunHandler
    {
        private static readonly ILog Log = LogManager.GetLogger<AutorunHandler>();
        public AutorunHandler(IPreferencesService prefs, IAutorunService autorun)
        {
            try
            {
                prefs.BindToProperty(x => x.Preferences, (p) => autorun.EnableAutorun(p?.LaunchOnStartup ?? false), true);
            }
            catch (Exception e)
            {
                // A failure is logged as a warning and not rethrown, so the handler still gets
                // constructed.
                Log.Warn(h=>h("AutorunHandler: Failed to enable={0} autorun on startup", prefs.Preferences?.LaunchOnStartup ?? false), e);
            }
        }
    }
}
