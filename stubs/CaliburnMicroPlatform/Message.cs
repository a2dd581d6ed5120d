// Stand-in for Caliburn.Micro's WPF Message.Attach: "Method" runs the DataContext's method on the
// element's default event (Click); "[Event Name] = [Action Method]" runs it on the named event.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Caliburn.Micro
{
    public static class Message
    {
        private static readonly Regex LongForm = new Regex(@"^\s*\[\s*Event\s+(\w+)\s*\]\s*=\s*\[\s*Action\s+(\w+)(\(\))?\s*\]\s*$");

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
                var eventName = match.Success ? match.Groups[1].Value : (element is ButtonBase ? "Click" : "MouseLeftButtonUp");
                var methodName = match.Success ? match.Groups[2].Value : message.Trim().TrimEnd(')').TrimEnd('(');
                var eventInfo = element.GetType().GetEvent(eventName);
                if (eventInfo == null)
                    continue;

                var target = new ActionTarget(element, methodName);
                var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, target,
                    typeof(ActionTarget).GetMethod(nameof(ActionTarget.Run)));
                eventInfo.AddEventHandler(element, handler);
            }
        }

        private sealed class ActionTarget
        {
            private readonly FrameworkElement _element;
            private readonly string _methodName;

            public ActionTarget(FrameworkElement element, string methodName)
            {
                _element = element;
                _methodName = methodName;
            }

            public void Run(object sender, EventArgs e)
            {
                var model = _element.DataContext;
                var method = model?.GetType().GetMethod(_methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                method?.Invoke(model, null);
            }
        }
    }
}
