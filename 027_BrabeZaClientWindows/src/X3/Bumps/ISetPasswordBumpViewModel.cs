/*
 * Declares the set-password bump popup as a Caliburn.Micro screen with a settable IsBusy flag, an
 * awaitable SendEmailAsync and ClosePopup.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.SetUpOtherDevices;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// The members of SetPasswordBumpViewModel, as its callers use them.
    /// </summary>
    public interface ISetPasswordBumpViewModel : IScreen
    {
        bool IsBusy { get; set; }
        /// <summary>
        /// Returns a Task; awaiting it lets a caller see when sending finishes or catch what it
        /// throws.
        /// </summary>
        Task SendEmailAsync();
        void ClosePopup();
    }
}
