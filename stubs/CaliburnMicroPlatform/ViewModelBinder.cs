// Stand-in for Caliburn.Micro's WPF ViewModelBinder: sets the view's DataContext and applies the x:Name
// conventions: a named element whose name is a method of the view model invokes it on click (enabled by
// a Can<Name> property), one whose name is a property binds its conventional property to it.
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
            if (method == null || !(element is ButtonBase button))
                return false;

            button.Click += (s, e) => method.Invoke(viewModel, null);
            var guard = modelType.GetProperty("Can" + element.Name);
            if (guard != null && guard.PropertyType == typeof(bool))
                button.SetBinding(UIElement.IsEnabledProperty, new Binding(guard.Name));
            return true;
        }

        private static void BindProperty(Type modelType, FrameworkElement element)
        {
            var property = modelType.GetProperty(element.Name);
            if (property == null)
                return;
            var bindable = ConventionManager.GetElementConvention(element.GetType())?.GetBindableProperty(element);
            if (bindable == null || element.GetBindingExpression(bindable) != null || element.ReadLocalValue(bindable) != DependencyProperty.UnsetValue)
                return;

            var mode = property.CanWrite && (element is TextBox || element is ToggleButton || element is RangeBase)
                ? BindingMode.TwoWay
                : BindingMode.OneWay;
            element.SetBinding(bindable, new Binding(property.Name) { Mode = mode });
            if (element is Selector selector)
            {
                // Items "Locations" select into "SelectedLocation" (or "ActiveLocation").
                var singular = element.Name.TrimEnd('s');
                var selected = modelType.GetProperty("Selected" + singular) ?? modelType.GetProperty("Active" + singular);
                if (selected != null && selector.GetBindingExpression(Selector.SelectedItemProperty) == null)
                    selector.SetBinding(Selector.SelectedItemProperty, new Binding(selected.Name) { Mode = BindingMode.TwoWay });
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
