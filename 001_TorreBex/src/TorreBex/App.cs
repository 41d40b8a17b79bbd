/*
 * Opens the app's SQLite database in the local application data folder. Then it fills the
 * application-wide Resources with colours, converters, styles and the bookmark control template,
 * which pages and controls look up by key. Last, it sets the Shell as the main page. The Database
 * is created before MainPage, so view models built by AppShell can already use App.Database. Other
 * code reads these keys with casts; for example, ArticleCell casts Resources["FontColor"] to
 * Color. Renaming a key or changing its value's type therefore breaks those lookups at run time.
 */
using System;
using System.IO;
using TorreBex.Helpers;
using TorreBex.Services;
using Xamarin.Forms;

namespace TorreBex
{
    public class App : Application
    {
        /// <summary>
        /// The saved feeds and bookmarks, opened by the running App.
        /// </summary>
        public static Database Database { get; private set; }

        public App()
        {
            // SpecialFolderOption.Create makes the folder when it does not exist yet, so the
            // database path below works on the first run.
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            Database = new Database(Path.Combine(folder, "TorreBex.db3"));

            // primary and lightDark are kept in locals because the button style, the frame style
            // and the template below reuse the same Color values.
            var primary = Color.FromHex("#F2A900");
            var fontColor = Color.FromHex("#FAFAFA");
            var lightDark = Color.FromHex("#262626");
            Resources.Add("Dark", Color.FromHex("#141414"));
            Resources.Add("LightDark", lightDark);
            Resources.Add("DarkSecondary", Color.FromHex("#333333"));
            Resources.Add("FontColor", fontColor);
            Resources.Add("Primary", primary);
            Resources.Add("PrimaryAccent", Color.FromHex("#7B2CBF"));
            Resources.Add("BgBannerColor", Color.FromHex("#1C1C1C"));
            Resources.Add("TitleRightMargin", new GridLength(10));
            Resources.Add("BoolInverseConverter", new BoolInverseConverter());
            Resources.Add("ZeroToFalseConverter", new ZeroToFalseConverter());
            Resources.Add("MaxLengthConverter", new MaxLengthConverter());

            Resources.Add("ButtonStyle", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = "FaSolid" },
                    new Setter { Property = Button.FontSizeProperty, Value = 18d },
                    new Setter { Property = Button.TextColorProperty, Value = primary },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent }
                }
            });
            // The frame style is kept in a local as well as in Resources, because the
            // BookmarkButton template below sets it directly on its Frame.
            var buttonFrame = new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 20f },
                    new Setter { Property = Frame.HasShadowProperty, Value = false },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = lightDark }
                }
            };
            Resources.Add("ButtonFrame", buttonFrame);
            // The factory runs for each templated control, so each one gets its own Label and
            // Frame.
            Resources.Add("BookmarkButton", new ControlTemplate(() =>
            {
                var icon = new Label
                {
                    FontFamily = "FaSolid",
                    TextColor = primary,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // TemplatedParent binds the icon to the IsSaved of the control that uses the
                // template, not to the page's BindingContext; the converter turns that bool into
                // the bookmark glyph.
                icon.SetBinding(Label.TextProperty, new Binding("IsSaved", converter: new BoolToBookmarkConverter(), source: RelativeBindingSource.TemplatedParent));
                return new Frame { Style = buttonFrame, Padding = new Thickness(0), Content = icon };
            }));

            // MainPage is set last, after every resource is added, because controls such as
            // ArticleCell read these keys in their constructors.
            MainPage = new AppShell();
        }
    }
}
