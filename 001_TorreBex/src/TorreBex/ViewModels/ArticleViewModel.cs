/*
 * Backs the article page for one Article. Its commands bookmark the article in the database, share
 * or open its Url, and read its Content aloud. The bookmark toggle writes to the database first,
 * then flips the Article's IsSaved, which lists bound to the same object pick up. Text-to-speech
 * is a toggle tracked by the speech token source: a tap starts speaking and switches the icon and
 * colour, and a second tap cancels. The call that started speaking restores the icon and colour
 * once its await completes. StopSpeaking lets the page cancel speech from outside.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using MvvmHelpers;
using TorreBex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TorreBex.ViewModels
{
    /// <summary>
    /// One article: bookmark, share, open in the browser, read aloud.
    /// </summary>
    public class ArticleViewModel : BaseViewModel, IMenuViewModel
    {
        const string SpeakIcon = "\uF028";
        const string StopIcon = "\uF04D";

        CancellationTokenSource speech;
        string ttsIcon = SpeakIcon;
        /// <summary>
        /// Starts from the LightDark resource, so the view model must be made after App has added
        /// its resources.
        /// </summary>
        Color ttsColour = (Color)Application.Current.Resources["LightDark"];
        bool isMenuOpen;

        public ArticleViewModel(Article article)
        {
            SelectedArticle = article;
            AddBookmark = new Command(ToggleBookmark);
            ShareArticle = new Command(async () => await Share.RequestAsync(SelectedArticle.Url));
            Browse = new Command(async () => await Browser.OpenAsync(SelectedArticle.Url));
            PlayTextToSpeech = new Command(async () => await ToggleSpeechAsync());
        }

        public Article SelectedArticle { get; }

        /// <summary>
        /// Toggles the article's saved state: stores it in, or removes it from, the database.
        /// </summary>
        public ICommand AddBookmark { get; }

        /// <summary>
        /// Shares the article's link, whatever parameter comes.
        /// </summary>
        public ICommand ShareArticle { get; }

        public ICommand Browse { get; }

        /// <summary>
        /// Reads the article's text aloud; a second tap stops it.
        /// </summary>
        public ICommand PlayTextToSpeech { get; }

        public string TtsIcon
        {
            get => ttsIcon;
            set => SetProperty(ref ttsIcon, value);
        }

        public Color TtsColour
        {
            get => ttsColour;
            set => SetProperty(ref ttsColour, value);
        }

        public bool IsMenuOpen
        {
            get => isMenuOpen;
            set => SetProperty(ref isMenuOpen, value);
        }

        public void StopSpeaking() => speech?.Cancel();

        void ToggleBookmark()
        {
            // Which database call runs depends on IsSaved before the flip, so the flip must come
            // after it.
            if (SelectedArticle.IsSaved)
                App.Database.RemoveBookmark(SelectedArticle);
            else
                App.Database.AddBookmark(SelectedArticle);
            SelectedArticle.IsSaved = !SelectedArticle.IsSaved;
        }

        async Task ToggleSpeechAsync()
        {
            // speech is non-null only while a reading is in progress; a second tap lands here and
            // cancels that reading instead of starting another.
            if (speech != null)
            {
                StopSpeaking();
                return;
            }
            // Keeps the current colour so it can be restored after speaking.
            var idleColour = TtsColour;
            speech = new CancellationTokenSource();
            TtsIcon = StopIcon;
            TtsColour = (Color)Application.Current.Resources["PrimaryAccent"];
            // Replaces each HTML tag with a space and then decodes entities, e.g. "<p>A&amp;B</p>"
            // becomes " A&B "; a null Content reads as empty.
            var text = HttpUtility.HtmlDecode(Regex.Replace(SelectedArticle.Content ?? "", "<[^>]+>", " "));
            await TextToSpeech.SpeakAsync(text, speech.Token);
            // The reset runs once the await above completes, and clears speech so the next tap
            // starts a new reading.
            speech = null;
            TtsIcon = SpeakIcon;
            TtsColour = idleColour;
        }
    }
}
