// Stand-in for Xamarin.Essentials' device calls on the headless phone: each prints on one line
// what it was asked, where a phone would open the browser, the mail app, the share sheet or speak.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("browser: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(string subject, string body, params string[] to)
        {
            Console.WriteLine("email: to=" + string.Join(",", to));
            return Task.CompletedTask;
        }
    }

    public static class Share
    {
        public static Task RequestAsync(string text)
        {
            Console.WriteLine("share: " + text);
            return Task.CompletedTask;
        }
    }

    public static class TextToSpeech
    {
        /// <summary>
        /// Speaks for about 50 ms a word; a cancel ends it at once.
        /// </summary>
        public static async Task SpeakAsync(string text, CancellationToken cancelToken = default)
        {
            var words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("speak: " + string.Join(" ", words, 0, Math.Min(8, words.Length)) + "…");
            try
            {
                await Task.Delay(50 * words.Length, cancelToken);
            }
            catch (TaskCanceledException)
            {
                Console.WriteLine("speak: stopped");
            }
        }
    }
}
