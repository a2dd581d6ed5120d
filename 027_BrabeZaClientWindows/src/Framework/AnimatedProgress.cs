/*
 * Immutable pair of a progress value and the mode it is animated in, both fixed at construction.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public class AnimatedProgress
    {
        public AnimatedProgress(double value, AnimatedProgressMode mode)
        {
            Value = value;
            Mode = mode;
        }

        public double Value { get; }
        public AnimatedProgressMode Mode { get; }
    }
}
