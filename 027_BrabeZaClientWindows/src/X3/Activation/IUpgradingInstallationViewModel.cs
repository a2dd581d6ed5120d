/*
 * Declares what callers of the upgrade screen see: a Caliburn.Micro IScreen that can be activated
 * like the other screens, plus an awaitable Upgrade and a ShowMessage flag.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using System.Windows;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// The members of UpgradingInstallationViewModel, as its callers use them.
    /// </summary>
    public interface IUpgradingInstallationViewModel : IScreen
    {
        /// <summary>
        /// Returns a Task, so callers can await the whole upgrade.
        /// </summary>
        Task Upgrade();
        bool ShowMessage();
    }
}
