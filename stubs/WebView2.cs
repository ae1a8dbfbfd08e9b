// Stand-in for the WebView2 browser control and WebView2.DevTools.Dom, which need the Windows-only
// Edge WebView2 runtime. AngleSharp loads and parses the pages over HTTP; no script runs and nothing is
// drawn. A request matching a filter is refused, leaving the page empty. With WEBVIEW2_ORIGIN set, each
// request goes to that origin instead of the site's, while the page keeps the site's address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2WebResourceContext { All, Document, Image }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess { get; }

        public CoreWebView2NavigationCompletedEventArgs(bool isSuccess) { IsSuccess = isSuccess; }
    }

    public class CoreWebView2
    {
        private readonly List<KeyValuePair<Regex, CoreWebView2WebResourceContext>> Filters = new List<KeyValuePair<Regex, CoreWebView2WebResourceContext>>();

        internal IDocument Document;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext)
        {
            var Pattern = new Regex("^" + Regex.Escape(uri).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
            Filters.Add(new KeyValuePair<Regex, CoreWebView2WebResourceContext>(Pattern, resourceContext));
        }

        public void Navigate(string uri) => _ = NavigateAsync(uri);

        internal async Task NavigateAsync(string uri)
        {
            // Here a matching filter refuses the page itself. In WebView2 a filter only raises
            // WebResourceRequested, and any blocking is up to that event's handler.
            bool IsSuccess = !Filters.Any(f => f.Value != CoreWebView2WebResourceContext.Image && f.Key.IsMatch(uri));
            string Html = "";
            string Origin = Environment.GetEnvironmentVariable("WEBVIEW2_ORIGIN");
            if (IsSuccess)
            {
                try
                {
                    using (var Client = new WebClient { Encoding = Encoding.UTF8 })
                        Html = await Client.DownloadStringTaskAsync(string.IsNullOrEmpty(Origin) ? uri : Origin.TrimEnd('/') + new Uri(uri).PathAndQuery);
                }
                catch (WebException) { IsSuccess = false; }
            }
            Document = await BrowsingContext.New().OpenAsync(response => response.Content(Html).Address(uri));
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(IsSuccess));
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public CoreWebView2 CoreWebView2 { get; private set; }

        public Task EnsureCoreWebView2Async()
        {
            if (CoreWebView2 == null) CoreWebView2 = new CoreWebView2();
            return Task.CompletedTask;
        }
    }
}

namespace WebView2.DevTools.Dom
{
    public static class CoreWebView2Extensions
    {
        public static Task<WebView2DevToolsContext> CreateDevToolsContextAsync(this CoreWebView2 coreWebView2) => Task.FromResult(new WebView2DevToolsContext(coreWebView2));
    }

    /// <summary>Queries the page that the browser shows now.</summary>
    public class WebView2DevToolsContext
    {
        private readonly CoreWebView2 Core;

        internal WebView2DevToolsContext(CoreWebView2 core) { Core = core; }

        private HtmlElement Root => new HtmlElement(Core, Core.Document.DocumentElement);

        /// <summary>No script runs here: the expression changes nothing.</summary>
        public Task EvaluateExpressionAsync(string script) => Task.CompletedTask;

        public Task<T> QuerySelectorAsync<T>(string selector) where T : HtmlElement => Root.QuerySelectorAsync<T>(selector);

        public Task<T[]> QuerySelectorAllAsync<T>(string selector) where T : HtmlElement => Root.QuerySelectorAllAsync<T>(selector);

        /// <summary>
        /// Does nothing here; the real context releases its DevTools connection.
        /// </summary>
        public Task DisposeAsync() => Task.CompletedTask;
    }

    public class HtmlElement
    {
        private readonly CoreWebView2 Core;
        private readonly IElement Element;

        internal HtmlElement(CoreWebView2 core, IElement element) { Core = core; Element = element; }

        public Task<T> QuerySelectorAsync<T>(string selector) where T : HtmlElement
        {
            var Found = Element.QuerySelector(selector);
            return Task.FromResult(Found == null ? null : (T)new HtmlElement(Core, Found));
        }

        public Task<T[]> QuerySelectorAllAsync<T>(string selector) where T : HtmlElement =>
            Task.FromResult(Element.QuerySelectorAll(selector).Select(e => (T)new HtmlElement(Core, e)).ToArray());

        public Task<string> GetTextContentAsync() => Task.FromResult(Element.TextContent);

        public Task<string> GetAttributeAsync(string attributeName) => Task.FromResult(Element.GetAttribute(attributeName));

        /// <summary>What a browser without scripts does: a button submits its form, a link is followed.</summary>
        public Task ClickAsync()
        {
            if (Element is IHtmlButtonElement Button && Button.Form != null)
                return Core.NavigateAsync(Button.Form.GetSubmission(Button).Target.Href);
            if (Element is IHtmlAnchorElement Link)
                return Core.NavigateAsync(Link.Href);
            return Task.CompletedTask;
        }
    }
}
