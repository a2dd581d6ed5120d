using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using System;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink.Errors
{
    /// <summary>
    /// The members of SignInLinkCheckConnectionDialogViewModel, as its callers use them.
    /// </summary>
    public interface ISignInLinkCheckConnectionDialogViewModel : IGenericDialogViewModelBase, IGenericDialogShowContactUs
    {
        bool IsContactUsVisible { get; set; }
        void ContactUs();
    }
}
