using System.Threading.Tasks;
using System.Windows.Input;
using TorreBex.Models;
using Xamarin.Forms;

namespace TorreBex.ViewModels
{
    /// <summary>
    /// The News tab: the latest articles, or a search's results while searching.
    /// </summary>
    public class NewsViewModel : ArticlesViewModel
    {
        bool isSearching;
        bool isCurrentSearchSaved;
        string searchText;
        string search;

        public NewsViewModel()
        {
            RefreshFeed = new Command<bool>(async latest => await LoadAsync(latest ? null : search));
            RefreshBottomCommand = new Command(async () => await LoadOlderAsync());
            UncoverNewArticlesCommand = new Command(UncoverArticles);
            OpenSearch = new Command(() => IsSearching = true);
            LoadSearch = new Command(async () => await LoadSearchAsync());
            CloseSearch = new Command(async () =>
            {
                IsSearching = false;
                SearchText = search = null;
                await LoadAsync(null);
            });
            SaveSearch = new Command(ToggleSavedSearch);
        }

        /// <summary>
        /// Its parameter is true when not searching: the latest news, else the search's results.
        /// </summary>
        public ICommand RefreshFeed { get; }

        public ICommand RefreshBottomCommand { get; }

        public ICommand UncoverNewArticlesCommand { get; }

        public ICommand OpenSearch { get; }

        public ICommand LoadSearch { get; }

        public ICommand CloseSearch { get; }

        /// <summary>
        /// Saves the search shown as a feed, or removes that feed when it is saved.
        /// </summary>
        public ICommand SaveSearch { get; }

        public bool IsSearching
        {
            get => isSearching;
            set => SetProperty(ref isSearching, value);
        }

        public string SearchText
        {
            get => searchText;
            set => SetProperty(ref searchText, value);
        }

        public bool IsCurrentSearchSaved
        {
            get => isCurrentSearchSaved;
            set => SetProperty(ref isCurrentSearchSaved, value);
        }

        /// <summary>
        /// The first appearance loads the latest news; later ones look for new articles.
        /// </summary>
        public Task OnAppearingAsync() => Articles.Count == 0 ? LoadAsync(search) : CheckNewArticlesAsync();

        async Task LoadSearchAsync()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
                return;
            search = SearchText.Trim();
            IsCurrentSearchSaved = App.Database.FindFeed(search) != null;
            await LoadAsync(search);
        }

        void ToggleSavedSearch()
        {
            if (search == null)
                return;
            var feed = App.Database.FindFeed(search);
            if (feed == null)
                App.Database.SaveFeed(new Feed { Title = search, Keywords = search });
            else
                App.Database.DeleteFeed(feed);
            IsCurrentSearchSaved = feed == null;
        }
    }
}
