using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Framework
{
    public static class FocusManager
    {
        /// <summary>
        /// Set focus to an element, or move focus away from it to its first focusable parent when focus = false.
        /// </summary>
        /// <param name="screen">UI screen that contains the UI element.</param>
        /// <param name="propertyExpression">Expression binded to the UI element.</param>
        /// <param name="focus">Is the element focused.</param>
        /// <returns>Success of setting focus.</returns>
        public static bool SetFocus(this IViewAware screen, Expression<System.Func<object>> propertyExpression, bool focus = true)
        {
            return SetFocus(screen, propertyExpression.GetMemberInfo().Name, focus);
        }

        /// <summary>
        /// Set focus to an element, or move focus away from it to its first focusable parent when focus = false.
        /// </summary>
        /// <param name="screen">UI screen that contains the UI element.</param>
        /// <param name="property">Name of the property binded to the UI element.</param>
        /// <param name="focus">Is the element focused.</param>
        /// <returns>Success of setting focus.</returns>
        public static bool SetFocus(this IViewAware screen, string property, bool focus = true)
        {
            // A screen with no attached view, or a view that is not a UIElement, reports failure
            // without touching focus.
            var view = screen.GetView() as UIElement;
            if (view != null)
            {
                var child = FindChild(view, property);

                if (child == null) return false;

                // The return value reflects success only when focusing; removing focus always
                // reports false.
                if (focus) return child.Focus();

                RemoveFocus(child);
            }

            return false;
        }

        public static void RemoveFocus(FrameworkElement element)
        {
            // Focus is moved only when this element itself holds it; otherwise nothing changes.
            if (!element.IsFocused)
            {
                return;
            }

            // Walks logical parents, so an element whose Parent is not a FrameworkElement makes
            // this cast throw.
            var parent = (FrameworkElement)element.Parent;

            while (parent != null && !parent.Focusable)
            {
                parent = (FrameworkElement)parent.Parent;
            }

            if (parent == null)
            {
                // With no focusable ancestor, keyboard focus is dropped entirely.
                Keyboard.ClearFocus();
                return;
            }

            // Logical focus is set within the element's focus scope, leaving other scopes
            // untouched.
            var focusScope = System.Windows.Input.FocusManager.GetFocusScope(element);

            System.Windows.Input.FocusManager.SetFocusedElement(focusScope, parent);
        }

        /// <summary>
        /// Depth-first search of the visual tree matching either the element name or the source
        /// property its conventional binding resolves to; the first match in child order wins.
        /// </summary>
        private static FrameworkElement FindChild(UIElement parent, string childName)
        {
            if (parent == null || string.IsNullOrWhiteSpace(childName))
            {
                return null;
            }

            FrameworkElement foundChild = null;
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                if (child == null) continue;

                var bindingExpression = GetBindingExpression(child);

                if (child.Name == childName)
                {
                    foundChild = child;
                    break;
                }

                if (bindingExpression != null && bindingExpression.ResolvedSourcePropertyName == childName)
                {
                    foundChild = child;
                    break;
                }

                // The recursive result is kept only if it matches, so a later sibling's subtree is
                // searched when this one returns nothing.
                foundChild = FindChild(child, childName);
                if (foundChild == null) continue;

                if (foundChild.Name == childName)
                {
                    break;
                }

                var foundChildBinding = GetBindingExpression(foundChild);

                if (foundChildBinding != null && foundChildBinding.ResolvedSourcePropertyName == childName)
                {
                    break;
                }
            }

            return foundChild;
        }

        private static BindingExpression GetBindingExpression(FrameworkElement control)
        {
            if (control == null)
            {
                return null;
            }

            BindingExpression bindingExpression = null;
            // Uses the Caliburn.Micro convention for the control type to know which dependency
            // property carries the binding; unknown types yield no binding.
            var property = ConventionManager.GetElementConvention(control.GetType())?.GetBindableProperty(control);
            if (property != null)
            {
                bindingExpression = control.GetBindingExpression(property);
            }

            return bindingExpression;
        }
    }
}
