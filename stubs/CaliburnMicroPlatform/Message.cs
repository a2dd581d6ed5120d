// Stand-in for Caliburn.Micro's WPF Message.Attach: "Method" runs the DataContext's method on the
// element's default event (Click); "[Event Name] = [Action Method]" runs it on the named event. "Method(true)"
// passes literal parameters (enum members by name), "$dataContext" the element's DataContext.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Caliburn.Micro
{
    public static class Message
    {
        private static readonly Regex LongForm = new Regex(@"^\s*\[\s*Event\s+(\w+)\s*\]\s*=\s*\[\s*Action\s+(\w+)\s*(?:\((.*)\))?\s*\]\s*$");
        private static readonly Regex ShortForm = new Regex(@"^\s*(\w+)\s*(?:\((.*)\))?\s*$");

        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        public static string GetAttach(DependencyObject d) => (string)d.GetValue(AttachProperty);

        public static void SetAttach(DependencyObject d, string value) => d.SetValue(AttachProperty, value);

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var text = e.NewValue as string;
            if (string.IsNullOrWhiteSpace(text) || !(d is FrameworkElement element))
                return;

            foreach (var message in text.Split(';').Where(m => !string.IsNullOrWhiteSpace(m)))
            {
                var match = LongForm.Match(message);
                // Without an [Event ...] part, a button listens to Click and any other element to
                // MouseLeftButtonUp, while Caliburn.Micro takes the default event from its element
                // conventions, such as TextChanged for a TextBox and Loaded for a plain
                // FrameworkElement.
                var eventName = match.Success ? match.Groups[1].Value : (element is ButtonBase ? "Click" : "MouseLeftButtonUp");
                var action = match.Success ? null : ShortForm.Match(message);
                var methodName = match.Success ? match.Groups[2].Value : action.Groups[1].Value;
                var parameters = (match.Success ? match.Groups[3].Value : action.Groups[2].Value)
                    .Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
                var eventInfo = element.GetType().GetEvent(eventName);
                if (eventInfo == null)
                    continue;

                var target = new ActionTarget(element, methodName, parameters);
                var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, target,
                    typeof(ActionTarget).GetMethod(nameof(ActionTarget.Run)));
                eventInfo.AddEventHandler(element, handler);
            }
        }

        private sealed class ActionTarget
        {
            private readonly FrameworkElement _element;
            private readonly string _methodName;
            private readonly string[] _parameters;

            public ActionTarget(FrameworkElement element, string methodName, string[] parameters)
            {
                _element = element;
                _methodName = methodName;
                _parameters = parameters;
            }

            public void Run(object sender, EventArgs e)
            {
                // The target is the nearest DataContext up the tree that has the method (an item template's
                // button runs its view's model method); "$dataContext" stays the element's own.
                MethodInfo method = null;
                object model = null;
                for (DependencyObject current = _element; current != null && method == null;
                     current = (current is Visual ? VisualTreeHelper.GetParent(current) : null) ?? LogicalTreeHelper.GetParent(current))
                {
                    model = (current as FrameworkElement)?.DataContext;
                    method = model?.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(m => m.Name == _methodName && m.GetParameters().Length == _parameters.Length);
                }
                var types = method?.GetParameters();
                // Only $dataContext is a special value here, while Caliburn.Micro also resolves
                // $eventArgs, $source, $view and others; nor does a Can<Method> guard enable or
                // disable the element, as it does there.
                method?.Invoke(model, _parameters.Select((p, i) => p == "$dataContext"
                    ? _element.DataContext
                    : types[i].ParameterType.IsEnum
                        ? Enum.Parse(types[i].ParameterType, p.Trim('\''), true)
                        : Convert.ChangeType(p.Trim('\''), types[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            }
        }
    }
}
