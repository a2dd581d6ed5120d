/*
 * Drives a four-slide welcome storyboard and lets the user jump between slides with Next, Previous
 * and four radio buttons. Click handlers are attached on Loaded and removed on Unloaded, and every
 * navigation seeks the same storyboard to a slide's start time. In OEM mode the storyboard is
 * paused at once, and seeks use a second set of times, so each slide stays still at a fixed point.
 * When a view model with a free-trial period becomes the DataContext, a localized title that
 * includes that period is added to the OEM title animation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.X3.Activation.FreeTrial;

namespace BrabeZa.Client.Windows.X3.Activation.Shared
{
    public partial class WelcomeAnimatedScreens : UserControl
    {
        public static readonly DependencyProperty IsOemProperty =
            DependencyProperty.Register("IsOem", typeof(bool), typeof(WelcomeAnimatedScreens));

        public static readonly DependencyProperty IsAnimationLoadedProperty =
            DependencyProperty.Register("IsAnimationLoaded", typeof(bool), typeof(WelcomeAnimatedScreens));

        /// <summary>
        /// These are the start times, in milliseconds, of slides 0 to 3. Next and Previous compare
        /// the current time against them to find the neighbouring slide.
        /// </summary>
        private readonly int[] _keyTimeFrames = { 0, 4800, 10200, 16250 };
        /// <summary>
        /// These are the OEM seek targets, one per slide and a little after each slide's start
        /// time. Because the storyboard is paused, each slide is shown at that fixed moment.
        /// </summary>
        private readonly int[] _animationStoppedTimeFrames = { 1500, 5800, 11200, 17250 };

        public WelcomeAnimatedScreens()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            DataContextChanged += WelcomeAnimation_DataContextChanged;
            IsAnimationLoaded = true;
            InitializeComponent();
        }

        public bool IsAnimationLoaded
        {
            get { return (bool)GetValue(IsAnimationLoadedProperty); }
            set { SetValue(IsAnimationLoadedProperty, value); }
        }

        public bool IsOem
        {
            get { return (bool)GetValue(IsOemProperty); }
            set { SetValue(IsOemProperty, value); }
        }

        private Storyboard WelcomeStoryboard
        {
            get { return (Storyboard)Resources["WelcomeStoryboard"]; }
        }

        private void OnLoaded(object sender, RoutedEventArgs eventArgs)
        {
            NextButton.Click += Next;
            RadioIndex0.Click += FirstSlide;
            RadioIndex1.Click += SecondSlide;
            RadioIndex2.Click += ThirdSlide;
            RadioIndex3.Click += FourthSlide;
            PrevButton.Click += Previous;

            var storyboard = WelcomeStoryboard;
            // Passing true makes the storyboard controllable for this element. Pause, Seek and
            // GetCurrentTime with the same element depend on that.
            storyboard.Begin(this, true);
            if (IsOem)
            {
                storyboard.Pause(this);
                SkipTo(0);
            }
        }

        /// <summary>
        /// Unhooking the handlers keeps a later Loaded from attaching them a second time.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            WelcomeStoryboard.Stop(this);
            NextButton.Click -= Next;
            RadioIndex0.Click -= FirstSlide;
            RadioIndex1.Click -= SecondSlide;
            RadioIndex2.Click -= ThirdSlide;
            RadioIndex3.Click -= FourthSlide;
            PrevButton.Click -= Previous;
        }

        public void FirstSlide(object sender, RoutedEventArgs routedEventArgs)
        {
            SkipTo(0);
        }

        public void SecondSlide(object sender, RoutedEventArgs routedEventArgs)
        {
            SkipTo(1);
        }

        public void ThirdSlide(object sender, RoutedEventArgs routedEventArgs)
        {
            SkipTo(2);
        }

        public void FourthSlide(object sender, RoutedEventArgs routedEventArgs)
        {
            SkipTo(3);
        }

        /// <summary>
        /// n must be between 0 and 3, because both time tables have four entries. For example,
        /// SkipTo(2) seeks to 10200 ms, or to 11200 ms in OEM mode.
        /// </summary>
        public void SkipTo(int n)
        {
            var slideTime = TimeSpan.FromMilliseconds(IsOem ? _animationStoppedTimeFrames[n] : _keyTimeFrames[n]);
            WelcomeStoryboard.SeekAlignedToLastTick(this, slideTime, TimeSeekOrigin.BeginTime);
        }

        /// <summary>
        /// Finds the last slide start that is strictly before the current time and goes one slide
        /// back from it. At 11000 ms this is index 2, so it seeks slide 1. Slide 0 stays on slide
        /// 0, and at exactly 0 ms nothing matches, so nothing happens.
        /// </summary>
        public void Previous(object sender, RoutedEventArgs routedEventArgs)
        {
            var currentTime = WelcomeStoryboard.GetCurrentTime(this);
            for (var index = _keyTimeFrames.Length - 1; index >= 0; index--)
            {
                if (currentTime > TimeSpan.FromMilliseconds(_keyTimeFrames[index]))
                {
                    SkipTo(index == 0 ? 0 : index - 1);
                    return;
                }
            }
        }

        /// <summary>
        /// Seeks the first slide whose start is strictly after the current time. For example, at
        /// 5000 ms it seeks slide 2, and at 1500 ms (OEM slide 0) it seeks slide 1. After 16250 ms
        /// no slide matches, so nothing happens.
        /// </summary>
        private void Next(object sender, RoutedEventArgs routedEventArgs)
        {
            var currentTime = WelcomeStoryboard.GetCurrentTime(this);
            for (var index = 0; index < _keyTimeFrames.Length; index++)
            {
                if (currentTime < TimeSpan.FromMilliseconds(_keyTimeFrames[index]))
                {
                    SkipTo(index);
                    return;
                }
            }
        }

        private void WelcomeAnimation_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = DataContext as IFreeTrialStartupViewModel;
            var storyboard = WelcomeStoryboard;
            if (!string.IsNullOrWhiteSpace(viewModel?.FreeTrialPeriod))
            {
                var oemTitleFrames = (StringAnimationUsingKeyFrames)storyboard.Children
                    .SingleOrDefault(x => x.Name == "OemTitleTextAnimationFrames");
                var title = string.Format(LanguageHelper.ReadKey("welcome.oem.scene_4_new.title"), viewModel.FreeTrialPeriod);
                // 16.25 s is the start of the fourth slide, so the new title appears as that slide
                // begins. SingleOrDefault yields null when no child has that name, and the ?. then
                // skips the Add.
                oemTitleFrames?.KeyFrames.Add(new DiscreteStringKeyFrame(title, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(16.25))));
            }

            storyboard.Stop();
        }
    }
}
