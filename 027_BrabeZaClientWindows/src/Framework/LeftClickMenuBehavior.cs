/*
 * Attached properties that let a button open its ContextMenu on an ordinary click. Setting
 * Placement on a ButtonBase wires one Click handler, which places the button's context menu
 * against the button using the placement mode stored at that moment and then opens it. A second
 * attached boolean records that the handler is in place, so later changes to Placement only move
 * where the menu appears and never add handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using PlacementMode = System.Windows.Controls.Primitives.PlacementMode;

namespace BrabeZa.Client.Windows.Framework
{
    public static class LeftClickMenuBehavior
    {
        /// <summary>
        /// WPF calls the change callback only when the effective value changes, so assigning
        /// Absolute, the default, never wires the click handler.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.RegisterAttached("Placement", typeof(PlacementMode), typeof(LeftClickMenuBehavior),
             new PropertyMetadata(PlacementMode.Absolute, LeftPropertyChangedCallback));

        /// <summary>
        /// Per-element marker, false by default and set true once the callback has run.
        /// </summary>
        public static readonly DependencyProperty LeftClickContextMenuHandlerSetupProperty =
            DependencyProperty.RegisterAttached("LeftClickContextMenuHandlerSetup", typeof(bool),
                typeof(LeftClickMenuBehavior), new PropertyMetadata(false));

        private static void LeftPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Guards against a second Click handler when Placement is changed again.
            if (!GetLeftClickContextMenuHandlerSetup(d))
            {
                // Non-button elements get no handler, but the marker is still set below.
                var button = d as ButtonBase;
                button?.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((_, __) =>
                    {
                        // Checked on every click, so a menu assigned after Placement still opens,
                        // and a button without a menu does nothing extra.
                        if (button.ContextMenu != null)
                        {
                            // Placement is read at click time, so later changes take effect
                            // without rewiring.
                            button.ContextMenu.Placement = GetPlacement(button);
                            button.ContextMenu.PlacementTarget = button;
                            button.ContextMenu.IsOpen = true;
                        }
                    }));

                SetLeftClickContextMenuHandlerSetup(d, true);
            }
        }

        public static void SetPlacement(DependencyObject element, PlacementMode value)
        {
            element.SetValue(PlacementProperty, value);
        }

        public static PlacementMode GetPlacement(DependencyObject element)
        {
            return (PlacementMode)element.GetValue(PlacementProperty);
        }

        public static void SetLeftClickContextMenuHandlerSetup(DependencyObject element, bool value)
        {
            element.SetValue(LeftClickContextMenuHandlerSetupProperty, value);
        }

        public static bool GetLeftClickContextMenuHandlerSetup(DependencyObject element)
        {
            return (bool)element.GetValue(LeftClickContextMenuHandlerSetupProperty);
        }
    }
}
