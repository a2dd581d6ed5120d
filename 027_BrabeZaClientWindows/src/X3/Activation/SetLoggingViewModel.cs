/*
 * Turns logging on or off when the user chooses, then closes the screen. A busy flag, bound to the
 * view through SetProperty, blocks repeat requests while a change runs. The flag is cleared again
 * whenever the screen activates. The change itself runs on a background task, and any exception is
 * rethrown on the UI thread.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Framework;
using System;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class SetLoggingViewModel : Screen, ISetLoggingViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<SetLoggingViewModel>();
        private readonly ILoggingService _loggingService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// This is true from just before the background work starts until the finally block runs.
        /// </summary>
        private bool _isSetLoggingStateInProgress;

        public SetLoggingViewModel(ILoggingService loggingService, IAppWindowManager appWindowManager, IEventAggregator eventAggregator)
        {
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
            _appWindowManager = appWindowManager ?? throw new ArgumentNullException(nameof(appWindowManager));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // Resets the flag on activation so a screen reopened after an interrupted change does
            // not stay blocked.
            IsSetLoggingStateInProgress = false;
        }

        public bool IsSetLoggingStateInProgress
        {
            get => _isSetLoggingStateInProgress;
            set
            {
                this.SetProperty(ref _isSetLoggingStateInProgress, value);
            }
        }

        public async Task SetLogging(bool isEnabled)
        {
            // Because the flag is set before the first await, a second click during a running
            // change returns here without starting another.
            if (IsSetLoggingStateInProgress)
            {
                return;
            }

            try
            {
                Log.Debug($"User {(isEnabled ? "enabled" : "disabled")} logging");

                IsSetLoggingStateInProgress = true;

                // Runs off the calling thread. The result is true when logging already matches the
                // request, in which case no windows are closed and nothing is changed. Otherwise
                // it is true only when SetLogging reports Success, so the screen stays open after
                // a failed change.
                if (await Task.Run(async () =>
                {
                    if (_loggingService.IsLoggingEnabled == isEnabled)
                    {
                        return true;
                    }
                    // Secondary windows are closed before the logging state changes.
                    _appWindowManager.CloseSecondaryWindows();
                    return await _loggingService.SetLogging(isEnabled, true) == SetLoggingResult.Success;
                }))
                {
                    this.TryClose();
                }
            }
            catch (Exception ex)
            {
                // The exception is wrapped and thrown inside a UI-thread callback rather than from
                // this Task, so it is raised on the UI thread instead of surfacing only through
                // the Task's result.
                Execute.BeginOnUIThread(() =>
                {
                    throw new Exception("SetLogging has an exception", ex);
                });
            }
            finally
            {
                // Runs on every path of the change, so the in-progress flag is always cleared
                // afterwards; an ignored repeat call returns before it and leaves the flag set.
                IsSetLoggingStateInProgress = false;
            }
        }
    }
}
