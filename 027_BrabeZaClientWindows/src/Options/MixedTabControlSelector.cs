/*
 * Picks a tab's data template. Caliburn Screen items get the ScreenTemplate resource found from
 * their container, and all other items get null. The markup extension lets XAML create a new
 * selector inline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Options
{
    public class MixedTabControlSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is Screen))
            {
                return null;
            }

            // The cast throws if the container is not a FrameworkElement, and FindResource throws
            // if no ScreenTemplate resource is in scope.
            return ((FrameworkElement)container).FindResource("ScreenTemplate") as DataTemplate;
        }
    }

    [MarkupExtensionReturnType(typeof(MixedTabControlSelector))]

    public class MixedTabControlSelectorExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new MixedTabControlSelector();
        }
    }
}
