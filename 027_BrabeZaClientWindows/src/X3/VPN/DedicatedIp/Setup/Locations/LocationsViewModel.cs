/*
 * Loads the dedicated IP locations for one subscription and holds the user's choice as the first
 * setup step. Each activation clears the selection and the Loaded flag and then calls
 * GetLocations. GetLocations fetches all locations and recommended locations in parallel on a
 * background task, publishes both collections and sets Loaded. If either fetch fails, an error
 * dialog on the UI thread offers a retry, which repeats the whole fetch, or a close. Both Continue
 * and the close path end the screen with TryClose, and the owning conductor then reads
 * SelectedLocation.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Common.Shared.Threading;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations
{
    public class LocationsViewModel : Screen, ILocationsViewModel
    {
        private readonly IDedicatedIpService _dedicatedIpService;
        private readonly ITaskFactory _taskFactory;
        private readonly IDialogService _dialogService;
        private readonly IAppUIService _appUiService;
        private Location _selectedLocation;

        public ObservableCollection<Country> AllLocations { get; private set; }
        public ObservableCollection<Location> RecommendedLocations { get; private set; }

        /// <summary>
        /// Must be set before activation, because GetLocations reads it as soon as the screen
        /// activates.
        /// </summary>
        public string DipSubscriptionId { get; set; }

        public Location SelectedLocation
        {
            get => _selectedLocation;
            set
            {
                // Set returns true only when the value really changes, and only then is
                // CanContinue re-raised.
                if (Set(ref _selectedLocation, value))
                {
                    NotifyOfPropertyChange(nameof(CanContinue));
                }
            }
        }

        public bool CanContinue => _selectedLocation != null;

        /// <summary>
        /// The localized template is filled with 1 and 2 for its two placeholders.
        /// </summary>
        public string CurrentStep { get; } = string.Format(LanguageHelper.ReadKey("dedicatedip.setup.locations.step.text"), 1, 2);

        public LocationsViewModel(IDedicatedIpService dedicatedIpService, ITaskFactory taskFactory, IDialogService dialogService, IAppUIService appUiService)
        {
            _dedicatedIpService = dedicatedIpService;
            _taskFactory = taskFactory;
            _dialogService = dialogService;
            _appUiService = appUiService;
        }

        public bool Loaded { get; private set; }
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Reset before loading, so a reopened screen never keeps a stale selection or shows
            // old data as loaded.
            SelectedLocation = null;
            Loaded = false;

            await base.OnActivateAsync(cancellationToken);
            GetLocations();
        }

        public void Continue()
        {
            this.TryClose();
        }

        private void GetLocations()
        {
            _taskFactory.Run(async () =>
            {
                // Both requests start before either one is awaited, so they run at the same time.
                var allLocations = _dedicatedIpService.GetAllLocationsAsync(DipSubscriptionId);
                var recommendedLocations = _dedicatedIpService.GetRecommendedLocationsAsync(DipSubscriptionId);

                // A failed call counts as an unsuccessful one, so the error dialog is offered.
                try
                {
                    await Task.WhenAll(allLocations, recommendedLocations);
                }
                catch (Exception)
                {
                }

                // Both tasks must have completed without a fault, and the bool first item of each
                // result must be true. The second item holds the data.
                if (allLocations.IsCompletedSuccessfully && recommendedLocations.IsCompletedSuccessfully
                    && allLocations.Result.Item1 && recommendedLocations.Result.Item1)
                {
                    // This runs before the array is wrapped, so bound views see the renamed
                    // countries from the start.
                    SortLocations(allLocations.Result.Item2);
                    AllLocations = new ObservableCollection<Country>(allLocations.Result.Item2);
                    NotifyOfPropertyChange(nameof(AllLocations));

                    RecommendedLocations = new ObservableCollection<Location>(recommendedLocations.Result.Item2);
                    NotifyOfPropertyChange(() => AllLocations);
                    NotifyOfPropertyChange(() => RecommendedLocations);

                    Loaded = true;
                    NotifyOfPropertyChange(nameof(Loaded));
                }
                else if (ShowLocationsErrorDialog())
                {
                    // GetLocations only schedules work, so the retry runs as a fresh task and the
                    // current one finishes right away.
                    GetLocations();
                }
                else
                {
                    this.TryClose();
                }
            });
        }

        private bool ShowLocationsErrorDialog()
        {
            var dialogParams = new GenericDialogParams
            {
                DialogId = "LocationsErrorDialog",
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.locationsfetch.text"),
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.locationsfetch.message.title"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.locationsfetch.retry.button.text"),
                CancelText = LanguageHelper.ReadKey("dedicatedip.errors.locationsfetch.close.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.locationsfetch.caption"),
                IsCancelVisible = true
            };

            return ShowDialogOnUIThread(dialogParams) == MessageBoxResult.OK;
        }

        private MessageBoxResult ShowDialogOnUIThread(GenericDialogParams dialogParams)
        {
            // This is called from the background task, so the modal dialog is run on the UI
            // thread. The first tuple item is returned as the pressed button.
            return _appUiService.RunOnUI(() => _dialogService.ShowGenericDialog(dialogParams).Item1);
        }

        private void SortLocations(Country[] countries)
        {
            // Nothing is reordered here. A country with exactly one location takes that location's
            // name, so a country whose only location is named Y is shown as Y. Countries with a
            // null list or a different count are skipped, because the null-conditional Count
            // comparison is then false.
            foreach (var country in countries.Where(country => country.Locations?.Count == 1))
            {
                country.Name = country.Locations.First().Name;
            }
        }
    }
}
