// Stand-in for Caliburn.Micro's WPF ConventionManager: the property each kind of element binds by name
// convention (TextBox.Text, ContentControl -> View.Model, ItemsControl.ItemsSource, ...).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Caliburn.Micro
{
    public class ElementConvention
    {
        public Type ElementType;
        public Func<DependencyObject, DependencyProperty> GetBindableProperty;
        public string ParameterProperty;
    }

    public static class ConventionManager
    {
        private static readonly Dictionary<Type, ElementConvention> ElementConventions = new Dictionary<Type, ElementConvention>();

        static ConventionManager()
        {
            AddElementConvention<PasswordBox>(null, "Password");
            AddElementConvention<TextBox>(TextBox.TextProperty, "Text");
            AddElementConvention<TextBlock>(TextBlock.TextProperty, "Text");
            AddElementConvention<ToggleButton>(ToggleButton.IsCheckedProperty, "IsChecked");
            AddElementConvention<ButtonBase>(ContentControl.ContentProperty, "DataContext");
            AddElementConvention<Selector>(ItemsControl.ItemsSourceProperty, "SelectedItem");
            AddElementConvention<ItemsControl>(ItemsControl.ItemsSourceProperty, "DataContext");
            AddElementConvention<RangeBase>(RangeBase.ValueProperty, "Value");
            AddElementConvention<Image>(Image.SourceProperty, "Source");
            AddElementConvention<ContentControl>(View.ModelProperty, "DataContext");
            AddElementConvention<UserControl>(UserControl.VisibilityProperty, "DataContext");
            AddElementConvention<FrameworkElement>(UIElement.VisibilityProperty, "DataContext");
        }

        public static ElementConvention AddElementConvention<T>(DependencyProperty bindableProperty, string parameterProperty)
        {
            var convention = new ElementConvention
            {
                ElementType = typeof(T),
                GetBindableProperty = element => bindableProperty,
                ParameterProperty = parameterProperty
            };
            ElementConventions[typeof(T)] = convention;
            return convention;
        }

        /// <summary>The convention of the element type or of its nearest base type that has one.</summary>
        public static ElementConvention GetElementConvention(Type elementType)
        {
            while (elementType != null)
            {
                if (ElementConventions.TryGetValue(elementType, out var convention))
                    return convention;
                elementType = elementType.BaseType;
            }
            return null;
        }
    }
}
