/*
 * Builds the about page in code: a title bar, shared styles, a gradient background and a scrolling
 * grid of sections whose buttons bind by name to commands on the binding context.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TorreBex.ViewModels;

namespace TorreBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checks the page's own resources first, then falls back to the application's resources.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            // Title bar
            var titleView = new Grid
            {
                HeightRequest = Device.RuntimePlatform == Device.iOS ? 44 : 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = (GridLength)FindStaticResource("TitleRightMargin") }
                }
            };
            var titleLabel = new Label
            {
                Text = "About",
                FontSize = 30,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindStaticResource("FontColor"),
                FontFamily = "P-Bold"
            };
            titleView.Children.Add(titleLabel, 1, 0);
            Shell.SetTitleView(this, titleView);

            // Styles
            var titleStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 20, 0, 0) },
                    new Setter { Property = Label.FontFamilyProperty, Value = "P-Bold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 23d },
                    new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("FontColor") }
                }
            };
            Resources.Add("TitleStyle", titleStyle);

            var separatorStyle = new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("FontColor") },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(20, 0) },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.1 }
                }
            };
            Resources.Add("SeparatorStyle", separatorStyle);

            var paragraphStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 350d },
                    new Setter { Property = Label.FontFamilyProperty, Value = "P-Regular" },
                    new Setter { Property = Label.FontSizeProperty, Value = 15d },
                    new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("FontColor") }
                }
            };
            Resources.Add("ParagraphStyle", paragraphStyle);

            // Background
            var background = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1)
            };
            background.GradientStops.Add(new GradientStop { Color = Color.FromHex("#262626"), Offset = 0.1f });
            background.GradientStops.Add(new GradientStop { Color = (Color)FindStaticResource("Dark"), Offset = 0.75f });
            background.GradientStops.Add(new GradientStop { Color = Color.FromHex("#0D0D0D"), Offset = 0.9f });
            background.GradientStops.Add(new GradientStop { Color = Color.Black, Offset = 1f });

            var content = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Logo
            var logo = new Image
            {
                Source = "GamHubLogo",
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            content.Children.Add(logo, 0, 0);

            // Links
            var links = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var githubFrame = new Frame
            {
                CornerRadius = 12,
                Padding = new Thickness(7),
                BackgroundColor = (Color)FindStaticResource("Dark")
            };
            githubFrame.SetBinding(TouchEffect.CommandProperty, "ViewGithub");
            var githubContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            githubContent.Children.Add(new Label
            {
                Text = "\uF09B",
                FontSize = 20,
                FontFamily = "FaBrand",
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalOptions = LayoutOptions.Center
            });
            githubContent.Children.Add(new Label
            {
                Text = "View on Github",
                FontSize = 12,
                FontFamily = "P-SemiBold",
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalOptions = LayoutOptions.Center
            });
            githubFrame.Content = githubContent;
            links.Children.Add(githubFrame);

            var twitterFrame = new Frame
            {
                CornerRadius = 12,
                Padding = new Thickness(7),
                BackgroundColor = Color.FromHex("#1DA1F2")
            };
            twitterFrame.SetBinding(TouchEffect.CommandProperty, "ViewTwitter");
            TouchEffect.SetCommandParameter(twitterFrame, "example_app");
            var twitterContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            twitterContent.Children.Add(new Label
            {
                Text = "\uF099",
                FontSize = 20,
                FontFamily = "FaBrand",
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalOptions = LayoutOptions.Center
            });
            twitterContent.Children.Add(new Label
            {
                Text = "Follow on Twitter",
                FontSize = 12,
                FontFamily = "P-SemiBold",
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalOptions = LayoutOptions.Center
            });
            twitterFrame.Content = twitterContent;
            links.Children.Add(twitterFrame);
            content.Children.Add(links, 0, 1);

            // Project description
            content.Children.Add(new Label { Text = "Project description", Style = titleStyle }, 0, 2);
            content.Children.Add(new BoxView { Style = separatorStyle }, 0, 3);
            content.Children.Add(new Label
            {
                Text = "The purpose of GamHub is to keep gamers  up-to-date on everything game-related, for free,  with no ads or any other type of annoyance. \n \n  As the app is open-source, the app evolve using its community's skills, knowledges and opinions.  ",
                Style = paragraphStyle
            }, 0, 4);

            // Profitability
            content.Children.Add(new Label { Text = "How is it profitable?", Style = titleStyle }, 0, 5);
            content.Children.Add(new BoxView { Style = separatorStyle }, 0, 6);
            content.Children.Add(new Label { Text = "It's not.", Style = paragraphStyle }, 0, 7);

            // Contact
            content.Children.Add(new Label { Text = "Contact us", Style = titleStyle }, 0, 8);
            content.Children.Add(new BoxView { Style = separatorStyle }, 0, 9);

            var contactButtons = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            var supportButton = new Button
            {
                Text = "Support",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 15,
                BackgroundColor = (Color)FindStaticResource("LightDark"),
                TextColor = (Color)FindStaticResource("FontColor"),
                Padding = new Thickness(10, 0),
                FontFamily = "P-Bold",
                CommandParameter = "support@gamhub.example"
            };
            supportButton.SetBinding(Button.CommandProperty, "MailTo");
            contactButtons.Children.Add(supportButton, 0, 0);

            var businessButton = new Button
            {
                Text = "Business",
                BackgroundColor = (Color)FindStaticResource("LightDark"),
                TextColor = (Color)FindStaticResource("FontColor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 15,
                Padding = new Thickness(10, 0),
                FontFamily = "P-Bold",
                CommandParameter = "contact@gamhub.example"
            };
            businessButton.SetBinding(Button.CommandProperty, "MailTo");
            contactButtons.Children.Add(businessButton, 1, 0);
            content.Children.Add(contactButtons, 0, 10);

            // Founder
            content.Children.Add(new Label { Text = "Founder", Style = titleStyle }, 0, 11);
            content.Children.Add(new BoxView { Style = separatorStyle }, 0, 12);

            var founderCard = new Frame
            {
                BackgroundColor = (Color)FindStaticResource("LightDark"),
                CornerRadius = 15,
                WidthRequest = 265,
                HeightRequest = 108,
                Margin = new Thickness(0, 20),
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0)
            };
            var founderLayout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 100 },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var avatar = new AvatarView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "",
                Size = 70,
                Source = "https://avatars.example/founder.png"
            };
            avatar.SetDynamicResource(AvatarView.ColorProperty, "Dark");
            avatar.SetDynamicResource(AvatarView.TextColorProperty, "Dark");
            founderLayout.Children.Add(avatar, 0, 0);

            var founderDetails = new Grid
            {
                Margin = new Thickness(0, 20, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            founderDetails.Children.Add(new Label
            {
                Text = "Alex Martin",
                FontSize = 18,
                FontFamily = "P-Bold",
                TextColor = (Color)FindStaticResource("FontColor"),
                VerticalOptions = LayoutOptions.Center
            }, 0, 0);

            var founderTwitter = new StackLayout { Orientation = StackOrientation.Horizontal };
            founderTwitter.Children.Add(new Label
            {
                Text = "\uE61A",
                FontSize = 15,
                FontFamily = "FaBrand",
                TextColor = Color.FromHex("#1DA1F2"),
                VerticalOptions = LayoutOptions.Center
            });
            var founderHandle = new Label
            {
                Text = "@ExampleFounder",
                FontSize = 14,
                FontFamily = "P-Bold",
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindStaticResource("FontColor")
            };
            founderHandle.SetBinding(TouchEffect.CommandProperty, "ViewTwitter");
            TouchEffect.SetCommandParameter(founderHandle, "example_founder");
            founderTwitter.Children.Add(founderHandle);
            founderDetails.Children.Add(founderTwitter, 0, 1);

            founderLayout.Children.Add(founderDetails, 1, 0);
            founderCard.Content = founderLayout;
            content.Children.Add(founderCard, 0, 13);

            // Footer
            content.Children.Add(new Label
            {
                Text = "© 2024 Alex Martin",
                FontSize = 12,
                FontFamily = "P-regular",
                TextColor = (Color)FindStaticResource("FontColor"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            }, 0, 15);

            Content = new ScrollView
            {
                Background = background,
                Content = content
            };
        }
    }
}
