using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using HtmlAgilityPack;
using IXSALIA.Library.Utils.Common;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils
{
    /// <summary>
    ///   Allows to use formatted text with formatted tags in a text block. If i.g. &lt;b&gt;Foo&lt;/b&gt; is given. "Foo" will be bolded.
    /// </summary>
    public static class FormattedText
    {
        /// <summary>
        /// The property is registered under the name "Value", so a binding or style in XAML sets it;
        /// each change on a text block is rendered through SetValue. GetValue reads TextBlock.Text
        /// rather than this property, so round trips show plain text only.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof (string), typeof (FormattedText), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => { if (d is TextBlock textBlock) SetValue(textBlock, (string) e.NewValue); }));

        public static string GetValue(TextBlock textBlock)
        {
            return (string) textBlock.GetValue(TextBlock.TextProperty);
        }

        /// <summary>
        ///   The given <paramref name="formattedText" /> can contain &lt;b&gt; or &lt;sup&gt; tags for bold and superscript texts. They are properly converted into inlines so they will display
        ///   as expected in the text block.
        /// </summary>
        /// <param name="textBlock"> The text block to set the value in. The <paramref name="formattedText" /> is parsed as inline. </param>
        /// <param name="formattedText"> A string that contains html tags for &lt;b&gt;, &lt;sup&gt; (or plain text without tags). </param>
        public static void SetValue(TextBlock textBlock, string formattedText)
        {
            var htmlDocument = new HtmlDocument();
            // The text is parsed as an HTML fragment; plain text without tags becomes a single
            // #text node under #document.
            htmlDocument.LoadHtml(formattedText);

            // A missing or non-empty ParseErrors list rejects the text, so unclosed tags such as
            // "<b>x" throw instead of rendering partly.
            if (htmlDocument.ParseErrors == null || htmlDocument.ParseErrors.Any())
            {
                throw new ArgumentException("the formatted text \"" + formattedText + "\" contains invalid html");
            }

            var runs = GetRuns(htmlDocument.DocumentNode);
            // The old inlines are cleared only after parsing succeeds, so bad input leaves the
            // earlier content in place.
            textBlock.Inlines.Clear();
            textBlock.Inlines.AddRange(runs);
        }

        private static IEnumerable<Run> GetRuns(HtmlNode htmlNode)
        {
            return GetRuns(htmlNode, new List<string>());
        }

        /// <summary>
        /// The text is walked depth first. previousTags holds the names of all enclosing elements,
        /// so each text run is styled by every tag above it. For example,
        /// "&lt;b&gt;a&lt;sup&gt;2&lt;/sup&gt;&lt;/b&gt;" gives a bold "a" and a bold superscript
        /// "2".
        /// </summary>
        private static IEnumerable<Run> GetRuns(HtmlNode htmlNode, IEnumerable<string> previousTags)
        {
            CheckUtils.EnsureNotNull(htmlNode);
            CheckUtils.EnsureNotNull(previousTags);

            string name = htmlNode.Name.ToLowerInvariant();

            if (name == textTag)
            {
                var run = new Run(htmlNode.InnerText);
                foreach (string previousTag in previousTags)
                {
                    StyleRunFromTag(run, previousTag);
                }

                return run.ToEnumerable();
            }

            // Concat builds a new sequence, so sibling branches do not see each other's tags.
            previousTags = previousTags.Concat(name.ToEnumerable());

            IList<Run> runs = new List<Run>();
            foreach (HtmlNode childNode in htmlNode.ChildNodes)
            {
                runs.AddRange(GetRuns(childNode, previousTags));
            }
            return runs;
        }

        private static void StyleRunFromTag(Run run, string tag)
        {
            CheckUtils.EnsureNotNull(run);
            CheckUtils.EnsureNotNull(tag);

            // Tag names arrive lowercased, so "<B>" is handled as "b".
            switch (tag)
            {
                case "b":
                    run.FontWeight = FontWeights.Bold;
                    break;
                case "sup":
                    run.BaselineAlignment = BaselineAlignment.Superscript;
                    break;
                // The document root and text nodes appear in tag chains and must not be styled.
                case textTag:
                case "#document":
                    break;
                default:
                    // Any other element, for example "<i>", throws, and it only does so when it
                    // encloses text.
                    throw new ArgumentException("unknown html tag \"" + tag + "\"");
            }
        }

        private const string textTag = "#text";
    }
}
