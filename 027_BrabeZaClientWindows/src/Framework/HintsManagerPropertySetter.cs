/*
 * Stores in the application's saved settings whether the pre- and post-connection hints have been
 * shown, plus recent connection durations, saving after each change. A static flag shared by all
 * instances gates the post-connection hint: EnablePostConnectionHint must run while the hint is
 * unshown, or DisablePostConnectionHint does nothing.
 */
using System;
using System.Globalization;

namespace BrabeZa.Client.Windows.Framework
{
    public class HintsManagerPropertySetter : IHintsManagerPropertySetter
    {
        /// <summary>
        /// Static, so every instance sees it; only EnablePostConnectionHint sets it and
        /// DisableAllHints clears it.
        /// </summary>
        private static bool _isPostConnectionHintEnabled = false;

        public void DisablePreConnectionHint()
        {
            // Skips the save when the flag is already set.
            if (!Properties.Settings.Default.HasPreConnectionHintBeenShown)
            {
                Properties.Settings.Default.HasPreConnectionHintBeenShown = true;
                Properties.Settings.Default.Save();
            }
        }

        public void DisablePostConnectionHint()
        {
            if (!Properties.Settings.Default.HasPostConnectionHintBeenShown && _isPostConnectionHintEnabled)
            {
                Properties.Settings.Default.HasPostConnectionHintBeenShown = true;
                Properties.Settings.Default.Save();
            }
        }

        public void EnablePostConnectionHint()
        {
            if (!Properties.Settings.Default.HasPostConnectionHintBeenShown)
            {
                _isPostConnectionHintEnabled = true;
                Properties.Settings.Default.HasPostConnectionHintBeenShown = false;
                Properties.Settings.Default.Save();
            }
        }

        public void DisableAllHints()
        {
            DisablePreConnectionHint();
            DisablePostConnectionHint();
            _isPostConnectionHintEnabled = false;
        }

        public void RecordConnectionTimeInfo(DateTime connectionStartTime)
        {
            // Rounded up, so 0.2 s counts as 1; a future start time gives zero or less and is not
            // recorded.
            var connectionTime = (int)Math.Ceiling(DateTime.Now.Subtract(connectionStartTime).TotalSeconds);
            if (connectionTime > 0 && connectionTime < int.MaxValue)
            {
                // With four entries the oldest is dropped first, so at most four are kept.
                if (Properties.Settings.Default.ConnectionTimeInfo.Count > 3)
                {
                    Properties.Settings.Default.ConnectionTimeInfo.RemoveAt(0);
                }

                Properties.Settings.Default.ConnectionTimeInfo.Add(connectionTime.ToString(CultureInfo.InvariantCulture));
                Properties.Settings.Default.Save();
            }
        }

        public void ReactivateAllHints()
        {
            Properties.Settings.Default.HasPreConnectionHintBeenShown = false;
            Properties.Settings.Default.HasPostConnectionHintBeenShown = false;
            Properties.Settings.Default.Save();
        }
    }
}
