/*
 * Chooses an item template: a non-empty DiscoverAccessPoint gets DefaultDataTemplate, and anything
 * else gets SpinnerDataTemplate, so items still loading show a spinner.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using LorlaTo.ViewModels;

namespace LorlaTo.Views.DataTemplateSelectors
{
	/// <summary>
	/// Selects a spinner template for items that are not loaded yet, otherwise the default template.
	/// </summary>
	public class TabularDataTemplateSelector: DataTemplateSelector
	{
		private DataTemplate m_SpinnerDataTemplate;

		public DataTemplate SpinnerDataTemplate
		{
			get
			{
				return m_SpinnerDataTemplate;
			}
			set
			{
				m_SpinnerDataTemplate = value;
			}
		}

		private DataTemplate m_DefaultDataTemplate;

		public DataTemplate DefaultDataTemplate
		{
			get
			{
				return m_DefaultDataTemplate;
			}
			set
			{
				m_DefaultDataTemplate = value;
			}
		}

		public override DataTemplate SelectTemplate(Object item, DependencyObject container)
		{
			DiscoverAccessPoint discoverAccessPoint = item as DiscoverAccessPoint;

			// Null, items of any other type and access points whose IsEmpty is true all fall
			// through to the spinner; a template property left unassigned is returned as null.
			if (discoverAccessPoint != null && discoverAccessPoint.IsEmpty == false)
			{
				return DefaultDataTemplate;
			}
			else
			{
				return SpinnerDataTemplate;
			}
		}
	}
}
