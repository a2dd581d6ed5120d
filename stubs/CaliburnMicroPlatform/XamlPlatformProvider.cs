// Stand-in for Caliburn.Micro's WPF platform provider: marshals Execute.OnUIThread to the Dispatcher and
// closes the windows or popups of a screen when it is closed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public class XamlPlatformProvider : IPlatformProvider
    {
        private readonly Dispatcher _dispatcher;

        public XamlPlatformProvider()
        {
            _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Always false, while Caliburn.Micro reports whether the code runs in the WPF designer.
        /// </summary>
        public bool InDesignMode => false;

        public bool PropertyChangeNotificationsOnUIThread => true;

        public void BeginOnUIThread(Action action) => _dispatcher.BeginInvoke(action);

        public Task OnUIThreadAsync(Func<Task> action) => _dispatcher.InvokeAsync(action).Task.Unwrap();

        public void OnUIThread(Action action)
        {
            if (_dispatcher.CheckAccess())
                action();
            else
                _dispatcher.Invoke(action);
        }

        public object GetFirstNonGeneratedView(object view)
        {
            var dependencyObject = view as DependencyObject;
            if (dependencyObject == null)
                return view;
            // A view created from a template has no name scope of its own; its content is the view.
            if ((bool)dependencyObject.GetValue(View.IsGeneratedProperty))
                return (dependencyObject as System.Windows.Controls.ContentControl)?.Content ?? view;
            return view;
        }

        public void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            if (view is FrameworkElement element)
                View.ExecuteOnLoad(element, (s, e) => handler(s));
        }

        public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            if (view is FrameworkElement element)
            {
                EventHandler onUpdated = null;
                onUpdated = (s, e) =>
                {
                    element.LayoutUpdated -= onUpdated;
                    handler(element);
                };
                element.LayoutUpdated += onUpdated;
            }
        }

        public Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            var child = viewModel as IChild;
            if (child?.Parent is IConductor conductor)
                return ct => conductor.CloseItemAsync(viewModel, ct);

            foreach (var contextualView in views)
            {
                // Caliburn.Micro closes only a view that itself has a Close method or an IsOpen
                // property, while this also closes the window that merely contains the view, or
                // the popup that is the view's parent.
                var window = contextualView as Window ?? Window.GetWindow(contextualView as DependencyObject);
                if (window != null)
                {
                    return ct =>
                    {
                        if (dialogResult != null && IsModal(window))
                            window.DialogResult = dialogResult;
                        else
                            window.Close();
                        return Task.CompletedTask;
                    };
                }

                var popup = (contextualView as FrameworkElement)?.Parent as Popup;
                if (popup != null)
                {
                    return ct =>
                    {
                        popup.IsOpen = false;
                        return Task.CompletedTask;
                    };
                }
            }

            return ct => Task.CompletedTask;
        }

        private static bool IsModal(Window window)
        {
            return WindowManager.ModalWindows.Contains(window);
        }
    }
}
