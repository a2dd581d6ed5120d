using System.Collections.Generic;
using BrabeZa.Common.Shared;

namespace BrabeZa.Client.Windows.Options.AdvancedProtection
{
    public partial class AdvancedProtectionOptionsViewModel
    {
        /// <summary>
        /// A change in the user's features can add or remove blockers, so the Has properties are
        /// re-read.
        /// </summary>
        private void OnFeatureChanged(IEnumerable<Feature> features)
        {
            RefreshPermissions();
        }
    }
}
