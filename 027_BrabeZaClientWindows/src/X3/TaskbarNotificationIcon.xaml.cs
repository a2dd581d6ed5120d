using H.NotifyIcon;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The taskbar notification icon defined in XAML.
    /// </summary>
    public partial class TaskbarNotificationIcon : TaskbarIcon
    {
        /// <summary>
        /// Creates the taskbar notification icon.
		/// </summary>
        public TaskbarNotificationIcon()
        {
            // Loads the XAML definition; the icon's content and bindings are set from outside this
            // class.
            InitializeComponent();
        }
    }
}
