using System;
using System.Linq;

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
    }
}
