/*
 * Backs a window that asks the support service to email set-up instructions for other devices.
 * SendEmailAsync marks the screen busy and races the send against a 15-second delay. It then shows
 * the success dialog and closes the window, or shows the failure dialog and leaves the window
 * open. Timeouts, a false result and exceptions all end in the failure dialog, and exceptions are
 * also logged. The window title is read from the language resources once, at construction.
 */
using System;
using System.Threading.Tasks;

using Common.Logging;

using Caliburn.Micro;

using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    public class SetUpOtherDevicesViewModel : DetectActiveWindowScreen, ISetUpOtherDevicesViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<SetUpOtherDevicesViewModel>();
        
        private readonly ISupportService _supportService;
        private readonly IDialogService _dialogService;
        private readonly ISyncContext _syncContext;
        private readonly ISetUpOtherDevicesSuccessViewModel _setUpOtherDevicesSuccess;
        private readonly ISetUpOtherDevicesFailureViewModel _setUpOtherDevicesFailure;

        public string WindowTitle { get; private set; }
        
        private bool _isBusy;

        public SetUpOtherDevicesViewModel(ISupportService supportService,
                                          IDialogService dialogService,
                                          ISyncContext syncContext,
                                          ISetUpOtherDevicesSuccessViewModel setUpOtherDevicesSuccess,
                                          ISetUpOtherDevicesFailureViewModel setUpOtherDevicesFailure,
                                          IWindowIdleDetector windowIdleDetector)
            : base(windowIdleDetector)
        {
            _supportService = supportService ?? throw new ArgumentNullException(nameof(supportService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _setUpOtherDevicesSuccess = setUpOtherDevicesSuccess ?? throw new ArgumentNullException(nameof(setUpOtherDevicesSuccess));
            _setUpOtherDevicesFailure = setUpOtherDevicesFailure ?? throw new ArgumentNullException(nameof(setUpOtherDevicesFailure));
            
            // The title is read once here, so it does not change for this instance.
            WindowTitle = LanguageHelper.ReadKey("set_up_other_devices.title");
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => this.SetProperty(ref _isBusy, value);
        }

        public async Task SendEmailAsync()
        {
            // Set before the send starts, and cleared on every path below before a dialog is
            // shown.
            IsBusy = true;

            try
            {
                // The delay comes from the sync context rather than Task.Delay, and it sets the
                // timeout for the race below.
                var timeoutTask = _syncContext.Delay(TimeSpan.FromSeconds(15));
                // Task.Run moves the send off the calling thread so the UI stays responsive while
                // it waits.
                var sendTask = Task.Run(() => _supportService.SendSetUpDevicesEmail());
                var winner = await Task.WhenAny(sendTask, timeoutTask);
                // If the delay finishes first, the attempt counts as failed; the send is not
                // cancelled and its later result is ignored.
                var success = winner == sendTask;
                if (success)
                {
                    // The send already finished; awaiting it yields its result, and any exception
                    // it threw is rethrown into the catch below.
                    success = await sendTask;
                }
                if (success)
                {
                    IsBusy = false;
                    _dialogService.ShowGenericDialog<ISetUpOtherDevicesSuccessViewModel>(_setUpOtherDevicesSuccess);
                    // The window closes only on success; after a failure it stays open so the user
                    // can send again.
                    this.TryClose();
                }
                else
                {
                    IsBusy = false;
                    _dialogService.ShowGenericDialog<ISetUpOtherDevicesFailureViewModel>(_setUpOtherDevicesFailure);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Log.Error("Error sending \"Set Up Other Devices\" email", ex);
                _dialogService.ShowGenericDialog<ISetUpOtherDevicesFailureViewModel>(_setUpOtherDevicesFailure);
            }
        }
    }
}
