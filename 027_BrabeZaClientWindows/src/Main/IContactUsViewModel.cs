using System;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.Main
{
    /// <summary>
    /// The members of ContactUsViewModel, as its callers use them.
    /// </summary>
    public interface IContactUsViewModel : IScreen, IViewAware
    {
        string WindowTitle { get; }
        string Details { get; set; }
        bool AttachLog { get; set; }
        void SendToSupport();
        bool IsEnabled { get; set; }
        void Cancel();
        bool IsBusy { get; set; }
    }
}
