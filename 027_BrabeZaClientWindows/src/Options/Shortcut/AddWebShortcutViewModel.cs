/*
 * Dialog model for entering one web link. The title comes from the language resources, and each
 * activation clears the link and resets the error flag. OkButton closes the dialog with true only
 * when the URI validator accepts the link. Otherwise the dialog stays open with IsValidWebLink
 * false, so the view can show the error.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut
{
    using Caliburn.Micro;
    using Framework;
    using Framework.Windows;
    using Languages;
    using Managers.WindowIdleDetector;
    using Operations;

    public class AddWebShortcutViewModel : DetectActiveWindowScreen, IAddWebShortcutViewModel
    {
        private readonly IUriValidator _uriValidator;
        private string _webLink;
        private bool _isValidWebLink;

        public AddWebShortcutViewModel(IUriValidator uriValidator, IWindowIdleDetector windowIdleDetector) : base(windowIdleDetector)
        {
            WindowTitle = LanguageHelper.ReadKey("options.shortcut_add_web_link_dialog.title");
            _uriValidator = uriValidator;
        }

        public string WindowTitle { get; private set; }

        public bool IsValidWebLink
        {
            get => _isValidWebLink;
            set => this.SetProperty(ref _isValidWebLink, value, nameof(IsValidWebLink));
        }

        public string WebLink
        {
            get => _webLink;
            set => this.SetProperty(ref _webLink, value, nameof(WebLink));
        }

        public void OkButton()
        {
            // Validation runs only when OK is pressed, not while typing; the result is stored in a
            // notifying property so bindings see it.
            IsValidWebLink = _uriValidator.Validate(WebLink);

            if (!IsValidWebLink)
            {
                return;
            }

            // True becomes the ShowDialog result that the caller checks before adding a shortcut.
            this.TryClose(true);
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The options page shows this same instance every time, so activation must clear the
            // previous link and set the flag back to valid.
            IsValidWebLink = true;
            WebLink = string.Empty;
            await base.OnActivateAsync(cancellationToken);
        }
    }
}
