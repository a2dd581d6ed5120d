/*
 * Holds one location's row in the speed test. It reads name, id and flag from the wrapped Location
 * and writes latency, download speed and speed index straight into that Location's Network object.
 * The two progress percentages and the test state are kept here. HandleProgress and HandleFinish
 * drive State from measurement reports, and Initialize starts a new run only from an idle state.
 * Cancel and Finish end the run through FinishTest, which never overwrites Finished or Canceled.
 * Favorite changes go to the locations service, and the two picking methods publish a
 * LocationPickedEvent on the UI thread.
 */
using System;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.SpeedTest
{
    public sealed class SpeedTestEntryViewModel : PropertyChangedBase, ISpeedTestEntryViewModel
    {
        /// <summary>
        /// Empty is a const, so its value is compiled into callers, while Pending is a static
        /// readonly field; both hold the same text.
        /// </summary>
        public const string Empty = "--";

        public static readonly string Pending = "--";
        /// <summary>
        /// Both are read once when the type is initialized, so a later language change does not
        /// alter them.
        /// </summary>
        public static readonly string Canceled = LanguageHelper.ReadKey("speed_test.grid_status_canceled.text");
        public static readonly string Error = LanguageHelper.ReadKey("speed_test.grid_status_error.text");

        private static readonly ILog Log = LogManager.GetLogger<SpeedTestEntryViewModel>();
        private readonly ILocationsService _locationsService;

        private readonly IEventAggregator _events;
        private Location _location;
        /// <summary>
        /// Copy of the location's favorite flag, which SyncFavoriteStatus refreshes from the
        /// Location.
        /// </summary>
        private bool _isFavorite;

        private double _latencySpeedProgress;
        private double _downloadSpeedProgress;
        private SpeedTestState _state;

        public SpeedTestEntryViewModel(Location location, ILocationsService locationsService, IEventAggregator events)
        {
            _location = location;
            _locationsService = locationsService;
            _events = events;

            _state = SpeedTestState.Prepared;
            _isFavorite = _location.IsFavorite;
        }

        public string Name => _location.LocalizedName;

        public string Id => _location.Id;

        public string Flag => _location.Flag;

        public bool IsFavorite
        {
            get
            {
                return _isFavorite;
            }
            set
            {
                if (_isFavorite == value)
                {
                    return;
                }

                _isFavorite = value;
                // The service call's result is not awaited, so the flag and the notification
                // change at once.
                _locationsService.FavoriteLocationAsync(_location, value);
                NotifyOfPropertyChange(() => IsFavorite);
            }
        }

        public Location Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        /// <summary>
        /// A latency result only moves State to LatencyMeasured. A download result stores speed
        /// index and speed, then ends the test unless it has already ended. So after Cancel the
        /// numbers are still written, but State stays Canceled. Other report types are ignored.
        /// </summary>
        public void HandleFinish(SpeedTestLocationProgress progress)
        {
            switch (progress.Type)
            {
                case SpeedTestType.Latency:
                    Latency = progress.Latency;
                    State = SpeedTestState.LatencyMeasured;
                    break;

                case SpeedTestType.Download:
                    SpeedIndex = progress.SpeedIndex;
                    DownloadSpeed = progress.DownloadSpeed;

                    FinishTest(SpeedTestState.Finished);

                    break;
            }
        }

        /// <summary>
        /// Each report sets the measuring state for its type together with the matching percentage
        /// and live value; for example, a download report sets MeasureDownloadSpeed,
        /// DownloadSpeedProgress and DownloadSpeed.
        /// </summary>
        public void HandleProgress(SpeedTestLocationProgress progress)
        {
            switch (progress.Type)
            {
                case SpeedTestType.Latency:
                    State = SpeedTestState.MeasureLatency;
                    LatencySpeedProgress = progress.Percentage;
                    Latency = progress.Latency;
                    break;

                case SpeedTestType.Download:
                    State = SpeedTestState.MeasureDownloadSpeed;
                    DownloadSpeedProgress = progress.Percentage;
                    DownloadSpeed = progress.DownloadSpeed;
                    break;
            }
        }

        public double LatencySpeedProgress
        {
            get
            {
                return _latencySpeedProgress;
            }
            set
            {
                // ApproxEquals decides whether the value changed, and when it reports a match no
                // change notification is raised.
                if (_latencySpeedProgress.ApproxEquals(value))
                {
                    return;
                }

                _latencySpeedProgress = value;
                NotifyOfPropertyChange(() => LatencySpeedProgress);
            }
        }

        public double DownloadSpeedProgress
        {
            get
            {
                return _downloadSpeedProgress;
            }
            private set
            {
                if (_downloadSpeedProgress.ApproxEquals(value))
                {
                    return;
                }

                _downloadSpeedProgress = value;
                NotifyOfPropertyChange(() => DownloadSpeedProgress);
            }
        }

        public double DownloadSpeed
        {
            get
            {
                // The getters fall back to 0.0 when Network is null, but the setters use Network
                // directly and so need it to be non-null.
                return _location.Network?.DownloadSpeed ?? 0.0;
            }

            set
            {
                if (_location.Network.DownloadSpeed.ApproxEquals(value))
                {
                    return;
                }

                _location.Network.DownloadSpeed = value;
                NotifyOfPropertyChange("DownloadSpeed");
            }
        }

        public double Latency
        {
            get
            {
                return _location.Network?.Latency ?? 0.0;
            }

            set
            {
                if (_location.Network.Latency.ApproxEquals(value))
                {
                    return;
                }

                _location.Network.Latency = value;
                NotifyOfPropertyChange("Latency");
            }
        }

        public double SpeedIndex
        {
            get
            {
                return _location.Network?.SpeedIndex ?? 0.0;
            }

            set
            {
                if (_location.Network.SpeedIndex.ApproxEquals(value))
                {
                    return;
                }

                _location.Network.SpeedIndex = value;
                NotifyOfPropertyChange("SpeedIndex");
            }
        }

        public SpeedTestState State
        {
            get
            {
                return _state;
            }

            private set
            {
                if (_state == value)
                {
                    return;
                }

                _state = value;
                NotifyOfPropertyChange("State");
            }
        }

        /// <summary>
        /// Starts a run only from Finished, Canceled, Waiting or Prepared: it moves to Waiting and
        /// zeroes every value, and these zeroes are written into the shared Location.Network. Any
        /// other state, such as MeasureLatency, returns false and changes nothing.
        /// </summary>
        public bool Initialize()
        {
            if (CanRun())
            {
                State = SpeedTestState.Waiting;

                SpeedIndex = 0;
                DownloadSpeed = 0;
                DownloadSpeedProgress = 0.0;

                Latency = 0.0;
                LatencySpeedProgress = 0.0;

                return true;
            }

            return false;
        }

        public void Cancel()
        {
            FinishTest(SpeedTestState.Canceled);
        }

        public void Finish()
        {
            FinishTest(SpeedTestState.Finished);
        }

        public void NotifySpeedProgresses()
        {
            NotifyOfPropertyChange(() => LatencySpeedProgress);
            NotifyOfPropertyChange(() => DownloadSpeedProgress);
        }

        public void ConnectTo()
        {
            // Differs from SelectLocation only in mustConnect, which is true here and false there.
            _events.PublishOnUIThread(new LocationPickedEvent(_location, mustConnect: true));
        }

        public void SelectLocation()
        {
            _events.PublishOnUIThread(new LocationPickedEvent(_location, mustConnect: false));
        }

        private bool CanRun()
        {
            return State == SpeedTestState.Finished || State == SpeedTestState.Canceled || State == SpeedTestState.Waiting || State == SpeedTestState.Prepared;
        }

        /// <summary>
        /// Finished and Canceled are terminal: Cancel after Finish keeps Finished, and Finish after
        /// Cancel keeps Canceled, until Initialize resets the state to Waiting.
        /// </summary>
        private void FinishTest(SpeedTestState state)
        {
            if (State != SpeedTestState.Finished && State != SpeedTestState.Canceled)
            {
                State = state;
            }
        }

        /// <summary>
        /// The three checks classify a measured value: negative means error, zero means canceled
        /// only while State is Canceled, and positive means finished. For example, 0.0 in the
        /// Finished state, or NaN, makes all three false.
        /// </summary>
        public bool IsInErrorState(double value)
        {
            return value < 0.0;
        }

        public bool IsInCancelState(double value)
        {
            return value == 0.0 && State == SpeedTestState.Canceled;
        }

        public bool IsInFinishedState(double value)
        {
            return value > 0.0;
        }

        public void SyncFavoriteStatus()
        {
            // Re-reads the flag without calling the locations service, and notifies even when the
            // flag did not change.
            _isFavorite = _location.IsFavorite;
            NotifyOfPropertyChange(() => IsFavorite);
        }
    }
}
