/*
 * Lets XAML attach an adorner by type. Setting the Adorner attached property on an element hooks
 * its Loaded event. On load, an instance of that type is created with the element as its only
 * constructor argument and added to the element's adorner layer. Adding is skipped when an adorner
 * of exactly that type is already there, so repeated loads do not stack copies.
 */
using System;
using System.Windows;
using System.Windows.Documents;

namespace BrabeZa.Client.Windows.Framework.BusyIndicator
{
    public class AttachedAdorner
    {
        public static readonly DependencyProperty AdornerProperty =
            DependencyProperty.RegisterAttached("Adorner", typeof(Type), typeof(AttachedAdorner), new FrameworkPropertyMetadata(null, PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var frameworkElement = dependencyObject as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.Loaded += Loaded;
            }
        }

        private static void Loaded(object sender, RoutedEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(frameworkElement);
                var existing = adornerLayer != null ? adornerLayer.GetAdorners(frameworkElement) : null;
                // An element can raise Loaded more than once, so this exact-type check keeps one
                // adorner per type.
                if (existing != null && Array.Exists(existing, a => a.GetType() == GetAdorner(frameworkElement)))
                {
                    return;
                }
                // The type needs a constructor that takes the element. A type that does not derive
                // from Adorner gives null, and nothing is added.
                var adorner = Activator.CreateInstance(GetAdorner(frameworkElement), frameworkElement) as Adorner;
                if (adorner != null)
                {
                    AdornerLayer.GetAdornerLayer(frameworkElement).Add(adorner);
                }
            }
        }

        public static void SetAdorner(DependencyObject element, Type value)
        {
            element.SetValue(AdornerProperty, value);
        }
        public static Type GetAdorner(DependencyObject element)
        {
            return (Type)element.GetValue(AdornerProperty);
        }
    }
}
