using System;
using System.Windows;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Provides attached properties for styling elements.
    /// </summary>
    public static class Styler
    {
        /// <summary>
        /// Identifies the <see cref="Styler.AlternativeStyle"/> attached property.
        /// </summary>
        public static readonly DependencyProperty AlternativeStyleProperty;

        /// <summary>
        /// Identifies the <see cref="Styler.OriginalStyle"/> attached property.
        /// </summary>
        private static readonly DependencyProperty s_OriginalStyleProperty;

        /// <summary>
        /// Identifies the <see cref="Styler.UseAlternativeStyle"/> attached property.
        /// </summary>
        public static readonly DependencyProperty UseAlternativeStyleProperty;

        /// <summary>
        /// Initializes the <see cref="Styler"/> class.
        /// </summary>
        static Styler()
        {
            // OriginalStyle holds whatever Style was in effect before the switch, so it can be put
            // back when the switch is turned off.
            PropertyMetadata metadata = new FrameworkPropertyMetadata(null);
            s_OriginalStyleProperty =
                DependencyProperty.RegisterAttached(
                    "OriginalStyle",
                    typeof(Style),
                    typeof(Styler),
                    metadata);

            metadata = new FrameworkPropertyMetadata(null, AlternativeStylePropertyChanged);
            AlternativeStyleProperty =
                DependencyProperty.RegisterAttached(
                    "AlternativeStyle",
                    typeof(Style),
                    typeof(Styler),
                    metadata);

            metadata = new FrameworkPropertyMetadata(false, UseAlternativeStylePropertyChanged);
            UseAlternativeStyleProperty =
                DependencyProperty.RegisterAttached(
                    "UseAlternativeStyle",
                    typeof(bool),
                    typeof(Styler),
                    metadata);
        }

        /// <summary>
        /// Gets the original style of the element.
        /// </summary>
        /// <param name="o">
        /// The element on which to retrieve the value
        /// of the <see cref="Styler.OriginalStyle"/> attached property.
        /// </param>
        /// <returns>
        /// The original style of <paramref name="o"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="o"/> is null.
        /// </exception>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        private static Style GetOriginalStyle(DependencyObject o)
        {
            return (Style)o.GetValue(s_OriginalStyleProperty);
        }

        /// <summary>
        /// Sets the original style of the element.
        /// </summary>
        /// <param name="o">
        /// The element on which to set the value of the
        /// <see cref="Styler.OriginalStyle"/> attached property.
        /// </param>
        /// <param name="value">
        /// The original style of <paramref name="value"/>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="o"/> is null.
        /// </exception>
        private static void SetOriginalStyle(DependencyObject o, Style value)
        {
            o.SetValue(s_OriginalStyleProperty, value);
        }

        /// <summary>
        /// Gets the alternative style that can be applied to the object.
        /// </summary>
        /// <param name="o">
        /// The object from which to retrieve the value of
        /// its <see cref="Styler.AlternativeStyle"/> attached property.
        /// </param>
        /// <returns>
        /// The alternative style that can be applied to <paramref name="o"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="o"/> is null.
        /// </exception>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Style GetAlternativeStyle(DependencyObject o)
        {
            return (Style)o.GetValue(AlternativeStyleProperty);
        }

        /// <summary>
        /// Sets the alternative style that can be applied to the object.
        /// </summary>
        /// <param name="o">
        /// The element on which to set the value of
        /// its <see cref="Styler.AlternativeStyle"/> attached property.
        /// </param>
        /// <param name="value">The alternative style.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="o"/> is null.
        /// </exception>
        public static void SetAlternativeStyle(DependencyObject o, Style value)
        {
            o.SetValue(AlternativeStyleProperty, value);
        }

        /// <summary>
        /// Gets a value that indicates whether to use the alternative style.
        /// </summary>
        /// <param name="o">
        /// The element from which to retrieve the value of its
        /// <see cref="Styler.UseAlternativeStyle"/> attached property.
        /// </param>
        /// <returns>
        /// true to use the alternative style; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="o"/> is null.
        /// </exception>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetUseAlternativeStyle(DependencyObject o)
        {
            return (bool)o.GetValue(UseAlternativeStyleProperty);
        }

        /// <summary>
        /// Sets a value that indicates whether to use the alternative style.
        /// </summary>
        /// <param name="o">
        /// The element for which to set the value of the
        /// <see cref="Styler.UseAlternativeStyle"/> attached property.
        /// </param>
        /// <param name="value">
        /// true to use the alternative style; otherwise, false.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="o"/> is null.
        /// </exception>
        public static void SetUseAlternativeStyle(DependencyObject o, bool value)
        {
            o.SetValue(UseAlternativeStyleProperty, value);
        }

        /// <summary>
        /// Updates the style of the specified element.
        /// </summary>
        /// <param name="o">
        /// The element whose style to modify.
        /// </param>
        private static void Update(FrameworkElement o)
        {
            // This runs on every change of either property. While the alternative is already in
            // use, a change of AlternativeStyle saves the current Style, which is the previous
            // alternative, as the original.
            if (GetUseAlternativeStyle(o))
            {
                SetOriginalStyle(o, o.Style);
                // SetCurrentValue changes the effective Style without replacing a binding or a
                // local value set on the element.
                o.SetCurrentValue(FrameworkElement.StyleProperty, GetAlternativeStyle(o));
            }
            else
            {
                // When the alternative was never applied, OriginalStyle has no local value, so the
                // Style is left as it is.
                if (o.ReadLocalValue(s_OriginalStyleProperty) != DependencyProperty.UnsetValue)
                {
                    o.SetCurrentValue(FrameworkElement.StyleProperty, GetOriginalStyle(o));
                }
                // The saved style is cleared so that a later switch saves whatever style is
                // current at that time.
                o.ClearValue(s_OriginalStyleProperty);
            }
        }

        /// <summary>
        /// Called when <see cref="Styler.AlternativeStyle"/> has changed.
        /// </summary>
        /// <param name="o">
        /// The object on which the property has changed.
        /// </param>
        /// <param name="args">
        /// Additional information about the change.
        /// </param>
        private static void AlternativeStylePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is FrameworkElement fe)
            {
                Update(fe);
            }
        }

        /// <summary>
        /// Called when <see cref="Styler.UseAlternativeStyle"/> has changed.
        /// </summary>
        /// <param name="o">
        /// The object on which the property has changed.
        /// </param>
        /// <param name="args">
        /// Additional information about the change.
        /// </param>
        private static void UseAlternativeStylePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is FrameworkElement fe)
            {
                Update(fe);
            }
        }
    }
}
