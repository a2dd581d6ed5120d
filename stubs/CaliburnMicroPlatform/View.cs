// Stand-in for Caliburn.Micro's WPF View attached properties: View.Model shows the view located for a
// view model inside a ContentControl (the x:Name="ActiveItem" convention), binding the two.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    public static class View
    {
        public static readonly object DefaultContext = new object();

        public static readonly DependencyProperty IsGeneratedProperty = DependencyProperty.RegisterAttached(
            "IsGenerated", typeof(bool), typeof(View), new PropertyMetadata(false));

        public static readonly DependencyProperty ContextProperty = DependencyProperty.RegisterAttached(
            "Context", typeof(object), typeof(View), new PropertyMetadata(null));

        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static object GetModel(DependencyObject d) => d.GetValue(ModelProperty);

        public static void SetModel(DependencyObject d, object value) => d.SetValue(ModelProperty, value);

        public static object GetContext(DependencyObject d) => d.GetValue(ContextProperty);

        public static void SetContext(DependencyObject d, object value) => d.SetValue(ContextProperty, value);

        public static bool ExecuteOnLoad(FrameworkElement element, RoutedEventHandler handler)
        {
            if (element.IsLoaded)
            {
                handler(element, new RoutedEventArgs());
                return true;
            }

            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                element.Loaded -= loaded;
                handler(s, e);
            };
            element.Loaded += loaded;
            return false;
        }

        private static void OnModelChanged(DependencyObject targetLocation, DependencyPropertyChangedEventArgs args)
        {
            if (args.OldValue == args.NewValue)
                return;

            var host = targetLocation as ContentControl;
            // Only a ContentControl hosts the view here, while Caliburn.Micro also places it in
            // other elements through their content property, such as the Child of a Border.
            if (host == null)
                return;

            if (args.NewValue == null)
            {
                host.Content = null;
                return;
            }

            var context = GetContext(targetLocation);
            var view = ViewLocator.LocateForModel(args.NewValue, targetLocation, context);
            ViewModelBinder.Bind(args.NewValue, view, context);
            // A view kept as one instance may still be the content of the host that showed it before.
            if (view is FrameworkElement element && element.Parent is ContentControl oldHost && oldHost != host)
                oldHost.Content = null;
            host.Content = view;
        }
    }
}
