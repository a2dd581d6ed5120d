// Stand-in for Caliburn.Micro's WPF WindowManager (3.x synchronous API): shows a view model's view in a
// window, modal or not, activating the model and deactivating/closing it when the window closes.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        internal static readonly HashSet<Window> ModalWindows = new HashSet<Window>();

        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = CreateWindow(rootModel, true, context, settings);
            ModalWindows.Add(window);
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                ModalWindows.Remove(window);
            }
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, false, context, settings).Show();
        }

        public virtual void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            // Unlike Caliburn.Micro, which passes the popup as the display location and marks the
            // popup with View.IsGenerated, this locates the view with no display location and
            // leaves the popup unmarked.
            var view = ViewLocator.LocateForModel(rootModel, null, context);
            var popup = new Popup { Child = view, Placement = PlacementMode.MousePoint, AllowsTransparency = true };
            ViewModelBinder.Bind(rootModel, popup, null);
            ViewModelBinder.Bind(rootModel, view, context);
            ApplySettings(popup, settings);
            (rootModel as IActivate)?.ActivateAsync(CancellationToken.None);
            popup.Closed += (s, e) => (rootModel as IDeactivate)?.DeactivateAsync(true, CancellationToken.None);
            popup.IsOpen = true;
            popup.CaptureMouse();
        }

        protected virtual Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = EnsureWindow(rootModel, ViewLocator.LocateForModel(rootModel, null, context), isDialog);
            ViewModelBinder.Bind(rootModel, view, context);

            if (rootModel is IHaveDisplayName && BindingOperations.GetBinding(view, Window.TitleProperty) == null)
                view.SetBinding(Window.TitleProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });

            ApplySettings(view, settings);
            new WindowConductor(rootModel, view);
            return view;
        }

        protected virtual Window EnsureWindow(object model, object view, bool isDialog)
        {
            if (view is Window window)
            {
                var owner = InferOwnerOf(window);
                if (owner != null && isDialog && window.Owner == null)
                    window.Owner = owner;
                return window;
            }

            window = new Window
            {
                Content = view,
                SizeToContent = SizeToContent.WidthAndHeight
            };
            // Caliburn.Micro marks the window it creates with View.IsGenerated, so that its
            // content counts as the view; this window is not marked.
            View.SetModel(window, null);
            var inferredOwner = InferOwnerOf(window);
            if (inferredOwner != null)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.Owner = inferredOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            return window;
        }

        protected virtual Window InferOwnerOf(Window window)
        {
            var application = Application.Current;
            if (application == null)
                return null;
            var active = application.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
            active = active ?? (PresentationSource.FromVisual(application.MainWindow) == null ? null : application.MainWindow);
            return active == window ? null : active;
        }

        private static void ApplySettings(object target, IDictionary<string, object> settings)
        {
            if (settings == null)
                return;
            var type = target.GetType();
            foreach (var pair in settings)
                type.GetProperty(pair.Key)?.SetValue(target, pair.Value, null);
        }

        private sealed class WindowConductor
        {
            private readonly object _model;
            private readonly Window _view;
            private bool _deactivatingFromView;
            private bool _deactivateFromViewModel;
            private bool _actuallyClosing;

            public WindowConductor(object model, Window view)
            {
                _model = model;
                _view = view;

                (model as IActivate)?.ActivateAsync(CancellationToken.None);
                if (model is IDeactivate deactivatable)
                {
                    view.Closed += Closed;
                    deactivatable.Deactivated += Deactivated;
                }
                if (model is IGuardClose)
                    view.Closing += Closing;
            }

            private void Closed(object sender, System.EventArgs e)
            {
                _view.Closed -= Closed;
                _view.Closing -= Closing;
                if (_deactivateFromViewModel)
                    return;
                _deactivatingFromView = true;
                ((IDeactivate)_model).DeactivateAsync(true, CancellationToken.None);
                _deactivatingFromView = false;
            }

            private System.Threading.Tasks.Task Deactivated(object sender, DeactivationEventArgs e)
            {
                if (!e.WasClosed)
                    return System.Threading.Tasks.Task.CompletedTask;
                ((IDeactivate)_model).Deactivated -= Deactivated;
                if (_deactivatingFromView)
                    return System.Threading.Tasks.Task.CompletedTask;
                _deactivateFromViewModel = true;
                _actuallyClosing = true;
                _view.Close();
                _actuallyClosing = false;
                _deactivateFromViewModel = false;
                return System.Threading.Tasks.Task.CompletedTask;
            }

            private async void Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                if (e.Cancel || _actuallyClosing)
                {
                    _actuallyClosing = false;
                    return;
                }
                // The guard answers asynchronously: hold the window open, then close it if allowed.
                e.Cancel = true;
                // Caliburn.Micro 4 saves the window's DialogResult before cancelling and sets it
                // again once the guard allows, while here nothing is saved and the window is
                // closed with Close; unlike 3.x, a guard that answers at once still cancels this
                // close.
                var canClose = await ((IGuardClose)_model).CanCloseAsync(CancellationToken.None);
                if (canClose)
                {
                    _actuallyClosing = true;
                    _view.Close();
                }
            }
        }
    }
}
