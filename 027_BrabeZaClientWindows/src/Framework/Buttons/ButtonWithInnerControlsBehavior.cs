/*
 * Marks as handled any Click that reaches the button from another source, such as a nested button,
 * so it stops bubbling past this button; the button's own Click passes untouched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework.Buttons
{
    public class ButtonWithInnerControlsBehavior : Behavior<Button>
    {
        protected override void OnAttached()
        {
            AssociatedObject.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((target, routedEvent) =>
            {
                if (!object.Equals(routedEvent.OriginalSource, AssociatedObject))
                    routedEvent.Handled = true;
            }));
        }
       
    }
}
