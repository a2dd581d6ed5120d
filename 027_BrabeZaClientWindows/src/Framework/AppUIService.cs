/*
 * Window operations addressed by view model, plus dispatch of work to the UI thread. Every public
 * member goes through RunOnUI. RunOnUI calls directly when already on the UI thread or when there
 * is no application, and otherwise waits on Dispatcher.Invoke. Windows are found from the view
 * that Caliburn attached to the view model.
 */
using System;
using System.Linq;
using System.Windows;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Window operations on the window that shows a view model, and work sent to the UI thread.
    /// </summary>
    public interface IAppUIService
    {
        bool IsForeground { get; }

        void ActivateWindow(object viewModel);
        void BringToForeground();
        WindowState GetWindowState(object viewModel);
        void SetWindowState(object viewModel, WindowState state);
        void HideWindow(object viewModel);
        T RunOnUI<T>(Func<T> func);
    }

    public class AppUIService : IAppUIService
    {
        /// <summary>
        /// True while one of the application's windows has the focus.
        /// </summary>
        public bool IsForeground => RunOnUI(() => Application.Current?.Windows.Cast<Window>().Any(w => w.IsActive) == true);

        public void ActivateWindow(object viewModel)
        {
            // Activate's result is dropped; it returns a value only so that RunOnUI<T> can carry
            // it.
            RunOnUI(() => Activate(GetWindow(viewModel)));
        }

        /// <summary>
        /// Shows, restores and focuses the main window.
        /// </summary>
        public void BringToForeground()
        {
            // Falls back to the main window when the shell's view gives no window.
            RunOnUI(() => Activate(GetWindow(IoC.Get<X3.IShellViewModel>()) ?? Application.Current?.MainWindow));
        }

        public WindowState GetWindowState(object viewModel)
        {
            // Normal is reported when the view model has no window.
            return RunOnUI(() => GetWindow(viewModel)?.WindowState ?? WindowState.Normal);
        }

        public void SetWindowState(object viewModel, WindowState state)
        {
            RunOnUI(() =>
            {
                var window = GetWindow(viewModel);
                if (window != null)
                    window.WindowState = state;
                // The return value is unused; it only satisfies RunOnUI<T>.
                return true;
            });
        }

        public void HideWindow(object viewModel)
        {
            RunOnUI(() =>
            {
                GetWindow(viewModel)?.Hide();
                return true;
            });
        }

        public T RunOnUI<T>(Func<T> func)
        {
            var dispatcher = Application.Current?.Dispatcher;
            // With no application there is no dispatcher, so the function runs on the calling
            // thread.
            if (dispatcher == null || dispatcher.CheckAccess())
                return func();
            return dispatcher.Invoke(func);
        }

        private static Window GetWindow(object viewModel)
        {
            var view = (viewModel as IViewAware)?.GetView();
            // The view may be the window itself or an element inside one, whose hosting window is
            // looked up. The result is null when no view is attached.
            return view as Window ?? (view is DependencyObject d ? Window.GetWindow(d) : null);
        }

        private static bool Activate(Window window)
        {
            if (window == null)
                return false;
            // A hidden window is shown first, and a minimized one is restored, before it is
            // activated.
            if (!window.IsVisible)
                window.Show();
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            return window.Activate();
        }
    }
}
