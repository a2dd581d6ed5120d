/*
 * Combines the engine's cache and execute progress into one percentage for the shell, with a
 * timer-driven placeholder before real work starts. Start subscribes to the apply events and
 * starts a timer whose callback raises a fake value by one per tick, up to 75. The timer is
 * stopped as soon as caching or package execution begins. UpdateProgress keeps the highest of the
 * previous total, the fake value and the real average over phases, so the bar moves back only when
 * an explicit value is passed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrabeZa.Client.Setup.Bootstrapper.Helpers;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.UI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    public class Progress : IProgress
    {
        private readonly IWixBootstrapper _bootstrapper;
        private readonly IShell _shell;
        private readonly IErrorHandler _errorHandler;
        private readonly ITimer _fakeProgressTimer;
        /// <summary>
        /// Number of apply phases from the engine; real progress is divided by it, and it stays 0
        /// until OnApplyPhaseCount runs.
        /// </summary>
        private int _phaseCount;
        private int _cacheProgress;
        private int _executeProgress;
        private int _fakeProgress;
        private int _totalProgress;

        /// <summary>
        /// Total progress recorded when each package first begins execution, used to reset the bar
        /// if the same package begins again.
        /// </summary>
        private readonly Dictionary<string, int> _packageStartProgress = new Dictionary<string, int>();

        public Progress(IWixBootstrapper bootstrapper, IShell shell, IErrorHandler errorHandler, ITimer fakeProgressTimer)
        {
            _bootstrapper = bootstrapper ?? throw new ArgumentNullException(nameof(bootstrapper));
            _shell = shell ?? throw new ArgumentNullException(nameof(shell));
            _errorHandler = errorHandler ?? throw new ArgumentNullException(nameof(errorHandler));
            _fakeProgressTimer = fakeProgressTimer ?? throw new ArgumentNullException(nameof(fakeProgressTimer));
        }

        public void Start()
        {
            _bootstrapper.ApplyPhaseCount += OnApplyPhaseCount;
            _bootstrapper.CacheBegin += OnCacheBegin;
            _bootstrapper.CacheAcquireProgress += OnCacheAcquireProgress;
            _bootstrapper.CacheComplete += OnCacheComplete;
            _bootstrapper.ExecutePackageBegin += OnExecutePackageBegin;
            _bootstrapper.ExecuteProgress += OnExecuteProgress;

            //start the timer
            _fakeProgressTimer.Callback = FakeProgressCallback;
            _fakeProgressTimer.Start(2000);
        }

        private void FakeProgressCallback(object state)
        {
            // The fake value stops at 75, reached after 75 ticks, which leaves the rest of the bar
            // for real progress.
            if (_fakeProgress < 75)
            {
                _fakeProgress += 1;
                UpdateProgress();
            }
            else
            {
                _fakeProgressTimer.Stop();
            }
        }

        private void OnApplyPhaseCount(object sender, ApplyPhaseCountArgs e)
        {
            _phaseCount = e.PhaseCount;
        }

        private void OnCacheBegin(object sender, CacheBeginEventArgs e)
        {
            _fakeProgressTimer.Stop();
            _fakeProgressTimer.Callback = null;
        }

        private void OnCacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            _cacheProgress = e.OverallPercentage;
            UpdateProgress();
        }

        private void OnCacheComplete(object sender, CacheCompleteEventArgs e)
        {
            // At completion caching counts as fully done, even if the last acquire progress was
            // below 100.
            _cacheProgress = 100;
            UpdateProgress();
        }

        private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            _fakeProgressTimer.Stop();
            _fakeProgressTimer.Callback = null;

            // A package that begins again resets the total to its recorded start; this is the only
            // path that can lower the bar.
            if (_packageStartProgress.ContainsKey(e.PackageId))
            {
                UpdateProgress(_packageStartProgress[e.PackageId]);
                return;
            }

            _packageStartProgress[e.PackageId] = RealProgress;
        }

        private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            _executeProgress = e.OverallPercentage;
            UpdateProgress();

            if (_bootstrapper.Command.Display == Display.Embedded)
            {
                // Embedded runs also pass progress to the parent: the package percentage and the
                // combined total.
                _bootstrapper.SendEmbeddedProgress(e.ProgressPercentage, _totalProgress);
            }
        }

        private void UpdateProgress(int? value = null)
        {
            try
            {
                // Example: with 2 phases, cache 100 and execute 40, the real value is 70; with a
                // fake value of 20 and a previous total of 65, the total becomes 70. Real progress
                // is ignored while the phase count is still 0.
                _totalProgress = value ?? Math.Max(_totalProgress, Math.Max(_fakeProgress, _phaseCount == 0 ? 0 : RealProgress));
                _shell.UpdateProgress(_totalProgress);
            }
            catch (Exception exception)
            {
                _errorHandler.Handle(new ErrorData(exception));
            }
        }

        /// <summary>
        /// Sum of the cache and execute percentages divided by the phase count with integer
        /// division; for example, 150 / 2 gives 75.
        /// </summary>
        private int RealProgress => (_cacheProgress + _executeProgress) / _phaseCount;
    }
}
