using System;
using System.Windows;
using System.Windows.Controls;


namespace LorlaTo.ItemContainerTemplateSelectors
{
	/// <summary>
	/// Selects a template to use for an item container depending on the type of the corresponding item using resource lookup rules.
	/// </summary>
	public class ResourceTypeItemContainerTemplateSelector : ItemContainerTemplateSelector
	{
		/// <summary>
		/// Selects a template to use for an item container depending on the type of the corresponding item.
		/// </summary>
		/// 
		/// <param name="item">The data object for which to select the template.</param>
		/// <param name="parentItemsControl">The <see cref="ItemsControl"/> object for which to select the template.</param>
		/// 
		/// <returns>The <see cref="DataTemplate"/> to apply.</returns>
		public override DataTemplate SelectTemplate (object item, ItemsControl parentItemsControl)
		{
			DataTemplate result = null;
			if (item != null && parentItemsControl != null)
			{
				result = FindTemplate(item.GetType(), parentItemsControl);
			}
			return result ?? base.SelectTemplate(item, parentItemsControl);
		}


		/// <summary>
		/// Walks up from the item's exact type through its base types and returns the first
		/// implicit DataTemplate found, so a template for a base class covers derived items. object
		/// is skipped, and a miss returns null so the caller falls back to the base selector.
		/// </summary>
		private static DataTemplate FindTemplate (Type type, FrameworkElement element)
		{
			DataTemplate result = null;
			for ( ; type != null && type != typeof(object); type = type.BaseType)
			{
				result = element.TryFindResource(new DataTemplateKey(type)) as DataTemplate;
				if (result != null)
				{
					break;
				}
			}
			return result;
		}
	}
}
