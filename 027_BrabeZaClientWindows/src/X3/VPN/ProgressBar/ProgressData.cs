/*
 * Pairs a progress-bar state with an AnimatedProgress value. Shared instances cover the fixed
 * states: NotStarted and Indeterminate at 0 with Reset mode, and Finished at 100 with Normal mode.
 * The public constructor creates only Normal-state data. Progress is fixed after construction, but
 * State remains settable, including on the shared instances.
 */
using System;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.ProgressBar
{
    public class ProgressData
    {
        public static readonly ProgressData NotStarted =
            new ProgressData(ProgressState.NotStarted, new AnimatedProgress(0, AnimatedProgressMode.Reset));

        public static readonly ProgressData Indeterminate =
            new ProgressData(ProgressState.Indeterminate, new AnimatedProgress(0, AnimatedProgressMode.Reset));

        public static readonly ProgressData Finished =
            new ProgressData(ProgressState.Finished, new AnimatedProgress(100, AnimatedProgressMode.Normal));

        public ProgressState State { get; set; }
        public AnimatedProgress Progress { get; }

        public bool IsIndeterminate => State == ProgressState.Indeterminate;

        public ProgressData(AnimatedProgress progress) : this(ProgressState.Normal, progress)
        {
        }

        private ProgressData(ProgressState state, AnimatedProgress progress)
        {
            State = state;
            Progress = progress;
        }
    }
}
