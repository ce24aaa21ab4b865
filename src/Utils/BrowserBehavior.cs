/*
 * Lets XAML bind an HTML string to a WebBrowser through the attached property "Html". The
 * property's change callback renders each new value. An empty value makes the browser show a blank
 * page.
 */
using System.Windows;
using WebBrowser = System.Windows.Controls.WebBrowser;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils
{
    public static class BrowserBehavior
    {
        /// <summary>
        /// No default value is given, so it is null. Because the callback fires only when the value
        /// changes, setting the same HTML twice does not render it again.
        /// </summary>
        public static readonly DependencyProperty HtmlProperty =
            DependencyProperty.RegisterAttached(
                "Html",
                typeof(string),
                typeof(BrowserBehavior),
                new FrameworkPropertyMetadata(OnHtmlChanged));

        /// <summary>
        /// Limits where designers offer the attached property to WebBrowser elements.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }

        public static void OnHtmlChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // The property can sit on any element; for anything that is not a WebBrowser, the
            // change is ignored.
            var webBrowserForFullHtml = dependencyObject as WebBrowser;
            if (webBrowserForFullHtml != null)
            {
                // NavigateToString renders the string directly instead of loading a URL; it takes
                // no empty text, so a null or empty value shows a blank page.
                var html = args.NewValue as string;
                if (string.IsNullOrEmpty(html)) webBrowserForFullHtml.Navigate("about:blank");
                else webBrowserForFullHtml.NavigateToString(html);
            }
        }
    }
}
