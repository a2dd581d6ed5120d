/*
 * Notification control whose texts, warning flag, close-button flag and action name are dependency
 * properties, so its XAML and each place that uses it can bind or set them.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public partial class NotificationView : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the string properties default to null and the bool ones
        /// to false. Each registered name must match its wrapper, because bindings call GetValue
        /// and SetValue directly and skip the wrappers, so logic added to a wrapper would not run
        /// for them.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText", typeof(string), typeof(NotificationView));
        public static readonly DependencyProperty PromoTextProperty =
            DependencyProperty.Register("PromoText", typeof(string), typeof(NotificationView));
        public static readonly DependencyProperty IsWarningProperty =
            DependencyProperty.Register("IsWarning", typeof(bool), typeof(NotificationView));
        public static readonly DependencyProperty CloseButtonProperty =
            DependencyProperty.Register("CloseButton", typeof(bool), typeof(NotificationView));
        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action", typeof(string), typeof(NotificationView));


        public NotificationView()
        {
            InitializeComponent();
        }

        public string PromoText
        {
            get { return (string)GetValue(PromoTextProperty); }
            set { SetValue(PromoTextProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public bool CloseButton
        {
            get { return (bool)GetValue(CloseButtonProperty); }
            set { SetValue(CloseButtonProperty, value); }
        }

        public bool IsWarning
        {
            get { return (bool)GetValue(IsWarningProperty); }
            set { SetValue(IsWarningProperty, value); }
        }

        public string Action
        {
            get { return (string)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }
    }
}
