using Caliburn.Micro;
using System;
using System.Diagnostics;
using System.Text;
using Common.Logging;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.Main
{
    /// <summary>
    /// The members of ContactUsDialogViewModel, as its callers use them.
    /// </summary>
    public interface IContactUsDialogViewModel : IScreen
    {
        string WindowTitle { get; set; }
        string Message { get; set; }
        string Description { get; set; }
        string OkButtonText { get; set; }
        bool IsSendMailVisible { get; set; }
        string UserText { get; set; }
        void SendEmail();
        void Ok();
    }
}
