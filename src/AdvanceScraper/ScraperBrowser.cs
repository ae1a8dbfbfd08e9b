using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;

namespace Obsalin.AdvanceScraper
{
    /// <summary>
    /// The tools' browser: refuses the requests that match the given filters and opens the pages
    /// that the scraper reads.
    /// </summary>
    public class ScraperBrowser : Microsoft.Web.WebView2.WinForms.WebView2
    {
        public void InitFilterUrl(string[] Filters, CoreWebView2WebResourceContext Context)
        {
            foreach (string Filter in Filters)
                CoreWebView2.AddWebResourceRequestedFilter(Filter, Context);
        }

        /// <summary>Opens the page and completes once it has loaded.</summary>
        public async Task OpenUrl(string Url)
        {
            var Loaded = new TaskCompletionSource<bool>();
            void Completed(object sender, CoreWebView2NavigationCompletedEventArgs e) => Loaded.TrySetResult(e.IsSuccess);
            CoreWebView2.NavigationCompleted += Completed;
            CoreWebView2.Navigate(Url);
            await Loaded.Task;
            CoreWebView2.NavigationCompleted -= Completed;
        }

        public void DisposeBrowser()
        {
            Dispose();
        }
    }
}
