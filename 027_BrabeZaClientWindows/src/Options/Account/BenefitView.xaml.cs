/*
 * Code-behind for a user control that exposes two string dependency properties, Text and
 * TextAutomationId, for the markup to bind. Each CLR property only wraps GetValue and SetValue on
 * its registered property.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Account
{
    /// <summary>
    /// Interaction logic for BenefitView.xaml
    /// </summary>
    public partial class BenefitView : UserControl
    {
        /// <summary>
        /// Registered without metadata, so an unset value reads as null.
        /// </summary>
        public static DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(BenefitView));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static DependencyProperty TextAutomationIdProperty =
            DependencyProperty.Register(nameof(TextAutomationId), typeof(string), typeof(BenefitView));

        public string TextAutomationId
        {
            get { return (string)GetValue(TextAutomationIdProperty); }
            set { SetValue(TextAutomationIdProperty, value); }
        }

        public BenefitView()
        {
            InitializeComponent();
        }
    }
}
