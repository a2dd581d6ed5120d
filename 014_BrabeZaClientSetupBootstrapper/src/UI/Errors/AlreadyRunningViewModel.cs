/*
 * Dialog model for the already-running error. Its two commands end the dialog by passing
 * ErrorAction.None or ErrorAction.Retry to Deactivate, and None is also passed to the base
 * constructor.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class AlreadyRunningViewModel : DialogScreen<ErrorAction>, IAlreadyRunningViewModel
    {
        public AlreadyRunningViewModel() : base(ErrorAction.None)
        {
        }

        /// <summary>
        /// Each read of this property builds a new command object.
        /// </summary>
        public DelegateCommand Close => new DelegateCommand(() => Deactivate(ErrorAction.None));

        public DelegateCommand Retry => new DelegateCommand(() => Deactivate(ErrorAction.Retry));
    }
}
