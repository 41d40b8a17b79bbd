using TorreBex.ViewModels;
using TorreBex.Views;
using Xamarin.Forms;

namespace TorreBex
{
    /// <summary>
    /// The tab bar: News, My Feeds and About, each page with its view model.
    /// </summary>
    public class AppShell : Shell
    {
        public AppShell()
        {
            Items.Add(new TabBar
            {
                Items =
                {
                    Tab("News", new NewsPage { BindingContext = new NewsViewModel() }),
                    Tab("My Feeds", new FeedsPage { BindingContext = new FeedsViewModel() }),
                    Tab("About", new AboutPage { BindingContext = new AboutViewModel() })
                }
            });
        }

        static ShellSection Tab(string title, Page page) => new ShellContent { Title = title, Content = page };
    }
}
