/*
 * Shell window that can be dragged by pressing the left mouse button anywhere on it, with
 * routed-command handlers that close or minimize it.
 */
using System.Windows;
using System.Windows.Input;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public partial class ShellView : Window
    {
        public ShellView()
        {
            InitializeComponent();

            this.MouseDown += OnMouseDown;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left button starts DragMove; other buttons pass through untouched.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void OnApplicationCommandsCloseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void OnUICommandsMinimizeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
    }
}
