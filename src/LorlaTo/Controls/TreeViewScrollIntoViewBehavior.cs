/*
 * Scrolls a TreeView to the data item assigned to its ScrollTarget attached property, generating
 * and expanding containers along the way. The change callback defers the work to the dispatcher.
 * BringTargetIntoView searches for the item's TreeViewItem and, if none is found, retries once at
 * Loaded priority. The search descends level by level: at each ItemsControl it checks for the
 * target directly, otherwise it finds the child whose data subtree holds the target, forces that
 * child's container to exist, expands it and recurses into it.
 */
namespace LorlaTo.Controls
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Threading;

	using BaseFramework.Controls;

	/// <summary>
	/// This behavior can be attached to a TreeView for scrolling to a specific item (bring into view).
	/// </summary>
	public static class TreeViewScrollIntoViewBehavior
	{
		public static readonly DependencyProperty ScrollTargetProperty;
		
		static TreeViewScrollIntoViewBehavior()
		{
			var metaData = new PropertyMetadata(null, OnScrollTargetChanged);
			ScrollTargetProperty = DependencyProperty.RegisterAttached("ScrollTarget", typeof(object), typeof(TreeViewScrollIntoViewBehavior), metaData);
		}
		
		public static void SetScrollTarget(DependencyObject element, object value)
		{
			element.SetValue(ScrollTargetProperty, value);
		}
		
		public static object GetScrollTarget(DependencyObject element)
		{
			return element.GetValue(ScrollTargetProperty);
		}

		private static void OnScrollTargetChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var treeView = dependencyObject as TreeView;
			if (treeView != null)
			{
				var target = args.NewValue;
				if (target != null)
				{
					// Background priority runs after pending layout and rendering, which gives
					// containers for a freshly set target a chance to exist. A null target does
					// nothing.
					treeView.Dispatcher.BeginInvoke(new Action(() => BringTargetIntoView(treeView, target)), DispatcherPriority.Background);
				}
			}
		}

		private static void BringTargetIntoView(TreeView treeView, object target)
		{
			var item = GetTreeViewItemContainer(treeView, target);
			if (item != null)
			{
				item.BringIntoView();
			}
			else
			{
				// This is the second and last attempt, queued after the layout caused by the first
				// search's expansions. If it also finds nothing, the tree is left unscrolled.
				treeView.Dispatcher.BeginInvoke(new Action(() => GetTreeViewItemContainer(treeView, target)?.BringIntoView()), DispatcherPriority.Loaded);
			}
		}

		private static TreeViewItem GetTreeViewItemContainer(ItemsControl parent, object target)
		{
			TreeViewItem result = null;
			if (parent != null)
			{
				// Fast path for a target whose container is already generated at this level.
				result = parent.ItemContainerGenerator.ContainerFromItem(target) as TreeViewItem;
				if (result == null)
				{
					for (int i = 0; i < parent.Items.Count; i++)
					{
						var item = parent.Items[i];
						// Items are compared by reference, not by Equals, here and in
						// DataSubtreeContains.
						if (item == target)
						{
							result = EnsureContainer(parent, i);
						}
						else if (DataSubtreeContains(item, target))
						{
							var node = EnsureContainer(parent, i);
							if (node != null)
							{
								// Expanding the node and updating its layout generates the child
								// containers that the recursive call looks up.
								node.IsExpanded = true;
								node.UpdateLayout();
								result = GetTreeViewItemContainer(node, target);
							}
						}

						// The first match ends the scan, so later siblings are not searched.
						if (result != null)
						{
							break;
						}
					}
				}
			}

			return result;
		}

		private static TreeViewItem EnsureContainer(ItemsControl parent, int index)
		{
			// Tries three times at rising cost: the existing container, then one after a layout
			// pass, then one after the virtualizing panel scrolls the index into view.
			var node = parent.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
			if (node == null)
			{
				parent.UpdateLayout();
				node = parent.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
			}

			if (node == null)
			{
				var panel = Helpers.FindChild<VirtualizingPanel>(parent);
				if (panel != null)
				{
					// Items virtualized far from the viewport have no container until the panel
					// brings their index into view.
					panel.BringIndexIntoViewPublic(index);
					parent.UpdateLayout();
					node = parent.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
				}
			}

			return node;
		}

		/// <summary>
		/// Determine if the target data item is in the item subtree rooted at node.
		/// Works for both when the app is using an explicit TreeViewItem tree or
		/// a HierarchicalDataTemplate to provide node-to-child-items mapping.
		/// </summary>
		private static bool DataSubtreeContains(object node, object target)
		{
			// A node counts as containing itself, so the recursion stops at the target.
			bool result = node == target;
			if (!result)
			{
				var children = GetDataChildren(node);
				if (children != null)
				{
					foreach (var child in children)
					{
						if (DataSubtreeContains(child, target))
						{
							result = true;
							break;
						}
					}
				}
			}

			return result;
		}

		private static IEnumerable GetDataChildren(object node)
		{
			IEnumerable result = null;
			var itemsControl = node as ItemsControl;
			if (itemsControl != null)
			{
				// For explicit TreeViewItem trees, a node's children are the control's own Items.
				result = itemsControl.Items;
			}
			else if (node != null)
			{
				// Data objects are searched through a public, non-indexed property named Items
				// whose type is IEnumerable. Objects without such a property count as leaves.
				var itemsProperty = node.GetType().GetProperty("Items");
				if (itemsProperty != null && 
				    itemsProperty.GetIndexParameters().Length == 0 &&
				    typeof(IEnumerable).IsAssignableFrom(itemsProperty.PropertyType))
				{
					var childItems = itemsProperty.GetValue(node, null) as IEnumerable;
					if (childItems != null)
					{
						result = childItems;
					}
				}
			}

			return result;
		}
	}
}
