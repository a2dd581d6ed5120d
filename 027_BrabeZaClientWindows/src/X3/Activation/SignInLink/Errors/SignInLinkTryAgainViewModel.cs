/*
 * These are the view models for the sign-in-link error dialogs, each built on
 * GenericDialogViewModelBase with the preferences service. The try-again and check-connection
 * models also offer a Contact Us action. It opens the support page picked by a selector over the
 * URL set, and IsContactUsVisible controls whether it is shown. The timeout model closes its
 * dialog with a result that tells the two buttons apart.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using System;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink.Errors
{
    public class SignInLinkTryAgainViewModel : GenericDialogViewModelBase, ISignInLinkTryAgainViewModel, IGenericDialogShowContactUs
    {
        private readonly IUserWebBrowser _browser;

        public SignInLinkTryAgainViewModel(IPreferencesService prefs, IUserWebBrowser browser) : base(prefs)
        {
            // A null browser fails here at construction, not later when Contact Us is clicked.
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        /// <summary>
        /// This auto-property raises no change notification of its own, so a value set after the
        /// view binds may not be reflected.
        /// </summary>
        public bool IsContactUsVisible { get; set; }

        public void ContactUs()
        {
            _browser.OpenUrl(x => x.SignInWithLinkContactSupportNetwork);
        }
    }

    public class SignInLinkUseActivationCodeDialogViewModel : GenericDialogViewModelBase, ISignInLinkUseActivationCodeDialogViewModel
    {
        public SignInLinkUseActivationCodeDialogViewModel(
            IPreferencesService prefs) : base(prefs)
        {
        }
    }

    public class SignInLinkCheckConnectionDialogViewModel : GenericDialogViewModelBase, ISignInLinkCheckConnectionDialogViewModel, IGenericDialogShowContactUs
    {
        private readonly IUserWebBrowser _browser;

        public SignInLinkCheckConnectionDialogViewModel(
            IPreferencesService prefs, 
            IUserWebBrowser browser) : base(prefs)
        {
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        public bool IsContactUsVisible { get; set; }

        public void ContactUs()
        {
            // This opens the same support target as the try-again dialog.
            _browser.OpenUrl(x => x.SignInWithLinkContactSupportNetwork);
        }
    }

    public class SignInLinkBusinessUserDialogViewModel : GenericDialogViewModelBase, ISignInLinkBusinessUserDialogViewModel
    {
        public SignInLinkBusinessUserDialogViewModel(
            IPreferencesService prefs) : base(prefs)
        {
        }
    }

    public class SignInLinkTimeoutDialogViewModel : GenericDialogViewModelBase, ISignInLinkTimeoutDialogViewModel
    {
        public SignInLinkTimeoutDialogViewModel(
            IPreferencesService prefs
            ) : base(prefs)
        {
        }

        public void ReSend()
        {
            // The false result marks the resend choice, and Signin closes with true, so whoever
            // opened the dialog can tell which button was used.
            this.TryClose(false);
        }

        public void Signin()
        {
            this.TryClose(true);
        }
    }
}
