/*
 * Builds the news page in code and connects it to NewsViewModel through bindings. The title bar
 * switches between a header and a search bar, and below it is a pull-to-refresh feed with a "new
 * articles" button. The handlers here do view-only work, such as scrolling and sizing the search
 * bar, while user actions go to view-model commands.
 */
using System;
using TorreBex.Common;
using TorreBex.Controls;
using TorreBex.Helpers;
using TorreBex.Models;
using TorreBex.ViewModels;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorreBex.Views
{
    public partial class NewsPage : ContentPage
    {
        private Button openSearchButton;
        private Frame searchBar;
        private Label searchLogo;
        private BorderlessEntry entrySearch;
        private Button closeSearchButton;
        private RefreshView newsRefreshView;
        private CollectionView newsCollectionView;
        private Button refreshButton;

        public NewsPage()
        {
            InitializeComponent();
            // Scrolls the feed back to its first item; this runs together with the command bound
            // to the button.
            refreshButton.Clicked += (sender, e) => newsCollectionView.ScrollTo(0);
        }

        /// <summary>
        /// The cast throws if the binding context is not a NewsViewModel.
        /// </summary>
        private NewsViewModel ViewModel => (NewsViewModel)BindingContext;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.OnAppearingAsync();
        }

        private object LoadArticleTemplate() => new ArticleCell();

        /// <summary>
        /// Tells the view model whether the first item is in view.
        /// </summary>
        private void newsCollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e) => ViewModel.IsAtTop = e.FirstVisibleItemIndex == 0;

        /// <summary>
        /// The search bar grows from nothing to the page's width, less the star's column.
        /// </summary>
        private void OpenSearchButton_Clicked(object sender, EventArgs e)
        {
            DropdownMenu.Resize(searchBar, WidthRequestProperty, 0, Width - 60);
            entrySearch.Focus();
        }

        /// <summary>
        /// Sets the bar back to its starting width of zero, so the next open grows it from zero
        /// again.
        /// </summary>
        private void CloseSearchButton_Clicked(object sender, EventArgs e) => searchBar.WidthRequest = 0;

        private void InitializeComponent()
        {
            var invertedBoolConverter = new InvertedBoolConverter();
            Resources.Add("BoolToBookmarkConverter", new BoolToBookmarkConverter());
            Resources.Add("InvertedBoolConverter", invertedBoolConverter);

            var viewModelSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(NewsViewModel));
            bool isIOS = Device.RuntimePlatform == Device.iOS;
            bool isAndroid = Device.RuntimePlatform == Device.Android;

            // Title bar
            var titleGrid = new Grid
            {
                HeightRequest = isIOS ? 44 : 0
            };

            var headerGrid = new Grid();
            headerGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSearching", converter: invertedBoolConverter));
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = AppResource<GridLength>("TitleRightMargin") });

            var titleLabel = new Label
            {
                Text = "News",
                FontSize = 30,
                VerticalOptions = LayoutOptions.Center,
                TextColor = AppResource<Color>("FontColor"),
                FontFamily = "P-Bold",
                Margin = isIOS ? new Thickness(30, 0, 0, 5)
                    : isAndroid ? new Thickness(0, 0, 0, 5)
                    : new Thickness(0)
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            openSearchButton = new Button
            {
                Text = "\uF002",
                FontFamily = "FaSolid",
                FontSize = 27,
                CornerRadius = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = isIOS ? new Thickness(0, 0, 10, 0) : new Thickness(0),
                BackgroundColor = AppResource<Color>("LightDark"),
                TextColor = AppResource<Color>("FontColor")
            };
            openSearchButton.SetBinding(Button.CommandProperty, "OpenSearch");
            openSearchButton.Clicked += OpenSearchButton_Clicked;
            Grid.SetColumn(openSearchButton, 2);
            headerGrid.Children.Add(openSearchButton);
            titleGrid.Children.Add(headerGrid);

            // Search bar
            var searchGrid = new Grid();
            searchGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSearching");
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            searchBar = new Frame
            {
                BackgroundColor = AppResource<Color>("DarkSecondary"),
                CornerRadius = 10,
                WidthRequest = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 8)
            };
            Grid.SetColumn(searchBar, 0);

            var searchContent = new Grid();
            searchContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            searchContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            searchLogo = new Label
            {
                Text = "\uF002",
                FontFamily = "FaSolid",
                FontSize = 22,
                Opacity = 0.9,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = AppResource<Color>("FontColor")
            };
            Grid.SetColumn(searchLogo, 0);
            searchContent.Children.Add(searchLogo);

            entrySearch = new BorderlessEntry
            {
                BackgroundColor = Color.Transparent,
                FontFamily = "B-SemiBold",
                PlaceholderColor = AppResource<Color>("FontColor"),
                TextColor = AppResource<Color>("FontColor"),
                ReturnType = ReturnType.Search
            };
            Grid.SetColumn(entrySearch, 1);
            entrySearch.SetBinding(Entry.TextProperty, new Binding("SearchText", BindingMode.TwoWay, source: viewModelSource));
            entrySearch.SetBinding(Entry.ReturnCommandProperty, new Binding("LoadSearch", source: viewModelSource));
            searchContent.Children.Add(entrySearch);

            closeSearchButton = new Button
            {
                Text = "\uF057",
                FontFamily = "FaSolid",
                FontSize = 20,
                Opacity = 0.9,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = AppResource<Color>("DarkSecondary"),
                TextColor = AppResource<Color>("FontColor")
            };
            Grid.SetColumn(closeSearchButton, 2);
            closeSearchButton.SetBinding(Button.CommandProperty, new Binding("CloseSearch", source: viewModelSource));
            closeSearchButton.Clicked += CloseSearchButton_Clicked;
            searchContent.Children.Add(closeSearchButton);

            searchBar.Content = searchContent;
            searchGrid.Children.Add(searchBar);

            var saveSearchButton = new Button
            {
                Text = "\uF005",
                FontSize = 28,
                CornerRadius = 20,
                FontFamily = "FaSolid",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = isIOS ? new Thickness(0, 0, 10, 0) : new Thickness(0),
                BackgroundColor = AppResource<Color>("LightDark"),
                TextColor = AppResource<Color>("FontColor")
            };
            saveSearchButton.SetBinding(VisualElement.IsVisibleProperty, "IsSearching");
            saveSearchButton.SetBinding(Button.CommandProperty, new Binding("SaveSearch", source: viewModelSource));
            Grid.SetColumn(saveSearchButton, 1);

            var savedTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsCurrentSearchSaved", BindingMode.TwoWay),
                Value = true
            };
            savedTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppResource<Color>("Primary") });
            saveSearchButton.Triggers.Add(savedTrigger);

            var notSavedTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsCurrentSearchSaved", BindingMode.TwoWay),
                Value = false
            };
            notSavedTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppResource<Color>("FontColor") });
            saveSearchButton.Triggers.Add(notSavedTrigger);

            searchGrid.Children.Add(saveSearchButton);
            titleGrid.Children.Add(searchGrid);

            Shell.SetTitleView(this, titleGrid);

            // Page background
            var background = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1)
            };
            background.GradientStops.Add(new GradientStop(Color.FromHex("#262626"), 0.1f));
            background.GradientStops.Add(new GradientStop(AppResource<Color>("Dark"), 0.75f));
            background.GradientStops.Add(new GradientStop(Color.FromHex("#0D0D0D"), 0.9f));
            background.GradientStops.Add(new GradientStop(Color.Black, 1f));
            Background = background;

            // Feed
            newsRefreshView = new RefreshView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RefreshColor = AppResource<Color>("PrimaryAccent"),
                BackgroundColor = isAndroid ? AppResource<Color>("LightDark") : Color.Default
            };
            newsRefreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing", BindingMode.TwoWay));
            newsRefreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshFeed", BindingMode.OneWay));
            newsRefreshView.SetBinding(RefreshView.CommandParameterProperty, new Binding("IsSearching", converter: AppResource<IValueConverter>("BoolInverseConverter")));

            var feedGrid = new Grid();

            var loadingIndicator = new ActivityIndicator
            {
                Color = AppResource<Color>("Primary"),
                HeightRequest = 20,
                WidthRequest = 20
            };
            var footerGrid = new Grid();
            footerGrid.Children.Add(loadingIndicator);

            newsCollectionView = new CollectionView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepScrollOffset,
                HorizontalOptions = LayoutOptions.Center,
                RemainingItemsThreshold = 20,
                Margin = new Thickness(8, 0),
                Header = new BoxView
                {
                    Margin = new Thickness(0),
                    HeightRequest = isIOS ? 75 : 0
                },
                Footer = footerGrid,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 25 },
                ItemTemplate = new DataTemplate(LoadArticleTemplate)
            };
            newsCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Articles", BindingMode.OneWay));
            newsCollectionView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "RefreshBottomCommand");
            newsCollectionView.Scrolled += newsCollectionView_Scrolled;
            feedGrid.Children.Add(newsCollectionView);

            refreshButton = new Button
            {
                BackgroundColor = AppResource<Color>("PrimaryAccent"),
                TextColor = AppResource<Color>("FontColor"),
                FontFamily = "P-Bold",
                FontSize = 15,
                Padding = new Thickness(1),
                HeightRequest = 30,
                WidthRequest = 150,
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 12
            };
            refreshButton.SetBinding(Button.TextProperty, new Binding("UnnoticedArticles.Count", stringFormat: "{0} new articles"));
            refreshButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("UnnoticedArticles.Count", BindingMode.OneWay, AppResource<IValueConverter>("ZeroToFalseConverter")));
            refreshButton.SetBinding(Button.CommandProperty, "UncoverNewArticlesCommand");
            Grid.SetRow(refreshButton, 0);
            feedGrid.Children.Add(refreshButton);

            newsRefreshView.Content = feedGrid;
            Content = newsRefreshView;
        }

        private static T AppResource<T>(string key)
        {
            var value = Application.Current.Resources[key];
            // OnPlatform values are turned into the current platform's value by implicit
            // conversion, and other values are cast directly.
            if (value is OnPlatform<T> platformValue)
                return platformValue;
            return (T)value;
        }
    }
}
