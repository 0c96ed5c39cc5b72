using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BaseFramework.Controls
{
    /// <summary>
    /// Marks links in plain texts as &lt;a href="target"&gt;text&lt;/a&gt;, and carries the event by which
    /// a link shown from such a text asks the application to open its target.
    /// </summary>
    public static class HyperlinksFinder
    {
        public static event UriEventHandler UriRequested;

        /// <summary>
        /// A marked text shown by a TextBlock: its links become hyperlinks that raise UriRequested.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(String), typeof(HyperlinksFinder), new PropertyMetadata(null, TextPropertyChanged));
        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        public static String GetText(DependencyObject o) => (String)o.GetValue(TextProperty);
        public static void SetText(DependencyObject o, String value) => o.SetValue(TextProperty, value);

        private static readonly Regex Link = new Regex("<a href=\"(?<target>[^\"]*)\">(?<text>.*?)</a>");

        /// <summary>
        /// One link that shows text and leads to target.
        /// </summary>
        public static string Encode(string target, string text)
        {
            return $"<a href=\"{target}\">{text}</a>";
        }

        /// <summary>
        /// The format with its {0}, {1}, ... filled by the links, in the order given.
        /// </summary>
        public static string Encode(string format, params (string target, string text)[] links)
        {
            return String.Format(format, links.Select(o => (object)Encode(o.target, o.text)).ToArray());
        }

        private static void TextPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is TextBlock block)
            {
                String text = (String)args.NewValue ?? String.Empty;
                Int32 start = 0;
                block.Inlines.Clear();
                foreach (Match match in Link.Matches(text))
                {
                    block.Inlines.Add(new Run(text.Substring(start, match.Index - start)));
                    Hyperlink hyperlink = new Hyperlink(new Run(match.Groups["text"].Value));
                    String target = match.Groups["target"].Value;
                    hyperlink.Click += (sender, e) => UriRequested?.Invoke(block, new UriEventArgs(new Uri(target)));
                    block.Inlines.Add(hyperlink);
                    start = match.Index + match.Length;
                }
                block.Inlines.Add(new Run(text.Substring(start)));
            }
        }
    }
}
