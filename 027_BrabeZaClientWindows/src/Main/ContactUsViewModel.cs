/*
 * Drives the contact-support form: the user enters Details and chooses AttachLog, and
 * SendToSupport submits them through ISupportService on a BackgroundWorker. While sending,
 * IsEnabled and IsBusy lock the form. On completion a ContactUsDialogViewModel is shown as a
 * dialog with success or failure text. On failure that dialog gets the typed text and shows its
 * send-mail option; on success the text is cleared and this window closes. Each activation resets
 * Details and AttachLog.
 */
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
    public class ContactUsViewModel : DetectActiveWindowScreen, IContactUsViewModel
    {
        [Obsolete] private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetCurrentClassLogger();

        private readonly IEventAggregator _events;
        private readonly ISupportService _controlService;
        private readonly IWindowManager _windowManager;
        private string _details;
        private bool _attachLog;
        private bool _isEnabled = true;
        private bool _isBusy;

        /// <summary>
        /// MEF attribute marking this constructor as the one used for composition.
        /// </summary>
        [System.ComponentModel.Composition.ImportingConstructor]
        public ContactUsViewModel(
            IEventAggregator events,
            ISupportService controlService,
            IWindowManager windowManager,
            IWindowIdleDetector windowIdleDetector)
            : base(windowIdleDetector)
        {
            _events = events;
            _controlService = controlService;
            _windowManager = windowManager;
            WindowTitle = LanguageHelper.ReadKey("contact_support.window.title");
            _details = string.Empty;
            _attachLog = GetAttachLogState();
        }

        /// <summary>
        /// Resets the form on every activation, so a reopened window starts with empty Details and
        /// AttachLog back to its default.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            AttachLog = GetAttachLogState();
            Details = string.Empty;
        }

        public string WindowTitle { get; private set; }

        public string Details
        {
            get { return _details; }
            set
            {
                // Equal values return early, so SetProperty only runs on a real change.
                if (_details == value)
                {
                    return;
                }
                ViewModelUtils.SetProperty(this, ref _details, value, "Details", null, null);
            }
        }

        public bool AttachLog
        {
            get { return _attachLog; }
            set
            {
                if (_attachLog == value)
                {
                    return;
                }
                ViewModelUtils.SetProperty(this, ref _attachLog, value, "AttachLog", null, null);

                // SaveAttachLogState runs only after a real change, because equal values returned
                // above.
                SaveAttachLogState();
            }
        }

        public void SendToSupport()
        {
            // Resolved from the container before the worker starts; both completion branches fill
            // in its texts and show it.
            var contactUsMessageViewModel = IoC.Get<ContactUsDialogViewModel>();
            IsEnabled = false;
            IsBusy = true;
            // RunWorkerCompleted is raised through the synchronization context current at
            // RunWorkerAsync, and the UI updates below are also marshalled through
            // Execute.OnUIThreadAsync.
            var backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.DoWork += delegate
            {
                // Runs off the UI thread and reads Details and _attachLog when the work starts;
                // any exception it throws becomes e.Error.
                _controlService.SendMessageToSupport(Details, _attachLog);
            };
            backgroundWorker.RunWorkerCompleted += delegate(object sender,
                System.ComponentModel.RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    Log.Error("Error submitting support ticket", e.Error);

                    Execute.OnUIThreadAsync(async () =>
                    {
                        contactUsMessageViewModel.WindowTitle = LanguageHelper.ReadKey("contact_support.window.title");
                        contactUsMessageViewModel.Message =
                            LanguageHelper.ReadKey("contact_support.error_send_failure.title");
                        contactUsMessageViewModel.Description =
                            LanguageHelper.ReadKey("contact_support.error_send_failure.text");
                        contactUsMessageViewModel.OkButtonText =
                            LanguageHelper.ReadKey("contact_support.error_try_again.button_label");
                        // Passes the typed text so the dialog's SendEmail can include it in the
                        // fallback email.
                        contactUsMessageViewModel.UserText = Details;
                        contactUsMessageViewModel.IsSendMailVisible = true;
                        _windowManager.ShowDialog(contactUsMessageViewModel);
                    });
                }
                else
                {
                    Log.Info("Support ticket submitted: " + Details);
                    Execute.OnUIThreadAsync(async () =>
                    {
                        IsBusy = false;
                        contactUsMessageViewModel.WindowTitle = LanguageHelper.ReadKey("contact_support.window.title");
                        contactUsMessageViewModel.Message = LanguageHelper.ReadKey("contact_support.success.title");
                        contactUsMessageViewModel.Description = LanguageHelper.ReadKey("contact_support.success.text");
                        contactUsMessageViewModel.OkButtonText =
                            LanguageHelper.ReadKey("contact_support.error_ok.button_label");
                        contactUsMessageViewModel.IsSendMailVisible = false;
                        _windowManager.ShowDialog(contactUsMessageViewModel);
                        // Cleared and closed only on success, after the ShowDialog call, so a
                        // failed send keeps the text for a retry.
                        Details = string.Empty;
                        this.TryClose();
                    });
                }
                // Unlocks the form in both branches, so after a failure the user can send again.
                IsBusy = false;
                IsEnabled = true;
            };
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Set false when a send starts and true again once it completes.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (value.Equals(_isEnabled))
                {
                    return;
                }
                ViewModelUtils.SetProperty(this, ref _isEnabled, value, "IsEnabled", null, null);
            }
        }

        /// <summary>
        /// Closes the window without sending; Details is cleared on the next activation.
        /// </summary>
        public void Cancel()
        {
            this.TryClose();
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }
                ViewModelUtils.SetProperty(this, ref _isBusy, value, "IsBusy", null, null);
            }
        }

        /// <summary>
        /// Always returns true, so AttachLog starts on for each new instance and on each
        /// activation.
        /// </summary>
        private bool GetAttachLogState()
        {
            return true;
        }

        private void SaveAttachLogState()
        {
        }
    }
}
