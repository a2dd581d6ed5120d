/*
 * Animates a ProgressBar's Value toward the value in the bound Progress object, using Duration and
 * EasingFunction. Attaching, and changes to Progress or Duration, all go through StartAnimation.
 * Depending on the mode, it animates from the bar's current value, sets the value at once, or
 * animates up from zero. The storyboard last begun is kept so that setting the value at once can
 * stop it first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace BrabeZa.Client.Windows.Framework
{
    public class AnimatedProgressBarBehavior : Behavior<ProgressBar>
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<AnimatedProgressBarBehavior>();

        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(
            "Duration",
            typeof(Duration),
            typeof(AnimatedProgressBarBehavior),
            new PropertyMetadata(default(Duration), OnDurationChanged));

        public static readonly DependencyProperty EasingFunctionProperty = DependencyProperty.Register(
            "EasingFunction",
            typeof(EasingFunctionBase),
            typeof(AnimatedProgressBarBehavior),
            new PropertyMetadata(null));

        /// <summary>
        /// The default is a Normal-mode progress of 0, so a bar with no binding animates to 0 when
        /// the behavior is attached.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(
            "Progress",
            typeof(AnimatedProgress),
            typeof(AnimatedProgressBarBehavior),
            new PropertyMetadata(new AnimatedProgress(0, AnimatedProgressMode.Normal), OnProgressChanged));

        protected override void OnAttached()
        {
            base.OnAttached();
            // Force skips the unchanged-value check, so the bar is brought to the current Progress
            // on attach even though Progress never changed.
            StartAnimation(Progress, Progress, true);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        public Duration Duration
        {
            get => (Duration)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public EasingFunctionBase EasingFunction
        {
            get => (EasingFunctionBase)GetValue(EasingFunctionProperty);
            set => SetValue(EasingFunctionProperty, value);
        }

        public AnimatedProgress Progress
        {
            get => (AnimatedProgress)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        private Storyboard _currentStoryboard;

        private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (AnimatedProgressBarBehavior)d;
            // Passing the current progress as both old and new, with force set, re-runs the
            // animation under the new Duration.
            behavior.StartAnimation(behavior.Progress, behavior.Progress, true);
        }

        private static void OnProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (AnimatedProgressBarBehavior)d;
            var oldProgress = (AnimatedProgress) e.OldValue;
            var newProgress = (AnimatedProgress) e.NewValue;
            behavior.StartAnimation(oldProgress, newProgress);
        }

        private void StartAnimation(AnimatedProgress oldProgress, AnimatedProgress newProgress, bool force = false)
        {
            Log.Debug($"StartAnimation. force: {force}, oldProgress: {oldProgress?.Value}, " +
                               $"newProgress: {newProgress?.Value}, oldMode: {oldProgress?.Mode}, newMode: {newProgress?.Mode}");
            
            // Before the behavior is attached, or with a null progress on either side, nothing is
            // done.
            if (AssociatedObject == null || oldProgress == null || newProgress == null)
            {
                return;
            }
            
            // An unchanged value and mode is ignored, except in FromBeginning mode, where setting
            // the same value again replays the animation from zero.
            if (!force &&
                oldProgress.Value == newProgress.Value &&
                oldProgress.Mode == newProgress.Mode &&
                newProgress.Mode != AnimatedProgressMode.FromBeginning)
            {
                return;
            }
            // Example: the bar is at 40 and Progress becomes 70. Normal animates 40 to 70, so an
            // interrupted animation carries on from where it stands; Reset sets 70 at once;
            // FromBeginning animates 0 to 70.
            switch (Progress.Mode)
            {
                case AnimatedProgressMode.Normal:
                    Animate(AssociatedObject.Value, newProgress.Value);
                    break;
                case AnimatedProgressMode.Reset:
                    // A running animation takes precedence over a local value, so it is stopped
                    // before the direct assignment below.
                    _currentStoryboard?.Stop(AssociatedObject);
                    _currentStoryboard = null;
                    AssociatedObject.Value = newProgress.Value;
                    break;
                case AnimatedProgressMode.FromBeginning:
                    Animate(0, newProgress.Value);
                    break;
            }
        }

        private void Animate(double from, double to)
        {
            var animation = new DoubleAnimation(from, to, Duration)
            {
                EasingFunction = EasingFunction
            };
            Storyboard.SetTargetProperty(animation, new PropertyPath(RangeBase.ValueProperty));
            _currentStoryboard = new Storyboard
            {
                Children = {animation}
            };
            // SnapshotAndReplace takes over from any animation already running on Value; the
            // controllable flag is what lets Stop in Reset mode halt this storyboard later.
            AssociatedObject.BeginStoryboard(_currentStoryboard,
                HandoffBehavior.SnapshotAndReplace, true);
        }
    }
}
