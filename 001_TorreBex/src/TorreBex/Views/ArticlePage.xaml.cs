/*
 * Builds an article reading page entirely in code, binding its parts to an ArticleViewModel taken
 * from the binding context. A dropdown menu frame sits above the scroll view, with a transparent
 * full-page layer that shows only while IsMenuOpen is true. Tapping that layer hands the menu to
 * DropdownMenu.Close; swiping also scrolls half a page. Leaving the page stops speech.
 */
using System;
using TorreBex.Controls;
using TorreBex.Helpers;
using TorreBex.Services;
using TorreBex.ViewModels;
using LabelHtml.Forms.Plugin.Abstractions;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorreBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlePage : ContentPage
    {
        /// <summary>
        /// Set only in InitializeComponent, which the constructor calls, so the swipe handlers can
        /// use it.
        /// </summary>
        private ScrollView scrollview;
        private Frame dropdownMenu;

        /// <summary>
        /// The width of the menu's separator.
        /// </summary>
        private const double MenuSeparatorWidth = 30;

        public ArticlePage()
        {
            InitializeComponent();
        }

        private ArticleViewModel ViewModel => (ArticleViewModel)BindingContext;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.StopSpeaking();
        }

        private void Menu_Clicked(object sender, EventArgs e) => DropdownMenu.Toggle(dropdownMenu, ViewModel);

        private void MenuItem_Tapped(object sender, EventArgs e) => DropdownMenu.Close(dropdownMenu, ViewModel);

        private void SwipeBackgroundUp_Swiped(object sender, SwipedEventArgs e)
        {
            MenuItem_Tapped(sender, e);
            // Swiping up moves the content down by half the page height, e.g. ScrollY 300 on an
            // 800-high page targets 700.
            scrollview.ScrollToAsync(0, scrollview.ScrollY + Height / 2, true);
        }

        private void SwipeBackgroundDown_Swiped(object sender, SwipedEventArgs e)
        {
            MenuItem_Tapped(sender, e);
            scrollview.ScrollToAsync(0, scrollview.ScrollY - Height / 2, true);
        }

        private static object Resource(string key) => Application.Current.Resources[key];

        private void InitializeComponent()
        {
            BackgroundColor = (Color)Resource("Dark");
            Shell.SetTabBarIsVisible(this, false);

            // Title bar
            var titleGrid = new Grid();
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var sourceLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 20,
                TextColor = (Color)Resource("FontColor"),
                FontFamily = "P-Bold"
            };
            sourceLabel.SetBinding(Label.TextProperty, "SelectedArticle.Source.Name");
            Grid.SetColumn(sourceLabel, 0);
            titleGrid.Children.Add(sourceLabel);

            var menuButton = new Button
            {
                Text = "\uF141",
                FontFamily = "FaSolid",
                TextColor = (Color)Resource("Primary"),
                BackgroundColor = (Color)Resource("LightDark"),
                FontSize = 30,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0)
            };
            Grid.SetColumn(menuButton, 1);
            menuButton.Clicked += Menu_Clicked;
            titleGrid.Children.Add(menuButton);

            var titleView = new ContentView
            {
                Margin = new Thickness(0, 0, 0, 0),
                Content = titleGrid
            };
            Shell.SetTitleView(this, titleView);

            Resources.Add("EmptyToBoolConverter", new EmptyToBoolConverter());

            // Article body
            var articleGrid = new Grid();
            articleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200) });
            articleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            articleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            articleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            articleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });

            var background = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1)
            };
            background.GradientStops.Add(new GradientStop(Color.FromHex("#262626"), 0.1f));
            background.GradientStops.Add(new GradientStop((Color)Resource("Dark"), 0.75f));
            background.GradientStops.Add(new GradientStop(Color.FromHex("#0D0D0D"), 0.9f));
            background.GradientStops.Add(new GradientStop(Color.Black, 1f));
            articleGrid.Background = background;

            var articleImage = new Image { Aspect = Aspect.AspectFill };
            articleImage.SetBinding(Image.SourceProperty, "SelectedArticle.Image");
            Grid.SetRow(articleImage, 0);
            articleGrid.Children.Add(articleImage);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)Resource("FontColor"),
                Margin = new Thickness(25, 5),
                TextType = TextType.Html,
                FontFamily = "P-Bold",
                FontSize = 18
            };
            titleLabel.SetBinding(Label.TextProperty, "SelectedArticle.Title");
            Grid.SetRow(titleLabel, 1);
            articleGrid.Children.Add(titleLabel);

            // Publication info and actions
            var infoGrid = new Grid { Padding = new Thickness(25, 0) };
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(infoGrid, 2);

            var dateGrid = new Grid { Margin = new Thickness(0, 0, 15, 0) };
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(dateGrid, 0);
            Grid.SetColumnSpan(dateGrid, 2);
            Grid.SetRow(dateGrid, 0);

            var dateLabel = new Label
            {
                FontFamily = "P-SemiBold",
                FontSize = 13,
                TextColor = (Color)Resource("FontColor")
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("SelectedArticle.PublishDate", stringFormat: "Published {0}"));
            Grid.SetColumn(dateLabel, 0);
            dateGrid.Children.Add(dateLabel);

            var timeLabel = new Label
            {
                FontFamily = "P-SemiBold",
                FontSize = 13,
                TextColor = (Color)Resource("FontColor")
            };
            timeLabel.SetBinding(Label.TextProperty, new Binding("SelectedArticle.PublishTime", stringFormat: "at {0}"));
            Grid.SetColumn(timeLabel, 1);
            dateGrid.Children.Add(timeLabel);

            infoGrid.Children.Add(dateGrid);

            var authorLabel = new Label
            {
                TextType = TextType.Html,
                FontFamily = "P-SemiBold",
                FontSize = 13,
                TextColor = (Color)Resource("FontColor")
            };
            authorLabel.SetBinding(Label.TextProperty, new Binding("SelectedArticle.Author", stringFormat: "by {0}"));
            authorLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectedArticle.Author", converter: (IValueConverter)Resources["EmptyToBoolConverter"]));
            Grid.SetRow(authorLabel, 1);
            infoGrid.Children.Add(authorLabel);

            var actionsGrid = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 0, -20, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(actionsGrid, 1);
            Grid.SetRow(actionsGrid, 1);

            var shareButton = new Button
            {
                Style = (Style)Resource("ButtonStyle"),
                Text = "\uF1E0",
                Margin = new Thickness(0)
            };
            shareButton.SetBinding(Button.CommandProperty, "ShareArticle");
            shareButton.SetBinding(Button.CommandParameterProperty, "SelectedArticle.Url");

            var shareFrame = new Frame
            {
                Style = (Style)Resource("ButtonFrame"),
                Padding = new Thickness(0),
                Content = shareButton
            };
            Grid.SetColumn(shareFrame, 0);
            actionsGrid.Children.Add(shareFrame);

            var bookmarkButton = new BookmarkButton
            {
                ControlTemplate = (ControlTemplate)Resource("BookmarkButton")
            };
            bookmarkButton.SetBinding(BookmarkButton.IsSavedProperty, new Binding("SelectedArticle.IsSaved", BindingMode.TwoWay));
            bookmarkButton.SetBinding(BookmarkButton.CommandProperty, new Binding("AddBookmark", BindingMode.OneWay));
            bookmarkButton.SetBinding(BookmarkButton.CommandParameterProperty, new Binding("SelectedArticle.Id", BindingMode.OneWay));
            Grid.SetColumn(bookmarkButton, 1);
            actionsGrid.Children.Add(bookmarkButton);

            var ttsLabel = new Label
            {
                TextColor = (Color)Resource("Primary"),
                FontFamily = "FaSolid",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0)
            };
            ttsLabel.SetBinding(Label.TextProperty, "TtsIcon");

            var ttsFrame = new Frame
            {
                Style = (Style)Resource("ButtonFrame"),
                Padding = new Thickness(0),
                Content = ttsLabel
            };
            TouchEffect.SetNativeAnimation(ttsFrame, true);
            ttsFrame.SetBinding(TouchEffect.CommandProperty, "PlayTextToSpeech");
            ttsFrame.SetBinding(VisualElement.BackgroundColorProperty, "TtsColour");
            Grid.SetColumn(ttsFrame, 2);
            actionsGrid.Children.Add(ttsFrame);

            infoGrid.Children.Add(actionsGrid);
            articleGrid.Children.Add(infoGrid);

            var contentLabel = new HtmlLabel
            {
                TextColor = (Color)Resource("FontColor"),
                Margin = new Thickness(25, 5),
                IsEnabled = true,
                FontFamily = "P-Regular"
            };
            contentLabel.SetBinding(Label.TextProperty, new Binding("SelectedArticle.Content", BindingMode.OneWay));
            contentLabel.SetValue(HtmlLabel.AndroidLegacyModeProperty, true);
            Grid.SetRow(contentLabel, 3);
            articleGrid.Children.Add(contentLabel);

            var readMoreButton = new Button
            {
                Text = "Read more",
                BackgroundColor = (Color)Resource("LightDark"),
                TextColor = (Color)Resource("Primary"),
                FontFamily = "P-Bold",
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 12
            };
            readMoreButton.SetBinding(Button.CommandProperty, "Browse");
            Grid.SetRow(readMoreButton, 4);
            articleGrid.Children.Add(readMoreButton);

            scrollview = new ScrollView { Content = articleGrid };

            // Background that closes the menu
            var menuBackground = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            menuBackground.SetBinding(VisualElement.IsVisibleProperty, "IsMenuOpen");

            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.Tapped += MenuItem_Tapped;
            menuBackground.GestureRecognizers.Add(backgroundTap);

            var swipeUp = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
            swipeUp.Swiped += SwipeBackgroundUp_Swiped;
            menuBackground.GestureRecognizers.Add(swipeUp);

            var swipeDown = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            swipeDown.Swiped += SwipeBackgroundDown_Swiped;
            menuBackground.GestureRecognizers.Add(swipeDown);

            // Dropdown menu
            var menuStack = new StackLayout();
            menuStack.SetBinding(VisualElement.IsVisibleProperty, "IsMenuOpen");

            var openItem = new Grid();
            TouchEffect.SetNativeAnimation(openItem, true);
            openItem.SetBinding(TouchEffect.CommandProperty, "Browse");
            var openTap = new TapGestureRecognizer();
            openTap.Tapped += MenuItem_Tapped;
            openItem.GestureRecognizers.Add(openTap);
            openItem.Children.Add(new Label
            {
                Text = "Open full article",
                TextColor = (Color)Resource("FontColor"),
                FontFamily = "P-SemiBold",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center
            });
            menuStack.Children.Add(openItem);

            menuStack.Children.Add(new BoxView
            {
                HeightRequest = 1,
                WidthRequest = MenuSeparatorWidth,
                BackgroundColor = (Color)Resource("FontColor"),
                Opacity = 0.1
            });

            var shareItem = new Grid();
            TouchEffect.SetNativeAnimation(shareItem, true);
            shareItem.SetBinding(TouchEffect.CommandProperty, "ShareArticle");
            var shareTap = new TapGestureRecognizer();
            shareTap.Tapped += MenuItem_Tapped;
            shareItem.GestureRecognizers.Add(shareTap);
            shareItem.Children.Add(new Label
            {
                Text = "Share",
                TextColor = (Color)Resource("FontColor"),
                FontFamily = "P-SemiBold",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center
            });
            menuStack.Children.Add(shareItem);

            dropdownMenu = new Frame
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)Resource("LightDark"),
                HeightRequest = 0,
                Padding = new Thickness(0),
                CornerRadius = 0,
                WidthRequest = 50,
                Content = menuStack
            };
            CornerRadiusEffect.SetCornerRadius(dropdownMenu, new CornerRadius(0, 0, 8, 0));

            var mainGrid = new Grid();
            mainGrid.Children.Add(scrollview);
            mainGrid.Children.Add(menuBackground);
            mainGrid.Children.Add(dropdownMenu);

            Content = mainGrid;
        }
    }
}
