/*
 * Base window for corner popups: a borderless window fixed at 569 by 345 and kept off the taskbar.
 * On its first activation it is placed at the bottom-right of the first screen and slides in from
 * that screen's right edge over 0.3 seconds. When Duration is Long, it hides itself 25 seconds
 * after the slide ends.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace BrabeZa.Client.Windows.Notification.App.Popups;

public class BottomCornerAnimatedPopupWindow : Window
{
    public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(
        "Duration", typeof(PopupDuration), typeof(BottomCornerAnimatedPopupWindow), new UIPropertyMetadata(PopupDuration.AlwaysOpen));

    /// <summary>
    /// Reset on initialization and cleared on the first activation, because OnActivated fires each
    /// time the window regains focus and the slide must play only once.
    /// </summary>
    private bool _needsToPlayAnimation = true;

    public BottomCornerAnimatedPopupWindow()
    {
        Width = 569;
        Height = 345;
        WindowStyle = WindowStyle.None;
        WindowStartupLocation = WindowStartupLocation.Manual;
        ResizeMode = ResizeMode.NoResize;
        ShowInTaskbar = false;
    }

    public PopupDuration Duration
    {
        get => (PopupDuration)GetValue(DurationProperty);
        set => SetValue(DurationProperty, value);
    }

    protected override void OnInitialized(EventArgs e)
    {
        base.OnInitialized(e);
        _needsToPlayAnimation = true;
    }

    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);
        if (!_needsToPlayAnimation)
        {
            return;
        }

        _needsToPlayAnimation = false;
        var screen = System.Windows.Forms.Screen.AllScreens.FirstOrDefault();
        double dpiScale = 1;
        using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
        {
            // DpiX / 24 * 0.25 equals DpiX / 96, which turns pixels into device-independent units.
            // At 144 DPI the scale is 1.5, so a 2880-pixel-wide screen gives Left = 1920 - 569 =
            // 1351.
            dpiScale = graphics.DpiX / 24f * 0.25;
        }

        if (screen != null)
        {
            Left = screen.Bounds.Width / dpiScale - Width;
            Top = screen.WorkingArea.Height / dpiScale - Height;
        }

        // Captured after positioning so the animation ends exactly at the computed bottom-right
        // spot.
        var targetLeft = Left;
        var slideInAnimation = new DoubleAnimation
        {
            From = screen.Bounds.Width / dpiScale,
            To = targetLeft,
            Duration = new Duration(TimeSpan.FromSeconds(0.3)),
            AccelerationRatio = 0.1
        };
        slideInAnimation.Completed += DoubleAnimation_Completed;
        BeginAnimation(LeftProperty, slideInAnimation);
    }

    private void DoubleAnimation_Completed(object sender, EventArgs e)
    {
        if (Duration != PopupDuration.Long)
        {
            return;
        }

        var closingTimer = new System.Timers.Timer(25000);
        closingTimer.Elapsed += (timerSender, elapsedArgs) =>
        {
            // Elapsed runs on a thread-pool thread, so hiding is marshalled to the window's
            // dispatcher.
            Dispatcher.Invoke(() => Hide());
            closingTimer.Stop();
            closingTimer.Dispose();
        };
        closingTimer.Start();
    }
}
