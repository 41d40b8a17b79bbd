/*
 * Builds the card for one Article: a cached picture, title, source name, publish date and bookmark
 * glyph, each bound to a property of the Article in the cell's BindingContext. Its colours come
 * from the application resources that App adds, so the cell must be created after they exist. A
 * tap pushes an ArticlePage whose ArticleViewModel wraps that same Article. Bookmark changes made
 * there therefore show here too, through the Article's IsSaved change notifications.
 */
using FFImageLoading.Forms;
using TorreBex.Helpers;
using TorreBex.Models;
using TorreBex.ViewModels;
using TorreBex.Views;
using Xamarin.Forms;

namespace TorreBex.Common
{
    /// <summary>
    /// An article in the News and My Feeds lists: picture, title, source, date and bookmark mark;
    /// a tap opens it.
    /// </summary>
    public class ArticleCell : ContentView
    {
        public ArticleCell()
        {
            // These casts need the keys to exist and to hold Color values, as App adds them.
            var fontColor = (Color)Application.Current.Resources["FontColor"];
            var primary = (Color)Application.Current.Resources["Primary"];

            var image = new CachedImage { HeightRequest = 180, Aspect = Aspect.AspectFill };
            image.SetBinding(Image.SourceProperty, "Image");
            var title = new Label { FontFamily = "P-Bold", FontSize = 17, TextColor = fontColor, Margin = new Thickness(10, 5) };
            title.SetBinding(Label.TextProperty, "Title");
            var source = new Label { FontFamily = "P-SemiBold", FontSize = 13, TextColor = primary };
            // A path binding through Source; the label stays empty while Source is null.
            source.SetBinding(Label.TextProperty, "Source.Name");
            var date = new Label { FontFamily = "P-Regular", FontSize = 13, TextColor = fontColor };
            date.SetBinding(Label.TextProperty, "PublishDate");
            var mark = new Label { FontFamily = "FaSolid", FontSize = 18, TextColor = primary, HorizontalOptions = LayoutOptions.EndAndExpand };
            // Binds IsSaved with no explicit source, so it follows the Article itself, unlike the
            // template in App, which binds to its templated parent.
            mark.SetBinding(Label.TextProperty, new Binding("IsSaved", converter: new BoolToBookmarkConverter()));

            var details = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 10, 10),
                Children = { source, date, mark }
            };
            Content = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 12,
                HasShadow = false,
                BackgroundColor = (Color)Application.Current.Resources["LightDark"],
                Content = new StackLayout { Spacing = 0, Children = { image, title, details } }
            };
            // BindingContext is cast to Article only at tap time, so the cell must be bound to an
            // Article before it is tapped.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Shell.Current.Navigation.PushAsync(
                    new ArticlePage { BindingContext = new ArticleViewModel((Article)BindingContext) }))
            });
        }
    }
}
