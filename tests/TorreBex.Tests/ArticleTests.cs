using TorreBex.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace TorreBex.Tests
{
    public class ArticleTests
    {
        /// <summary>
        /// This title heads the News list, which is sorted newest first, and most tests open its
        /// detail page.
        /// </summary>
        const string Newest = "Space sim adds new ships";

        [Fact]
        public void AnArticleShowsItsDetailsWithoutTabsAndBackKeepsTheList()
        {
            using var session = new Session();
            // With the list scrolled to item 1, this article is drawn first, and after back it
            // must still be first, which shows the list kept its scroll position.
            session.Run("scroll 1");
            var screen = session.Tap("Speedrun marathon raises funds");
            Assert.DoesNotContain("Tabs:", screen);
            // Tap numbers count tappable elements in tree order, so the header's menu button is
            // [1] and Read more is the fifth.
            Assert.Contains("Label: Indie Insider\n[1] Button: \\uF141\nLabel: Speedrun marathon raises funds\n"
                + "Label: Published 07/12/2026\nLabel: at 18:00\nLabel: by Tom Becker\n", screen);
            Assert.Contains("Label: The charity speedrun marathon raised a record sum for research.\n[5] Button: Read more", screen);
            session.AssertGradientsInOrder();
            session.Run("back");
            Assert.Equal("Speedrun marathon raises funds", session.Titles()[0]);
            Assert.DoesNotContain("Label: by", session.Tap("Mobile RPG tops revenue chart"));
        }

        [Fact]
        public void TheBookmarkIsStoredAndMarksTheCellAfterARestart()
        {
            using var session = new Session();
            session.Tap(Newest);
            Assert.Contains("BookmarkButton\nLabel: \\uF02E", session.Tap("BookmarkButton"));
            // The cell's bookmark glyph follows the article page's and must survive a restart;
            // tapping the button a second time brings back the unmarked glyph, again after a
            // restart.
            Assert.Contains("Label: 08/12/2026\nLabel: \\uF02E", session.Run("back"));
            Assert.Contains("Label: 08/12/2026\nLabel: \\uF02E", session.Restart());
            session.Tap(Newest);
            session.Tap("BookmarkButton");
            session.Run("back");
            Assert.Contains("Label: 08/12/2026\nLabel: \\uF097", session.Restart());
        }

        [Fact]
        public void TheShareButtonAndTheMenuShareTheLink()
        {
            using var session = new Session();
            session.Tap(Newest);
            session.Tap("Button: \\uF1E0");
            session.Tap("Button: \\uF141");
            session.Tap("Label: Share");
            // The share button and the menu's Share each print one share line with the same link,
            // so exactly two lines appear.
            Assert.Equal("share: https://news.example/a24\nshare: https://news.example/a24\n", session.Printed);
        }

        [Fact]
        public void ReadMoreAndTheMenuOpenTheArticle()
        {
            using var session = new Session();
            session.Tap(Newest);
            session.Tap("Button: Read more");
            session.Tap("Button: \\uF141");
            session.Tap("Label: Open full article");
            Assert.Equal("browser: https://news.example/a24\nbrowser: https://news.example/a24\n", session.Printed);
        }

        [Fact]
        public void TheSpeakerReadsTheTextUntilTappedAgainOrLeft()
        {
            using var session = new Session();
            session.Tap(Newest);
            Assert.Contains("Label: \\uF04D", session.Tap("Label: \\uF028"));
            Assert.Equal(Application.Current.Resources["PrimaryAccent"], session.ViewModel<ArticleViewModel>().TtsColour);
            // The speech stub prints at most the first eight words and then an ellipsis, here from
            // The through and.
            Assert.Contains("speak: The space sim adds five new ships and…\n", session.Printed);
            Assert.Contains("Label: \\uF028", session.Tap("Label: \\uF04D"));
            session.Tap("Label: \\uF028");
            session.Run("back");
            Assert.EndsWith("speak: stopped\n", session.Printed);
            // One stop comes from the second tap on the speaker and the other from leaving the
            // page while it speaks, so the output holds two and ends with one.
            Assert.Equal(2, session.Printed.Split("speak: stopped").Length - 1);
        }

        [Fact]
        public void TheMenuClosesOnItsButtonOutsideAndOnASwipe()
        {
            using var session = new Session();
            session.Tap(Newest);
            Assert.Contains("Label: Open full article", session.Tap("Button: \\uF141"));
            Assert.DoesNotContain("Open full article", session.Tap("Button: \\uF141"));
            session.Tap("Button: \\uF141");
            Assert.DoesNotContain("Open full article", session.Tap("BoxView"));
            session.Tap("Button: \\uF141");
            Assert.DoesNotContain("Open full article", session.Run("swipe up"));
        }
    }
}
