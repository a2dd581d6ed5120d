/*
 * Turns a tree view item into a left-only margin of Length times the item's depth, so nested rows
 * indent in steps; for example, Length 19 at depth 2 gives a left margin of 38.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework.TreeView
{
    public class LeftMarginMultiplierConverter : IValueConverter
    {
        public double Length { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a TreeViewItem, null included, gets a zero margin rather than
            // an exception.
            if (!(value is TreeViewItem item))
                return new Thickness(0);

            int depth = item.GetDepth();
            return new Thickness(this.Length * depth, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter works one way only: binding a margin back to an item throws.
            throw new NotSupportedException();
        }
    }
}
