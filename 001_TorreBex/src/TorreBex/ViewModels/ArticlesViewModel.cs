using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using TorreBex.Models;
using TorreBex.Services;

namespace TorreBex.ViewModels
{
    /// <summary>
    /// A list of articles from the news server: a search's results, or the latest news when there are no keywords.
    /// </summary>
    public abstract class ArticlesViewModel : BaseViewModel
    {
        readonly NewsService news = new NewsService();
        bool isRefreshing;
        string keywords;

        public ObservableRangeCollection<Article> Articles { get; } = new ObservableRangeCollection<Article>();

        /// <summary>
        /// Articles published since the newest one shown, waiting while the list is scrolled down.
        /// </summary>
        public ObservableRangeCollection<Article> UnnoticedArticles { get; } = new ObservableRangeCollection<Article>();

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        /// <summary>
        /// Whether the list shows its top; the page tells on each scroll.
        /// </summary>
        public bool IsAtTop { get; set; } = true;

        /// <summary>
        /// Shows the newest articles that match the keywords.
        /// </summary>
        protected async Task LoadAsync(string keywords)
        {
            IsBusy = true;
            try
            {
                var articles = await news.GetArticlesAsync(keywords);
                this.keywords = keywords;
                UnnoticedArticles.Clear();
                Articles.ReplaceRange(articles);
            }
            finally
            {
                IsBusy = false;
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Adds the next page: the articles older than the last one shown.
        /// </summary>
        protected async Task LoadOlderAsync()
        {
            if (IsBusy || Articles.Count == 0)
                return;
            IsBusy = true;
            try
            {
                Articles.AddRange(await news.GetArticlesAsync(keywords, before: Articles[Articles.Count - 1].PublishedAt));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the articles published since the newest one shown: at the top of the list they go
        /// straight in, scrolled down they wait in UnnoticedArticles.
        /// </summary>
        public async Task CheckNewArticlesAsync()
        {
            var newest = UnnoticedArticles.Concat(Articles).FirstOrDefault();
            if (IsBusy || newest == null)
                return;
            IsBusy = true;
            try
            {
                var articles = await news.GetArticlesAsync(keywords, after: newest.PublishedAt);
                InsertOnTop(UnnoticedArticles, articles);
                if (IsAtTop)
                    UncoverArticles();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Puts the waiting articles on top of the list.
        /// </summary>
        protected void UncoverArticles()
        {
            InsertOnTop(Articles, UnnoticedArticles);
            UnnoticedArticles.Clear();
        }

        static void InsertOnTop(IList<Article> list, IEnumerable<Article> articles)
        {
            foreach (var article in articles.Reverse())
                list.Insert(0, article);
        }
    }
}
