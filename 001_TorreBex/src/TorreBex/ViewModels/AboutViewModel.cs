using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TorreBex.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            ViewGithub = new Command(async () => await Browser.OpenAsync("https://github.com/example_app/TorreBex"));
            ViewTwitter = new Command<string>(async handle => await Browser.OpenAsync("https://twitter.com/" + handle));
            MailTo = new Command<string>(async address => await Email.ComposeAsync("", "", address));
        }

        public ICommand ViewGithub { get; }

        /// <summary>
        /// Opens the Twitter page of the handle the element passes.
        /// </summary>
        public ICommand ViewTwitter { get; }

        /// <summary>
        /// Composes a mail to the address the button passes.
        /// </summary>
        public ICommand MailTo { get; }
    }
}
