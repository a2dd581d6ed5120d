/*
 * Declares an attached string Placeholder, null by default, that any element can carry; with no
 * change callback it only stores the value for styles or templates to read.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public static class Text
    {
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached("Placeholder",
            typeof(string), typeof(Text), new PropertyMetadata(null));

        public static string GetPlaceholder(DependencyObject obj)
        {
            return (string)obj.GetValue(PlaceholderProperty);
        }

        public static void SetPlaceholder(DependencyObject obj, string value)
        {
            obj.SetValue(PlaceholderProperty, value);
        }
    }
}
