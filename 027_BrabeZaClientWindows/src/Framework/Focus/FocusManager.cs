/*
 * Extension methods that let a Caliburn.Micro screen focus or unfocus a control of its view by
 * name. SetFocus looks the control up with FindChild, which searches the visual tree depth-first
 * for an element whose Name matches, or whose bindable property under ConventionManager is bound
 * to a source property of that name. It then calls Focus or RemoveFocus on the element it finds.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Framework.Focus
{
    public static class FocusManager
    {
        /// <summary>
        /// Takes the name from the member expression; e.g. () =&gt; UserName yields "UserName".
        /// </summary>
        public static bool SetFocus(this IViewAware screen, Expression<Func<object>> propertyExpression, bool focus = true)
        {
            return screen.SetFocus(propertyExpression.GetMemberInfo().Name, focus);
        }

        public static bool SetFocus(this IViewAware screen, string property, bool focus = true)
        {
            if (screen.GetView() is UIElement view)
            {
                var ctrl = FindChild(view, property);
                if (ctrl == null)
                    return false;

                // Returns true only when Focus succeeds; a missing view or control, or an unfocus
                // request, returns false.
                if (focus)
                    return ctrl.Focus();
                else
                    RemoveFocus(ctrl);
                return false;
            }
            return false;
        }

        public static void RemoveFocus(FrameworkElement element)
        {
            // Acts only when the element itself holds logical focus.
            if (!element.IsFocused)
                return;

            // Walks logical parents to the nearest focusable ancestor and makes it the focused
            // element of the element's focus scope; with no such ancestor, keyboard focus is
            // cleared instead.
            var scope = element.Parent as FrameworkElement;
            while (scope != null && !scope.Focusable)
                scope = scope.Parent as FrameworkElement;

            if (scope == null)
                Keyboard.ClearFocus();
            else
                System.Windows.Input.FocusManager.SetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(element), scope);
        }

        private static FrameworkElement FindChild(UIElement parent, string childName)
        {
            if (parent == null || string.IsNullOrWhiteSpace(childName))
                return null;

            FrameworkElement foundChild = null;

            // Children that are not FrameworkElements are skipped and not searched into.
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                if (child != null)
                {
                    var binding = GetBindingExpression(child);

                    if (child.Name == childName)
                    {
                        foundChild = child;
                        break;
                    }
                    else if (binding != null && binding.ResolvedSourcePropertyName == childName)
                    {
                        foundChild = child;
                        break;
                    }

                    // A non-null result from the recursion is always a match, so the loop stops;
                    // the method returns the first match in depth-first order, or null.
                    foundChild = FindChild(child, childName);
                    if (foundChild != null)
                    {
                        if (foundChild.Name == childName)
                            break;

                        var childBinding = GetBindingExpression(foundChild);
                        if (childBinding != null && childBinding.ResolvedSourcePropertyName == childName)
                            break;
                    }
                }
            }

            return foundChild;
        }

        private static BindingExpression GetBindingExpression(FrameworkElement control)
        {
            if (control == null)
                return null;

            BindingExpression binding = null;
            var bindableProperty = ConventionManager.GetElementConvention(control.GetType())?.GetBindableProperty(control);
            if (bindableProperty != null)
                binding = control.GetBindingExpression(bindableProperty);

            return binding;
        }
    }
}
