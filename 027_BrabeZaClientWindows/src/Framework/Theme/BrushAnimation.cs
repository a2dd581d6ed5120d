/*
 * A Brush animation that blends two brushes by layering them: a 1×1 Border painted with the origin
 * brush holds a child Border painted with the destination brush, whose opacity follows the clock's
 * progress, and a single VisualBrush wrapping that Border is returned for every frame. From and
 * To, when set, take precedence over the values the animation system passes in. When the clock has
 * no progress the result is transparent, and at the end, or when animations are disabled by high
 * contrast or XvVisualStateManager.Instance.DisableTransitions, the destination brush itself is
 * returned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BrabeZa.Client.Windows.Framework.Theme
{
    public class BrushAnimation : AnimationTimeline
    {
        /// <summary>
        /// One VisualBrush per animation instance, changed in place on each frame rather than
        /// allocated anew.
        /// </summary>
        private readonly VisualBrush _currentBrush;

        public BrushAnimation()
        {
            // A 1×1 visual is enough because a VisualBrush stretches its content to fill the
            // painted area by default.
            _currentBrush = new VisualBrush(new Border
                                        {
                                            Width = 1,
                                            Height = 1,
                                            Child = new Border()
                                        });
        }

        public override Type TargetPropertyType => typeof (Brush);

        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            return GetCurrentValue(defaultOriginValue as Brush, defaultDestinationValue as Brush, animationClock);
        }

        public object GetCurrentValue(Brush defaultOriginValue, Brush defaultDestinationValue, AnimationClock animationClock)
        {
            // No progress value means the clock is not active, and the result is a transparent
            // brush.
            if (!animationClock.CurrentProgress.HasValue)
            {
                return Brushes.Transparent;
            }
            defaultOriginValue = From ?? defaultOriginValue;
            defaultDestinationValue = To ?? defaultDestinationValue;

            // Progress within 0.0001 of 1 counts as finished, so 0.99995 already returns the real
            // destination brush and not the layered VisualBrush.
            if (Math.Abs(animationClock.CurrentProgress.Value - 1) < 0.0001 || IsAnimationDisabled)
            {
                return defaultDestinationValue;
            }

            var border = _currentBrush.Visual as Border;
            if (border != null)
            {
                var child = border.Child as Border;
                if (child != null)
                {
                    border.Background = defaultOriginValue;
                    // Progress 0.25 shows the destination at 25% opacity over the origin; at 0
                    // only the origin shows.
                    child.Opacity = animationClock.CurrentProgress.Value;
                    child.Background = defaultDestinationValue;
                }
            }
            return _currentBrush;
        }

        public bool IsAnimationDisabled => SystemParameters.HighContrast || XvVisualStateManager.Instance.DisableTransitions;

        /// <summary>
        /// Freezable requires this factory so WPF can make new instances, such as when it clones
        /// the animation.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BrushAnimation();
        }

        /// <summary>
        /// Optional start brush; when null the animation's default origin value is used.
        /// </summary>
        public static readonly DependencyProperty FromProperty = DependencyProperty.Register(nameof(From), typeof (Brush), typeof (BrushAnimation));

        public Brush From
        {
            get { return (Brush) GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        /// <summary>
        /// Optional end brush; when null the animation's default destination value is used.
        /// </summary>
        public static readonly DependencyProperty ToProperty = DependencyProperty.Register(nameof(To), typeof (Brush), typeof (BrushAnimation));

        public Brush To
        {
            get { return (Brush) GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }
    }
}
