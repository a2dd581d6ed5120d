namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    /// <summary>
    /// The WPF application of the setup window; UserInterface creates and runs it on its own STA
    /// thread, and it ends only when the bundle quits.
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
