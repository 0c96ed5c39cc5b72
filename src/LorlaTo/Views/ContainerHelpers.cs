using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using BaseFramework.Exceptions;

namespace LorlaTo.Views
{
    using Visual = System.Windows.Media.Visual; // the namespace LorlaTo.Visual (the Windows Forms screens) would hide it here
    /// <summary>
    /// <para>Represents a container helpers.</para>
    /// </summary>
    public static class ContainerHelpers
    {
        /// <summary>
        /// <para>Finds a child helper.</para>
        /// </summary>
        /// <typeparam name="T">The type of target object.</typeparam>
        /// <param name="parent">The parent dependency object to process.</param>
        /// <param name="childName">The case-sensitive name of the child.</param>
        /// <returns>
        /// <para>Target object if was found or null.</para>
        /// </returns>
        public static T FindChild<T>(DependencyObject parent, String childName) where T : DependencyObject
        {
            // Unlike the other helpers, a null parent or name throws instead of returning null.
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }
            if (childName == null)
            {
                throw new ParameterException(nameof(childName), childName);
            }
            T foundChild = null;
            // Depth-first search: each non-matching child's subtree is fully searched before its
            // next sibling.
            for (Int32 i = 0, count = VisualTreeHelper.GetChildrenCount(parent); i < count; ++i)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // An element of type T is not searched further, so a named T nested inside another
                // T is never found.
                if (!(child is T))
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else
                {
                    // An empty name matches the first T found; a non-empty name matches only a
                    // FrameworkElement whose Name is equal.
                    if (!String.IsNullOrEmpty(childName))
                    {
                        FrameworkElement child2 = child as FrameworkElement;
                        if (child2 != null && child2.Name == childName)
                        {
                            foundChild = (T)child;
                            break;
                        }
                    }
                    else
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
            }
            return foundChild;
        }

        /// <summary>
        /// <para>Finds a descendant helper.</para>
        /// </summary>
        /// <typeparam name="TElement">An element type.</typeparam>
        /// <typeparam name="TDataContext">A data context type.</typeparam>
        /// <param name="parent">The parent dependency object to process.</param>
        /// <returns>
        /// <para>Target object if was found or null.</para>
        /// </returns>
        public static TElement FindDescendant<TElement, TDataContext>(DependencyObject parent) where TElement : FrameworkElement where TDataContext : class
        {
            TElement foundElement = null;
            if (parent != null)
            {
                // Depth-first, returning the first TElement whose DataContext is a TDataContext; a
                // match stops the descent into its own children.
                for (Int32 i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    // Is this the element we want?
                    if (child is TElement element && element.DataContext is TDataContext)
                    {
                        foundElement = element;
                        break;
                    }
                    else
                    {
                        // Recursively drill down the tree.
                        foundElement = FindDescendant<TElement, TDataContext>(child);
                        if (foundElement != null)
                        {
                            break;
                        }
                    }
                }
            }
            return foundElement;
        }

        /// <summary>
        /// <para>Finds a tree view item helper.</para>
        /// </summary>
        /// <param name="container">The target items control container to process.</param>
        /// <param name="item">The item object to find.</param>
        /// <returns>
        /// <para>Target object if was found or null.</para>
        /// </returns>
        public static TreeViewItem FindTreeViewItem(ItemsControl container, Object item)
        {
            TreeViewItem foundTreeViewItem = null;
            if (container != null)
            {
                // Only containers that have been generated are found; items inside collapsed or
                // virtualized parents return null.
                TreeViewItem treeViewItem = (TreeViewItem)container.ItemContainerGenerator.ContainerFromItem(item);
                if (treeViewItem != null)
                {
                    foundTreeViewItem = treeViewItem;
                }
                else
                {
                    foreach (Object childItem in container.Items)
                    {
                        // Children whose containers are not generated are skipped, so the search
                        // covers only realized branches.
                        TreeViewItem childTreeViewItem = (TreeViewItem)container.ItemContainerGenerator.ContainerFromItem(childItem);
                        if (childTreeViewItem != null)
                        {
                            foundTreeViewItem = FindTreeViewItem(childTreeViewItem, item);
                            if (foundTreeViewItem != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return foundTreeViewItem;
        }

        /// <summary>
        /// <para>Finds a list view items helper.</para>
        /// </summary>
        /// <param name="visualElement">The visual object element.</param>
        /// <returns>
        /// <para>Target collection of objects if some item was found.</para>
        /// </returns>
        public static List<TreeViewItem> FindTreeViewItems(this Visual visualElement)
        {
            List<TreeViewItem> foundTreeViewItems = new List<TreeViewItem>();
            if (visualElement != null)
            {
                (visualElement as FrameworkElement)?.ApplyTemplate();
                for (Int32 i = 0, childrenCount = VisualTreeHelper.GetChildrenCount(visualElement); i < childrenCount; ++i)
                {
                    Visual visualChild = VisualTreeHelper.GetChild(visualElement, i) as Visual;
                    if (visualChild is TreeViewItem treeViewItem)
                    {
                        foundTreeViewItems.Add(treeViewItem);
                    }
                    // Children of collapsed items are skipped, so the list holds only items
                    // visible in expanded branches, in visual order.
                    if (!(visualChild is TreeViewItem) || (visualChild as TreeViewItem).IsExpanded)
                    {
                        foreach (TreeViewItem childTreeViewItem in FindTreeViewItems(visualChild))
                        {
                            foundTreeViewItems.Add(childTreeViewItem);
                        }
                    }
                }
            }
            return foundTreeViewItems;
        }

        /// <summary>
        /// <para>Determines whether list box item is ending item helper.</para>
        /// </summary>
        /// <param name="item">The list box item to check.</param>
        /// <returns>
        /// <para>True if is ending item, false otherwise.</para>
        /// </returns>
        public static Boolean IsEndingItem(ListBoxItem item)
        {
            // Matching is by type name only, so any type named EndingItem, or any item type whose
            // name contains it, counts.
            return item.DataContext?.GetType().Name == "EndingItem" || item.GetType().Name.Contains("EndingItem");
        }
    }
}
