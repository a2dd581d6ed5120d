using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// State of the progress bar, modes include "normal movement", "reset it to left most(0)", "move it from the left most
    /// position to the right"
    /// </summary>
    public class AnimatedProgressBarState
    {
        /// <summary>
        /// Progress is stored as given and is not clamped to the 0 to 1 range.
        /// </summary>
        public AnimatedProgressBarState(double progress, AnimatedProgressBarMode mode)
        {
            Progress = progress;
            Mode = mode;
        }

        /// <summary>
        /// The percentage of the progress, between 0 and 1. 
        /// </summary>
        public double Progress { get; }

        /// <summary>
        /// Defines how the progress bar appears after the state changes.
        /// </summary>
        public AnimatedProgressBarMode Mode { get; }
    }

    /// <summary>
    /// Each mode describes how the bar moves after a state change: Normal moves the bar from its
    /// current position, Reset jumps it back to empty, and FromBeginning runs it again from empty.
    /// </summary>
    public enum AnimatedProgressBarMode
    {
        /// <summary>
        /// Normal is zero, so a default mode value means normal movement.
        /// </summary>
        Normal = 0,
        Reset = 1,
        FromBeginning = 2
    }
}
