/*
 * Shows the engine's diagnostics log in a window and lets the user save it or ask for help. On
 * activation it loads the engine's current log text and subscribes to the event sink's diagnostics
 * messages. Each message then either replaces or extends Logs and raises IsLogsChanged.
 * Deactivation removes the subscription. Saving tries a fixed "Diagnostics" location first, then a
 * save dialog, and shows an error dialog only when both fail.
 */
using Caliburn.Micro;
using System;
using System.Linq.Expressions;
using System.Windows; 
using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.AppService.Grpc;
 

namespace BrabeZa.Client.Windows.X3
{
    public class DiagnosticsViewModel : DetectActiveWindowScreen, IDiagnosticsViewModel
    {
        private readonly IJsonRpcEngineService _engineService;
        private readonly IAppServiceEventSink _eventSink;
        private readonly IAppWindowManager _appWindowManager;
        private readonly ILogsUserService _logsService;
        private readonly IJsonRpcEventsListener _jsonRpcEventsListener;
        private readonly IProcessService _processService;
        private readonly IDialogService _dialogService;
        private bool _isWindowOpen;
        private double _left;
        private double _top;
        private double _width;
        private double _height; 
        private string _logs;
        /// <summary>
        /// Set to true after every log update so the view has a separate signal beyond the Logs
        /// text itself.
        /// </summary>
        private bool _isLogsChanged;

        public DiagnosticsViewModel(
            IJsonRpcEngineService engineService,
            IAppServiceEventSink eventSink,
            IAppWindowManager appWindowManager,
            ILogsUserService logsService,
            IJsonRpcEventsListener jsonRpcEventsListener,
            IProcessService processService,
            IDialogService dialogService,
            IWindowIdleDetector windowIdleDetector) : base(windowIdleDetector)
        {
            _engineService = engineService;
            _eventSink = eventSink;
            _appWindowManager = appWindowManager;
            _logsService = logsService;
            _jsonRpcEventsListener = jsonRpcEventsListener;
            _processService = processService;
            _dialogService = dialogService;

            WindowTitle = LanguageHelper.ReadKey("diagnostics.title.text");
        }

        public string WindowTitle { get; private set; }

        public double Left
        {
            get => _left;
            set
            {
                // Skips the store and the notification when the window reports a position the
                // ApproxEquals extension treats as equal to the stored one.
                if (_left.ApproxEquals(value)) return;
                _left = value;
                NotifyOfPropertyChange(() => Left);
            }
        }

        public double Top
        {
            get => _top;
            set
            {
                if (_top.ApproxEquals(value)) return;
                _top = value;
                NotifyOfPropertyChange(() => Top);
            }
        }

        public double Width
        {
            get => _width;
            set
            {
                if (_width.ApproxEquals(value)) return;
                _width = value;
                NotifyOfPropertyChange(() => Width);
            }
        }

        public double Height
        {
            get => _height;
            set
            {
                if (_height.ApproxEquals(value)) return;
                _height = value;
                NotifyOfPropertyChange(() => Height);
            }
        }

        public string Logs
        {
            get => _logs;
            set
            {
                // Ordinary string equality, so assigning identical text (or null over null) raises
                // no notification.
                if (_logs == value) return;
                _logs = value;
                NotifyOfPropertyChange(() => Logs);
            }
        }

        public bool IsLogsChanged
        {
            get => _isLogsChanged;
            // No equality check here: assigning true while already true still notifies, so every
            // log update reaches the bindings.
            set
            {
                _isLogsChanged = value;
                NotifyOfPropertyChange(() => IsLogsChanged);
            }
        }

        public void DiagnosticsSaveResults()
        {
            // On success the Documents "Diagnostics" folder is opened. On failure the user is
            // offered a save dialog instead.
            if (_logsService.SaveLogsToLocation("Diagnostics", null))
            {
                _processService.ShowFolder(
                    new DiskLocation(DiskArea.documents, "Diagnostics"));
            }
            else
            {
                if (_logsService.SaveLogsWithDialog(null))
                {
                    // Saved through the dialog, so no folder is opened and no error is shown.
                    return;
                }

                // Reached only when both the fixed location and the dialog report failure.
                ShowSaveFailedMessage();
            }
        }

        public void DiagnosticsContactSupport()
        {
            // Closes this window before help is shown, so the diagnostics view does not stay open
            // behind it.
            this.TryClose(default);
            _appWindowManager.ShowHelp();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The snapshot is taken before subscribing. Later messages are then appended to, or
            // replace, this initial text.
            Logs = _engineService.GetLogs().Data;
            _eventSink.NewDiagnosticsMessage += OnNewMessage;
            _isWindowOpen = true;
            IsLogsChanged = true;
        }

        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Unsubscribing keeps a deactivated view model from still receiving and appending
            // engine messages.
            _eventSink.NewDiagnosticsMessage -= OnNewMessage;
            _isWindowOpen = false;
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        private void ShowSaveFailedMessage()
        {
            _dialogService.ShowGenericDialog(
                 new GenericDialogParams
                 {
                     WindowTitleText = LanguageHelper.ReadKey("diagnostics.result_saved_error.title"),
                     CaptionText = LanguageHelper.ReadKey("diagnostics.result_saved_error.caption"),
                     MessageText = LanguageHelper.ReadKey("diagnostics.result_saved_error.text"),
                     WindowHeight = 105d,
                     IsOkDefault = true
                 });
      }

        private void OnNewMessage(DiagnosticsReply reply)
        {
            // A Clear message replaces everything, with no newline added. Otherwise the message is
            // appended plus a newline: Logs "a\n" with message "b" becomes "a\nb\n", while Clear
            // with "c" gives "c".
            if (reply.Clear)
            {
                Logs = reply.Message;
            }
            else
            {
                Logs += reply.Message + Environment.NewLine;
            }
            IsLogsChanged = true;
        }
    }
}
