/*
 * A WPF control that holds a Header string as a dependency property and reports itself to UI
 * Automation as a header, so assistive tools can treat it as a heading rather than a generic
 * element.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options
{
    public class HeaderedSeparator : Control
    {
        public static DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(HeaderedSeparator));

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new HeaderedSeparatorAutomationPeer(this);
        }


        private class HeaderedSeparatorAutomationPeer : FrameworkElementAutomationPeer
        {
            public HeaderedSeparatorAutomationPeer(FrameworkElement owner)
                : base(owner)
            {
            }

            /// <summary>
            /// This replaces the default control type, so automation clients see Header for every
            /// instance.
            /// </summary>
            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                return AutomationControlType.Header;
            }
        }
    }
}
