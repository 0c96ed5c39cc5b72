using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Controls
{
	/// <summary>
	/// Provides a ListBox with support for binding selected items.
	/// </summary>
	public class ListBoxExtended : System.Windows.Controls.ListBox
	{
		private bool m_IsSyncing;

		/// <summary>
		/// Initializes a new instance of the <see cref="ListBoxExtended"/> class.
		/// </summary>
		public ListBoxExtended()
		{
			SelectionMode = SelectionMode.Multiple;
		}

		/// <summary>
		/// Identifies the BindableSelectedItems dependency property.
		/// </summary>
		public static readonly DependencyProperty BindableSelectedItemsProperty =
			DependencyProperty.Register("BindableSelectedItems", typeof(IList), typeof(ListBoxExtended),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBindableSelectedItemsChanged));

		/// <summary>
		/// Gets or sets the collection of selected items for binding purposes.
		/// </summary>
		public IList BindableSelectedItems
		{
			get { return (IList)GetValue(BindableSelectedItemsProperty); }
			set { SetValue(BindableSelectedItemsProperty, value); }
		}

		private static void OnBindableSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctrl = d as ListBoxExtended;
			ctrl?.UpdateUI();
		}

		/// <summary>
		/// Handles the selection changed event and syncs with the bindable collection.
		/// </summary>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			// m_IsSyncing stops changes made by UpdateUI from being written back into the bound
			// list.
			if (!m_IsSyncing && BindableSelectedItems != null)
			{
				m_IsSyncing = true;
				try
				{
					// Remove deselected items
					foreach (var item in e.RemovedItems)
					{
						// Contains checks keep the bound list free of duplicates and avoid
						// removing absent items.
						if (BindableSelectedItems.Contains(item)) BindableSelectedItems.Remove(item);
					}
					// Add selected items
					foreach (var item in e.AddedItems)
					{
						if (!BindableSelectedItems.Contains(item)) BindableSelectedItems.Add(item);
					}
					// Update the binding source
					var binding = GetBindingExpression(BindableSelectedItemsProperty);
					// The source is pushed explicitly because the list changes in place and its
					// reference never changes.
					binding?.UpdateSource();
				}
				finally
				{
					m_IsSyncing = false;
				}
			}
		}

		private void UpdateUI()
		{
			if (!m_IsSyncing && BindableSelectedItems != null)
			{
				m_IsSyncing = true;
				try
				{
					// Clear current selection and add new items
					SelectedItems.Clear();
					foreach (var item in BindableSelectedItems)
					{
						SelectedItems.Add(item);
					}
				}
				finally
				{
					m_IsSyncing = false;
				}
			}
		}
	}
}
