/*
 * Attached properties that turn an element's IsOpen flag into a TooltipAdorner in the element's
 * adorner layer. Setting IsOpen to true subscribes the element's mouse handlers. If
 * TooltipTemplate is set and no adorner exists yet, it also creates one with the element's
 * DataContext as content, stores it in a private attached property and opens it. Setting IsOpen to
 * false unsubscribes the handlers, closes the adorner and removes it. The handlers find the
 * adorner through that private property: moves pass it the pointer position, and leaving or
 * pressing a button hides it.
 */
namespace LorlaTo.Controls
{
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Input;

	/// <summary>
	/// Behaviors for WPF Tooltips reimplemented using adorners.
	/// </summary>
	public static class TooltipAdornerBehavior
	{
		public static readonly DependencyProperty IsOpenProperty;
		public static readonly DependencyProperty TooltipTemplateProperty;
		/// <summary>
		/// Holds the adorner made for each element, so the static event handlers can reach it from
		/// the sender alone.
		/// </summary>
		private static readonly DependencyProperty AdornerInstanceProperty;
		
		static TooltipAdornerBehavior()
		{
			PropertyMetadata meta = new PropertyMetadata(false, OnIsOpenChanged);
			IsOpenProperty = DependencyProperty.RegisterAttached("IsOpen", typeof(bool), typeof(TooltipAdornerBehavior), meta);

			meta = new PropertyMetadata();
			// This property has no change callback. The template must already be set when IsOpen
			// turns true, because only that change creates the adorner.
			TooltipTemplateProperty = DependencyProperty.RegisterAttached("TooltipTemplate", typeof(DataTemplate), typeof(TooltipAdornerBehavior), meta);
			
			meta = new PropertyMetadata();
			AdornerInstanceProperty = DependencyProperty.RegisterAttached("AdornerInstance", typeof(TooltipAdorner), typeof(TooltipAdornerBehavior), meta);
		}
		
		public static void SetIsOpen(DependencyObject obj, bool value)
		{
			obj.SetValue(IsOpenProperty, value);
		}
		
		public static bool GetIsOpen(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsOpenProperty);
		}
		
		public static void SetTooltipTemplate(DependencyObject obj, DataTemplate value)
		{
			obj.SetValue(TooltipTemplateProperty, value);
		}
		
		public static DataTemplate GetTooltipTemplate(DependencyObject obj)
		{
			return (DataTemplate)obj.GetValue(TooltipTemplateProperty);
		}
		
		private static void SetAdornerInstance(DependencyObject obj, TooltipAdorner value)
		{
			obj.SetValue(AdornerInstanceProperty, value);
		}
		
		private static TooltipAdorner GetAdornerInstance(DependencyObject obj)
		{
			return (TooltipAdorner)obj.GetValue(AdornerInstanceProperty);
		}

		private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			var element = d as UIElement;
			
			if (element != null) {
				// A null new value, as when the property is cleared, counts as closed.
				bool newValue = (args.NewValue as bool?) ?? false;
				var adornerLayer = AdornerLayer.GetAdornerLayer(element);
				
				// When no adorner layer is found above the element, nothing happens and IsOpen
				// stays set with no adorner behind it.
				if (adornerLayer != null) {
					if (newValue)
					{
						element.MouseMove += Element_MouseMove;
						element.MouseLeave += Element_MouseLeave;
						element.PreviewMouseDown += Element_PreviewMouseDown;
					}
					else
					{
						element.MouseMove -= Element_MouseMove;
						element.MouseLeave -= Element_MouseLeave;
						element.PreviewMouseDown -= Element_PreviewMouseDown;
					}

					var adorner = GetAdornerInstance(d);
					
					if (newValue) {
						var adornerDataTemplate = GetTooltipTemplate(d);
						
						if (adorner == null && adornerDataTemplate != null) {
							var childElement = (element as FrameworkElement);
							var dataContext = childElement != null ? childElement.DataContext : null;
							adorner = new TooltipAdorner(element, adornerDataTemplate, dataContext);

							// The pointer position is passed in before the adorner is opened and
							// arranged, so the first arrange has a point to fix.
							var mousePos = Mouse.GetPosition(element);
							adorner.SetMousePosition(mousePos);

							SetAdornerInstance(d, adorner);
							adornerLayer.Add(adorner);
						}

						// The adorner stays null when no template was set, so nothing opens.
						if (adorner != null) {
							adorner.IsOpen = true;
						}
					} else if (adorner != null) {
						adorner.IsOpen = false;
						// Removing the adorner and clearing the stored instance means the next
						// opening builds a fresh adorner with the current DataContext and
						// template.
						adornerLayer.Remove(adorner);
						SetAdornerInstance(d, null);
					}
				}
			}
		}

		static void Element_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			var element = sender as UIElement;
			if (element != null) {
				var adorner = GetAdornerInstance(element);
				if (adorner != null) {
					// Hide only closes the adorner. It stays in the layer and the element's IsOpen
					// stays true, so the tooltip shows again only after IsOpen goes to false and
					// back to true.
					adorner.Hide();
				}
			}
		}

		static void Element_MouseMove(object sender, MouseEventArgs args)
		{
			var element = sender as UIElement;
			if (element != null) {
				var adorner = GetAdornerInstance(element);
				if (adorner != null) {
					var pos = args.GetPosition(element);
					adorner.SetMousePosition(pos);
				}
			}
		}

		static void Element_MouseLeave(object sender, MouseEventArgs args)
		{
			var element = sender as UIElement;
			if (element != null) {
				var adorner = GetAdornerInstance(element);
				if (adorner != null) {
					adorner.Hide();
				}
			}
		}
	}
}
