using System.Windows;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
    /// <summary>
    /// The location tree showing or hiding settings, and expanding settings
    /// </summary>
    public static class LocationsTreeView
    {
        // Using a DependencyProperty as the backing store for ShowFlag.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowFlagProperty =
            DependencyProperty.RegisterAttached("ShowFlag", typeof(bool),
            typeof(LocationsTreeView), new PropertyMetadata(true));

        // Using a DependencyProperty as the backing store for CanExpand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanExpandProperty =
            DependencyProperty.RegisterAttached("CanExpand", typeof(bool),
            typeof(LocationsTreeView), new PropertyMetadata(true));

        /// <summary>
        /// Gets the show flag.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Show flag</returns>
        public static bool GetShowFlag(DependencyObject obj)
        {
            // Defaults to true for any element where it was never set.
            return (bool)obj.GetValue(ShowFlagProperty);
        }

        /// <summary>
        /// Sets the show flag.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetShowFlag(DependencyObject obj, bool value)
        {
            // Only meaningful on a DependencyObject; a null obj throws.
            obj.SetValue(ShowFlagProperty, value);
        }

        /// <summary>
        /// Gets the can expand.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Can expand flag</returns>
        public static bool GetCanExpand(DependencyObject obj)
        {
            // Defaults to true, so entries can expand unless a style or template turns it off.
            return (bool)obj.GetValue(CanExpandProperty);
        }

        /// <summary>
        /// Sets the can expand.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetCanExpand(DependencyObject obj, bool value)
        {
            obj.SetValue(CanExpandProperty, value);
        }
    }
}
