// Stand-in for Caliburn.Micro's WPF ViewModelBinder: sets the view's DataContext and applies the x:Name
// conventions: a named element whose name is a method of the view model invokes it on the element's
// default event (enabled by a Can<Name> property), one whose name is a property binds its conventional
// property to it; an underscore in the name is a dot of the property path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public static class ViewModelBinder
    {
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            if (view is FrameworkElement element)
            {
                element.DataContext = viewModel;
                var modelType = viewModel.GetType();
                foreach (var named in FindNamedElements(element))
                {
                    if (!BindAction(viewModel, modelType, named))
                        BindProperty(modelType, named);
                }
            }

            (viewModel as IViewAware)?.AttachView(view, context);
        }

        private static bool BindAction(object viewModel, Type modelType, FrameworkElement element)
        {
            var method = modelType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == element.Name && m.GetParameters().Length == 0);
            // The element's default event (Click of a button or menu item, ...) runs the method.
            var eventName = ConventionManager.GetElementConvention(element.GetType())?.EventName;
            var routedEvent = EventManager.GetRoutedEvents().FirstOrDefault(r => r.Name == eventName && r.OwnerType.IsInstanceOfType(element));
            if (method == null || routedEvent == null)
                return false;

            element.AddHandler(routedEvent, new RoutedEventHandler((s, e) => method.Invoke(viewModel, null)));
            var guard = modelType.GetProperty("Can" + element.Name);
            if (guard != null && guard.PropertyType == typeof(bool))
                element.SetBinding(UIElement.IsEnabledProperty, new Binding(guard.Name));
            return true;
        }

        private static void BindProperty(Type modelType, FrameworkElement element)
        {
            // "Preferences_LaunchOnStartup" binds the path Preferences.LaunchOnStartup.
            var parts = element.Name.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            var ownerType = modelType;
            var property = modelType.GetProperty(parts[0]);
            for (var i = 1; i < parts.Length && property != null; i++)
            {
                ownerType = property.PropertyType;
                property = ownerType.GetProperty(parts[i]);
            }
            if (property == null)
                return;
            var path = string.Join(".", parts);
            var bindable = ConventionManager.GetElementConvention(element.GetType())?.GetBindableProperty(element);
            if (bindable == null || element.GetBindingExpression(bindable) != null || element.ReadLocalValue(bindable) != DependencyProperty.UnsetValue)
                return;

            var mode = property.CanWrite && (element is TextBox || element is ToggleButton || element is RangeBase)
                ? BindingMode.TwoWay
                : BindingMode.OneWay;
            element.SetBinding(bindable, new Binding(path) { Mode = mode });
            if (element is Selector selector)
            {
                // Items "Locations" select into "SelectedLocation" (or "ActiveLocation").
                var singular = parts.Last().TrimEnd('s');
                var selected = ownerType.GetProperty("Selected" + singular) ?? ownerType.GetProperty("Active" + singular);
                if (selected != null && selector.GetBindingExpression(Selector.SelectedItemProperty) == null)
                    selector.SetBinding(Selector.SelectedItemProperty, new Binding(path.Substring(0, path.Length - parts.Last().Length) + selected.Name) { Mode = BindingMode.TwoWay });
            }
        }

        private static IEnumerable<FrameworkElement> FindNamedElements(FrameworkElement root)
        {
            var queue = new Queue<object>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (current is FrameworkElement element)
                {
                    if (!string.IsNullOrEmpty(element.Name) && element != root)
                        yield return element;
                    // A child view bound to its own model keeps its own conventions.
                    if (element != root && element is UserControl)
                        continue;
                    // Menu items of an element's context menu (outside the logical tree) are the view's too.
                    if (element.ContextMenu != null)
                        queue.Enqueue(element.ContextMenu);
                }
                if (current is DependencyObject dependencyObject)
                {
                    foreach (var child in LogicalTreeHelper.GetChildren(dependencyObject))
                        queue.Enqueue(child);
                }
            }
        }
    }
}
