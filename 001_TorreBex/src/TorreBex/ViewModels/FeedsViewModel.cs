using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using TorreBex.Models;
using Xamarin.Forms;

namespace TorreBex.ViewModels
{
    /// <summary>
    /// The My Feeds tab: the saved searches as tabs, and the selected one's articles.
    /// </summary>
    public class FeedsViewModel : ArticlesViewModel, IMenuViewModel
    {
        Feed selectedFeed;
        bool isMenuOpen;

        public FeedsViewModel()
        {
            RefreshArticles = new Command(async () => await ShowAsync(SelectedFeed));
            UncoverNewArticles = new Command(UncoverArticles);
            SelectFeed = new Command<Feed>(async feed => await ShowAsync(feed));
            Edit = new Command(async () => await EditAsync());
            Delete = new Command(async () =>
            {
                App.Database.DeleteFeed(SelectedFeed);
                Feeds.Remove(SelectedFeed);
                await ShowAsync(Feeds.FirstOrDefault());
            });
        }

        public ObservableRangeCollection<Feed> Feeds { get; } = new ObservableRangeCollection<Feed>();

        /// <summary>
        /// The tabs above the articles: one for each saved feed.
        /// </summary>
        public ObservableRangeCollection<Feed> FeedTabs => Feeds;

        public Feed SelectedFeed
        {
            get => selectedFeed;
            set => SetProperty(ref selectedFeed, value);
        }

        public bool IsMenuOpen
        {
            get => isMenuOpen;
            set => SetProperty(ref isMenuOpen, value);
        }

        public ICommand RefreshArticles { get; }

        public ICommand UncoverNewArticles { get; }

        /// <summary>
        /// A tap on a feed's tab: shows that feed's articles.
        /// </summary>
        public ICommand SelectFeed { get; }

        public ICommand Edit { get; }

        public ICommand Delete { get; }

        /// <summary>
        /// Reads the saved feeds again: a feed selected before stays selected and is checked for new
        /// articles, else the first feed is shown.
        /// </summary>
        public async Task OnAppearingAsync()
        {
            Feeds.ReplaceRange(App.Database.GetFeeds());
            var selected = Feeds.FirstOrDefault(feed => feed.Id == SelectedFeed?.Id);
            if (selected == null)
            {
                await ShowAsync(Feeds.FirstOrDefault());
                return;
            }
            SelectedFeed = selected;
            await CheckNewArticlesAsync();
        }

        async Task ShowAsync(Feed feed)
        {
            SelectedFeed = feed;
            Articles.Clear();
            UnnoticedArticles.Clear();
            if (feed != null)
                await LoadAsync(feed.Keywords);
            IsRefreshing = false;
        }

        /// <summary>
        /// Asks for a new title; an empty answer or a cancel changes nothing.
        /// </summary>
        async Task EditAsync()
        {
            var feed = SelectedFeed;
            var title = await Application.Current.MainPage.DisplayPromptAsync("Edit feed", "New title", initialValue: feed.Title);
            if (string.IsNullOrWhiteSpace(title))
                return;
            feed.Title = title.Trim();
            App.Database.SaveFeed(feed);
        }
    }
}
