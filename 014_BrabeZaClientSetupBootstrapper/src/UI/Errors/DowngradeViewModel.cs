/*
 * Dialog model for the downgrade error, whose only command, Close, ends it with a null result.
 */
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class DowngradeViewModel : DialogScreen<object>, IDowngradeViewModel
    {
        public DowngradeViewModel() : base(null)
        {
        }

        public DelegateCommand Close => new DelegateCommand(() => Deactivate(null));
    }
}
