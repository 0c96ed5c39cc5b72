/*
 * Attached properties that rebuild a TextBlock's inlines from its text split on a pattern. Each
 * occurrence of the pattern gets its own run in a chosen font weight. A change to any of the three
 * properties calls UpdateInlines, which reads all three back from the block and replaces its
 * inlines. The order in which the properties are set therefore does not matter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LorlaTo.Controls.Survey
{
    public static class TextStyler
    {
        #region Attached dependency properties

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached(
                "Text",
                typeof(string),
                typeof(TextStyler),
                new FrameworkPropertyMetadata(null, DependencyPropertyChanged));

        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        public static string GetText(DependencyObject o)
        {
            return (string)o.GetValue(TextProperty);
        }

        public static void SetText(DependencyObject o, string value)
        {
            o.SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty PatternProperty =
            DependencyProperty.RegisterAttached(
                "Pattern",
                typeof(string),
                typeof(TextStyler),
                new FrameworkPropertyMetadata(null, DependencyPropertyChanged));

        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        public static string GetPattern(DependencyObject obj)
        {
            return (string)obj.GetValue(PatternProperty);
        }
        
        public static void SetPattern(DependencyObject obj, string value)
        {
            obj.SetValue(PatternProperty, value);
        }

        /// <summary>
        /// This weight applies only to the pattern runs. The text between them keeps the block's
        /// inherited weight.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.RegisterAttached(
                "FontWeight",
                typeof(FontWeight),
                typeof(TextStyler),
                new FrameworkPropertyMetadata(FontWeights.Normal, DependencyPropertyChanged));

        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        public static FontWeight GetFontWeight(DependencyObject obj)
        {
            return (FontWeight)obj.GetValue(FontWeightProperty);
        }

        public static void SetFontWeight(DependencyObject obj, FontWeight value)
        {
            obj.SetValue(FontWeightProperty, value);
        }

        #endregion

        #region Main

        private static void UpdateInlines(TextBlock o)
        {
            // A target that is not a TextBlock reaches here as null from the as cast and is
            // ignored.
            if (o == null)
            {
                return;
            }

            string text = (string)o.GetValue(TextProperty);
            string pattern = (string)o.GetValue(PatternProperty);
            FontWeight fontWeight = (FontWeight)o.GetValue(FontWeightProperty);

            // Inlines are cleared before the null check, so a null text leaves the block empty and
            // no earlier runs remain.
            o.Inlines.Clear();

            if (text == null)
            {
                return;
            }

            // With no pattern, the whole text becomes a single plain run.
            if (string.IsNullOrEmpty(pattern))
            {
                o.Inlines.Add(new Run(text));
                return;
            }

            // StringSplitOptions.None keeps empty parts. For example, "a--b--" split on "--" gives
            // "a", "b" and "", so the trailing occurrence is still rebuilt.
            string[] parts = text.Split(new string[] { pattern }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                // A pattern run goes before every part except the first, which puts back each
                // occurrence that Split removed.
                if (i != 0)
                {
                    Run space = new Run(pattern)
                    {
                        FontWeight = fontWeight
                    };

                    o.Inlines.Add(space);
                }

                Run run = new Run(parts[i]);

                o.Inlines.Add(run);
            }
        }

        private static void DependencyPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            UpdateInlines(o as TextBlock);
        }

        #endregion
    }
}
