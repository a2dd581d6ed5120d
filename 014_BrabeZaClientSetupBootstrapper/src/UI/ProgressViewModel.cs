/*
 * Holds the progress screen's state: the running action, a percentage, and two prerequisite flags
 * from which IsPrerequisite is derived.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public class ProgressViewModel : Screen, IProgressViewModel
    {
        private BundleAction _action;
        private int _progress;
        private bool _isVcRedist;
        private bool _isNetCore;

        public BundleAction Action
        {
            get => _action;
            set => Set(ref _action, value);
        }

        public int Progress
        {
            get => _progress;
            set => Set(ref _progress, value);
        }

        public bool IsVcRedist
        {
            get => _isVcRedist;
            set
            {
                // Set reports whether the value changed, and only then is IsPrerequisite
                // announced. It is computed from both flags and has no setter to raise its own
                // notification.
                if (Set(ref _isVcRedist, value))
                {
                    OnPropertyChanged(nameof(IsPrerequisite));
                }
            }
        }

        public bool IsNetCore
        {
            get => _isNetCore;
            set
            {
                if (Set(ref _isNetCore, value))
                {
                    OnPropertyChanged(nameof(IsPrerequisite));
                }
            }
        }

        /// <summary>
        /// True when either flag is set; ShellViewModel.SetProgressType sets at most one of them.
        /// </summary>
        public bool IsPrerequisite => IsVcRedist || IsNetCore;
    }
}
