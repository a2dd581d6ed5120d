using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    /// <summary>
    /// A failure with its message and code; the user can report it or close.
    /// </summary>
    public class ErrorViewModel : DialogScreen<ErrorAction>, IErrorViewModel
    {
        private string _message;
        private int? _code;

        public ErrorViewModel() : base(ErrorAction.None)
        {
        }

        public string Message
        {
            get => _message;
            set => Set(ref _message, value);
        }

        public int? Code
        {
            get => _code;
            set => Set(ref _code, value);
        }

        public DelegateCommand Report => new DelegateCommand(() => Deactivate(ErrorAction.Report));
        public DelegateCommand Close => new DelegateCommand(() => Deactivate(ErrorAction.None));
    }

    /// <summary>
    /// The Windows Installer service could not be used; the user can retry or close.
    /// </summary>
    public class ServiceFailureViewModel : DialogScreen<ErrorAction>, IServiceFailureViewModel
    {
        public ServiceFailureViewModel() : base(ErrorAction.None)
        {
        }

        public DelegateCommand Close => new DelegateCommand(() => Deactivate(ErrorAction.None));
        public DelegateCommand Retry => new DelegateCommand(() => Deactivate(ErrorAction.Retry));
    }
}
