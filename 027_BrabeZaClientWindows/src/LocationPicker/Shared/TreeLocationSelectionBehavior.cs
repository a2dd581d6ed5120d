/*
 * Attaches to a TreeView of Location items and turns expand, collapse and double-click input into
 * event-aggregator messages. Expanding a country that has children publishes
 * ShowClustersOfTheCountryEvent and collapses that item again. Expanding any other item collapses
 * every top-level item outside the expanded item's chain of up to two ancestors, then publishes
 * ShowChildrenOfTheRegionyEvent. A double-click on a location that is not a country with children
 * publishes LocationPickedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
    /// <summary>
    /// Location tree selection behavior
    /// </summary>
    public class TreeLocationSelectionBehavior : Behavior<TreeView>
    {
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Re-entry guard: setting IsExpanded inside the expand handler raises Expanded or
        /// Collapsed synchronously, and those nested events are ignored while this is true.
        /// </summary>
        private bool working = false;
        bool isDoubleClicked = false;

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>Override this to hook up functionality to the AssociatedObject.</remarks>
        protected override void OnAttached()
        {
            AssociatedObject.AddHandler(Control.PreviewMouseDoubleClickEvent, new RoutedEventHandler((a, b) =>
            {
                // Set in the tunnelling phase so that expansions raised during the double-click
                // are marked handled and skipped until the bubbling handler clears the flag.
                isDoubleClicked = true;
            }));
            AssociatedObject.AddHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler((a, b) =>
            {
                isDoubleClicked = false;
                // A double-click on a location that isn't a country with clusters picks it and connects.
                if (AssociatedObject.SelectedItem is Location picked && !picked.IsCountryAndHasChildren)
                    _eventAggregator.PublishOnUIThread(new Framework.LocationPickedEvent(picked, mustConnect: true));
            }));

            AssociatedObject.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(TreeViewItemHandler));
            AssociatedObject.AddHandler(TreeViewItem.CollapsedEvent, new RoutedEventHandler(TreeViewItemCollapsedHandler));

            _eventAggregator = IoC.Get<IEventAggregator>();

            _eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// Reused list of the expanded item and up to two TreeViewItem ancestors; for example, a
        /// location under a region under a country gives three entries.
        /// </summary>
        List<TreeViewItem> currentTreeViewItems = new List<TreeViewItem>();

        private void TreeViewItemHandler(object sender, RoutedEventArgs e)
        {
            if (isDoubleClicked)
            {
                e.Handled = true;
                return;
            }

            if (working)
                return;

            working = true;

            TreeViewItem item = e.OriginalSource as TreeViewItem;

            currentTreeViewItems.Clear();
            currentTreeViewItems.Add(item);
            if (item.Parent != null && item.Parent is TreeViewItem)
            {
                currentTreeViewItems.Add(item.Parent as TreeViewItem);
                if (((TreeViewItem)item.Parent).Parent != null && ((TreeViewItem)item.Parent).Parent is TreeViewItem)
                {
                    currentTreeViewItems.Add(((TreeViewItem)item.Parent).Parent as TreeViewItem);
                }
            }


            // The first entry is always the expanded item; its Header is cast to Location, so
            // every tree item must be bound to a Location.
            if (((Location)currentTreeViewItems[0].Header).IsCountryAndHasChildren)
            {
                _eventAggregator.PublishOnUIThread(new ShowClustersOfTheCountryEvent()
                {
                    Country = (Location)currentTreeViewItems[0].Header
                });
                // Collapsed straight back after publishing; the Collapsed event this raises is
                // ignored because working is still true.
                item.IsExpanded = false;
            }
            else
            {
                Location showRegion = null;

                // Walks only the top-level items; items whose containers are not yet generated
                // give null and are skipped.
                foreach (var childItem in (sender as TreeView).Items)
                {
                    //Get container
                    TreeViewItem treeViewItem =
                       (sender as TreeView).ItemContainerGenerator.ContainerFromItem(childItem) as TreeViewItem;
                    if (treeViewItem == null)
                        continue;
                    if (!currentTreeViewItems.Contains(treeViewItem))
                        treeViewItem.IsExpanded = false;
                    else
                        showRegion = (Location)treeViewItem.Header;
                }

                // Set only when a top-level item lies on the expanded chain, yet the event carries
                // the expanded item itself rather than that top-level one.
                if (showRegion != null)
                {
                    _eventAggregator.PublishOnUIThread(new ShowChildrenOfTheRegionyEvent()
                    {
                        Region = (Location)currentTreeViewItems[0].Header
                    });
                }

            }

            if (item != null)
                item.BringIntoView();

            working = false;
        }

        private void TreeViewItemCollapsedHandler(object sender, RoutedEventArgs e)
        {
            if (working)
                return;

            // Reached only for collapses outside an expansion, such as a user collapse, and clears
            // the shown region with null.
            _eventAggregator.PublishOnUIThread(new ShowChildrenOfTheRegionyEvent()
            {
                Region = null
            });
        }
    }
}
