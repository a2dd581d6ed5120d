/*
 * A TextBlock whose automation peer overrides IsControlElementCore to return true, so UI
 * Automation counts it as a control element; a small angle-and-opacity data class sits alongside
 * it.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Controls
{
    public class AutomationTextBlock : TextBlock
    {
        private class CustomTextBlockAutomationPeer : TextBlockAutomationPeer
        {
            public CustomTextBlockAutomationPeer(TextBlock textBlock) : base(textBlock) { }

            protected override bool IsControlElementCore()
            {
                return true;
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomTextBlockAutomationPeer(this);
        }
    }

    /// <summary>
    /// Holds one segment's angle and opacity; its setters raise no change notification.
    /// </summary>
    public class ProgressIndicatorSegmentData
    {
        public double Angle { get; set; }

        public double Opacity { get; set; }
    }
}
