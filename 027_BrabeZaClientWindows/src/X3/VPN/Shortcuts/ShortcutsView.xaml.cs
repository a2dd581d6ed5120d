/*
 * Holds the shortcuts view code-behind and ShortcutToolTip, a tooltip that positions itself
 * through a custom placement callback. The callback reads the attached Host from the placement
 * target and centres the tooltip over the target. It keeps the tooltip inside the host's
 * horizontal bounds when it fits, or centres it on the host when it does not. It then moves the
 * PART_Arrow template element so it still points at the target's centre, and scales the final
 * position by the display DPI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    ///     Interaction logic for ShortcutsView.xaml
    /// </summary>
    public partial class ShortcutsView
    {
        public ShortcutsView()
        {
        }
    }

    [TemplatePart(Name = "PART_Arrow", Type = typeof(FrameworkElement))]
    public class ShortcutToolTip : ToolTip
    {
        /// <summary>
        /// Set on the placement target, not on the tooltip. It names the element whose bounds limit
        /// the tooltip horizontally and whose top edge gives its vertical position.
        /// </summary>
        public static readonly DependencyProperty HostProperty = DependencyProperty.RegisterAttached("Host", typeof(FrameworkElement), typeof(ShortcutToolTip), new PropertyMetadata(null));

        private FrameworkElement _arrow;

        public static void SetHost(DependencyObject element, FrameworkElement value)
        {
            element.SetValue(HostProperty, value);
        }

        public static FrameworkElement GetHost(DependencyObject element)
        {
            return (FrameworkElement) element.GetValue(HostProperty);
        }

        public ShortcutToolTip()
        {
            Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
            CustomPopupPlacementCallback = OnPopupPlacement;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The placement callback moves _arrow, so a template without a PART_Arrow element
            // fails here.
            _arrow = GetTemplateChild("PART_Arrow") as FrameworkElement ?? throw new Exception("PART_Arrow is not available");
        }

        private System.Windows.Controls.Primitives.CustomPopupPlacement[] OnPopupPlacement(
            Size popupSize, Size targetSize, Point offset)
        {
            // With no FrameworkElement target, or no Host attached to it, no placement is offered.
            if (!(PlacementTarget is FrameworkElement target))
                return new System.Windows.Controls.Primitives.CustomPopupPlacement[0];

            var host = GetHost(PlacementTarget);
            if (host == null)
                return new System.Windows.Controls.Primitives.CustomPopupPlacement[0];

            // Host bounds in the target's coordinate space, so they compare directly with left
            // offsets measured from the target.
            var hostRect = new Rect(
                host.TranslatePoint(new Point(0, 0), PlacementTarget),
                host.TranslatePoint(new Point(host.ActualWidth, host.ActualHeight), PlacementTarget));

            var left = target.ActualWidth / 2 - ActualWidth / 2;
            // Example: target 40 wide, tooltip 100 wide, host spanning 0 to 300. The centred left
            // of 20 - 50 = -30 lies left of the host, so it is clamped to 0.
            if (hostRect.Width >= ActualWidth)
            {
                if (left < hostRect.Left)
                {
                    left = hostRect.Left;
                }
                else if (left + ActualWidth > hostRect.Right)
                {
                    left = hostRect.Right - ActualWidth;
                }
            }
            else
            {
                // A host narrower than the tooltip centres the tooltip on the host instead. A host
                // spanning 0 to 80 and a tooltip 100 wide give extra 20 and left -10.
                var extraWidth = ActualWidth - hostRect.Width;
                left = hostRect.Left - extraWidth / 2;
            }

            // The arrow's Canvas offset is the target centre minus the tooltip's left edge. In the
            // first example, with a 10-wide arrow, 15 - 0 = 15 keeps the arrow over the target's
            // centre.
            var positionInToolTip = target.ActualWidth / 2 - _arrow.ActualWidth / 2;
            Canvas.SetLeft(_arrow, positionInToolTip - left);

            var dpi = System.Windows.Media.VisualTreeHelper.GetDpi(this);
            // Scaled by the display DPI before being returned as the popup position.
            var position = new Point(left * dpi.DpiScaleX, hostRect.Top * dpi.DpiScaleY);

            return new[]
                   {
                       new System.Windows.Controls.Primitives.CustomPopupPlacement(position, System.Windows.Controls.Primitives.PopupPrimaryAxis.None)
                   };
        }
    }
}
