/*
 * Drives the app end to end through a Session: one test switches between the three tabs, checking
 * the tab bar and the gradients on each page, and the other taps the About page's links and
 * buttons and checks what the phone printed.
 */
using Xunit;

namespace TorreBex.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheAppOpensOnNewsAndSwitchesBetweenItsThreeTabs()
        {
            using var session = new Session();
            Assert.Contains("Tabs: [News] | My Feeds | About", session.Screen);
            session.AssertGradientsInOrder();
            Assert.Contains("Tabs: News | [My Feeds] | About", session.Run("tab My Feeds"));
            session.AssertGradientsInOrder();
            Assert.Contains("Tabs: News | My Feeds | [About]", session.Run("tab About"));
            session.AssertGradientsInOrder();
            Assert.Contains("Tabs: [News] | My Feeds | About", session.Run("tab News"));
        }

        [Fact]
        public void AboutOpensTheProjectsPagesAndComposesMails()
        {
            using var session = new Session();
            session.Run("tab About");
            // Each tap is expected to print one line, in tap order; the pattern below is anchored
            // at both ends, so an extra print or a reordered tap fails it.
            foreach (var text in new[] { "View on Github", "Follow on Twitter", "@ExampleFounder", "Button: Support", "Button: Business" })
                session.Tap(text);
            Assert.Matches(@"^browser: https://github\.com/\S+\nbrowser: https://twitter\.com/example_app\n"
                + @"browser: https://twitter\.com/example_founder\nemail: to=support@\S+\nemail: to=contact@\S+\n$", session.Printed);
        }
    }
}
