/*
 * Checks the News tab through Session: paging, reloading, new articles arriving while the list is
 * scrolled, searching, and starring a search to save it as a feed.
 */
using System.Linq;
using TorreBex.ViewModels;
using Xunit;

namespace TorreBex.Tests
{
    public class NewsTests
    {
        static readonly string[] SpaceTitles = { "Space sim adds new ships", "Game awards nominees revealed", "Starfall Odyssey gets a release date" };

        [Fact]
        public void NewsListsTheNewestArticlesAddsOlderPagesAndReloads()
        {
            using var session = new Session();
            Assert.Contains("Label: Space sim adds new ships\nLabel: Frame Rate Daily\nLabel: 08/12/2026\nLabel: \\uF097", session.Screen);
            var news = session.ViewModel<NewsViewModel>();
            // The first page holds 20 articles; more scrolls to the end and asks for older ones,
            // and 24 distinct ids show that the pages did not overlap.
            Assert.Equal(20, news.Articles.Count);
            session.Run("more");
            Assert.Equal(24, news.Articles.Select(article => article.Id).Distinct().Count());
            Assert.Equal(news.Articles.OrderByDescending(article => article.PublishedAt), news.Articles);
            session.Run("pull");
            // A pull reloads only the first page, so the count falls back to 20.
            Assert.Equal(20, news.Articles.Count);
        }

        [Fact]
        public void NewArticlesWaitWhileScrolledDownAndGoStraightInAtTheTop()
        {
            using var session = new Session();
            // Scrolled down to item 5, a newly published article must wait behind the new articles
            // button.
            session.Run("scroll 5");
            session.Publish("n1", "Breaking one", "2026-12-13T10:00:00Z");
            session.Run("tab About", "tab News");
            Assert.DoesNotContain("Breaking one", session.Screen);
            session.Tap("Button: 1 new articles");
            Assert.Equal("Breaking one", session.Titles()[0]);
            // After the button the list is at the top, so the next article goes straight in and no
            // button shows.
            session.Publish("n2", "Breaking two", "2026-12-13T11:00:00Z");
            session.Run("tab About", "tab News");
            Assert.Equal(new[] { "Breaking two", "Breaking one" }, session.Titles().Take(2));
            Assert.DoesNotContain("new articles", session.Screen);
        }

        [Fact]
        public void SearchListsTheMatchesAndTheirPagesUntilItCloses()
        {
            using var session = new Session();
            Assert.Contains("Entry: ", session.Tap("Button: \\uF002"));
            session.Run("type space");
            Assert.Equal(SpaceTitles, session.Titles());
            // An empty search keeps the last results.
            session.Run("type");
            Assert.Equal(SpaceTitles, session.Titles());
            session.Run("type the", "more");
            var news = session.ViewModel<NewsViewModel>();
            Assert.Equal(22, news.Articles.Count);
            // The server matches words in the title or content without regard to case, hence the
            // lower-case check.
            Assert.All(news.Articles, article => Assert.Contains("the", (article.Title + article.Content).ToLower()));
            // Closing the search brings back the first page of the plain list.
            Assert.DoesNotContain("Entry:", session.Tap("Button: \\uF057"));
            Assert.Equal("Space sim adds new ships", news.Articles[0].Title);
            Assert.Equal(20, news.Articles.Count);
        }

        [Fact]
        public void TheStarSavesTheSearchAsAFeedAndRemovesIt()
        {
            using var session = new Session();
            var news = session.ViewModel<NewsViewModel>();
            session.Tap("Button: \\uF002");
            session.Run("type space");
            session.Tap("Button: \\uF005");
            Assert.True(news.IsCurrentSearchSaved);
            session.Run("type game");
            Assert.False(news.IsCurrentSearchSaved);
            session.Run("type space");
            // The saved flag follows the typed text, so typing space again finds the saved feed.
            Assert.True(news.IsCurrentSearchSaved);
            Assert.Contains("Button: space", session.Run("tab My Feeds"));
            session.Run("tab News");
            session.Tap("Button: \\uF005");
            Assert.False(news.IsCurrentSearchSaved);
            Assert.Contains("No feeds saved", session.Run("tab My Feeds"));
        }
    }
}
