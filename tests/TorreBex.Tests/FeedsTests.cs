/*
 * Saves searches as feeds from the News tab, then checks how the My Feeds tab shows, renames and
 * deletes them, using the same Session of text screens as the other tests.
 */
using Xunit;

namespace TorreBex.Tests
{
    public class FeedsTests
    {
        /// <summary>
        /// Opens the search and types and stars each keyword in turn so that each becomes a feed,
        /// then ends on the My Feeds tab.
        /// </summary>
        static Session WithFeeds(params string[] keywords)
        {
            var session = new Session();
            session.Tap("Button: \\uF002");
            foreach (var search in keywords)
            {
                session.Run("type " + search);
                session.Tap("Button: \\uF005");
            }
            session.Run("tab My Feeds");
            return session;
        }

        [Fact]
        public void MyFeedsShowsTheSavedSearchesAsTabsWithTheirArticles()
        {
            using (var empty = new Session())
            {
                var screen = empty.Run("tab My Feeds");
                Assert.Contains("No feeds saved", screen);
                Assert.DoesNotContain("\\uF044", screen);
            }
            using var session = WithFeeds("space", "zzzz");
            Assert.Contains("Button: space\n[6] Button: zzzz", session.Screen);
            Assert.Equal("Space sim adds new ships", session.Titles()[0]);
            // No article holds zzzz, so its feed shows the Ooopsi text instead of a list.
            Assert.Contains("Ooopsi", session.Tap("Button: zzzz"));
            session.Tap("Button: space");
            session.Publish("n1", "Space news", "2026-12-13T10:00:00Z");
            session.Run("pull");
            Assert.Equal(new[] { "Space news", "Space sim adds new ships" }, session.Titles()[..2]);
        }

        [Fact]
        public void AFeedsNewArticlesWaitBehindItsButton()
        {
            using var session = WithFeeds("the");
            session.Run("scroll 5");
            session.Publish("n1", "The latest news", "2026-12-13T10:00:00Z");
            // Switching tabs away and back makes the feed look for new articles; because it is
            // scrolled to item 5, it keeps them behind the button.
            session.Run("tab News", "tab My Feeds");
            session.Tap("Button: 1 new articles");
            Assert.Equal("The latest news", session.Titles()[0]);
        }

        [Fact]
        public void EditRenamesTheFeedAndDeleteRemovesIt()
        {
            using var session = WithFeeds("space", "zzzz");
            session.Tap("Button: \\uF044");
            session.Tap("Label: Edit space");
            Assert.Contains("prompt: Edit feed: New title [space]", session.Printed);
            Assert.Contains("Button: Space adventures", session.Run("Space adventures"));
            session.Tap("Button: \\uF044");
            session.Tap("Label: Edit Space ad");
            // An empty answer cancels the prompt, so the title stays Space adventures.
            Assert.Contains("Button: Space adventures", session.Run(""));
            session.Tap("Button: \\uF044");
            session.Tap("Label: Delete Space ad");
            Assert.DoesNotContain("Space adventures", session.Screen);
            Assert.Contains("Ooopsi", session.Screen);
            // After a restart the deleted feed must stay gone.
            session.Restart();
            Assert.DoesNotContain("Space adventures", session.Run("tab My Feeds"));
        }
    }
}
