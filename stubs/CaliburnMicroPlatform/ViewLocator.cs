// Stand-in for Caliburn.Micro's WPF ViewLocator: finds the view type named after a view model
// (FooViewModel -> FooView, in the same namespace and assembly), takes it from IoC or creates it.
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    public static class ViewLocator
    {
        public static Func<Type, Type> LocateTypeForModelType = modelType =>
        {
            var viewTypeName = modelType.FullName;
            if (viewTypeName == null)
                return null;
            var tick = viewTypeName.IndexOf('`');
            if (tick >= 0)
                viewTypeName = viewTypeName.Substring(0, tick);
            if (!viewTypeName.EndsWith("ViewModel"))
                return null;
            viewTypeName = viewTypeName.Substring(0, viewTypeName.Length - "Model".Length);
            return modelType.Assembly.GetType(viewTypeName)
                   ?? AppDomain.CurrentDomain.GetAssemblies()
                       .Select(a => a.GetType(viewTypeName))
                       .FirstOrDefault(t => t != null);
        };

        public static Func<Type, UIElement> GetOrCreateViewType = viewType =>
        {
            var view = IoC.GetAllInstances(viewType).FirstOrDefault() as UIElement
                       ?? (UIElement)Activator.CreateInstance(viewType);
            InitializeComponent(view);
            return view;
        };

        public static Func<object, DependencyObject, object, UIElement> LocateForModel = (model, displayLocation, context) =>
        {
            if (model is IViewAware viewAware && viewAware.GetView(context) is UIElement cached)
            {
                // A view kept from an earlier showing is reused unless it is still hosted elsewhere.
                if (!(cached is FrameworkElement element) || element.Parent == null || element.Parent == displayLocation)
                    return cached;
            }

            var viewType = LocateTypeForModelType(model.GetType());
            if (viewType == null)
                return new TextBlock { Text = $"Cannot find view for {model.GetType()}." };
            return GetOrCreateViewType(viewType);
        };

        public static void InitializeComponent(object element)
        {
            var method = element.GetType().GetMethod("InitializeComponent", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            // The generated InitializeComponent loads its XAML once, so a second call does nothing.
            method?.Invoke(element, null);
        }
    }
}
